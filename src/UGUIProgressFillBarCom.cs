/*
 * Sets the fill amount of this GameObject's Image, clamped to 0 to 1; Awake replaces any img
 * assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIProgressFillBarCom : MonoBehaviour {
    public Image img;

    void Awake() {
        this.img = GetComponent<Image>();
    }

    public void SetProgress(float v) {
        this.img.fillAmount = Mathf.Clamp(v, 0, 1);
    }
}
