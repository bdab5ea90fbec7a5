/*
 * The Serializable attribute lets Unity store these offset, alpha and color values with the object
 * that owns them.
 */
using System;
using UnityEngine;

namespace HighlightPlus {

    [Serializable]
    public struct GlowPassData {
        public float offset;
        public float alpha;
        public Color color;
    }

}
