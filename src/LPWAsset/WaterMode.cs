/*
 * A flags enum: Reflective 1 and Refractive 2 combine to 3, and Simple is 0.
 */
using UnityEngine;

namespace LPWAsset
{
    // For debugging
    [System.Flags]
    public enum WaterMode
    {
        Simple = 0,
        Reflective = (1 << 0),
        Refractive = (1 << 1),
    }

}
