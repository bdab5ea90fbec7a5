/*
 * Lets callers set GraphicRaycaster's protected blocking mask at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGraphicRaycaster : GraphicRaycaster {
    public void SetLayerMask(LayerMask m) {
        m_BlockingMask = m;
    }
}
