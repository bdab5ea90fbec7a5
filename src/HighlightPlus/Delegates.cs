/*
 * Callback shapes for highlighting; the start and renderer callbacks return a bool verdict.
 */
using UnityEngine;

namespace HighlightPlus {

    public delegate bool OnObjectHighlightStartEvent(GameObject obj);

    public delegate void OnObjectHighlightEndEvent(GameObject obj);

    public delegate bool OnRendererHighlightEvent(Renderer renderer);

}
