/*
 * Enlarges a UI Text for sharper rendering while keeping its on-screen size. The font size and box
 * size are multiplied by a factor and the local scale is divided by it. Record must run first to
 * capture the original font size, box size and scale, plus each child's scale and position. MakeHD
 * then applies a factor to those saved values, and OnReset restores them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HDFontCom : MonoBehaviour
{

    float originSize;
    /// <summary>
    /// rectTransform holds the recorded sizeDelta as a Vector3 with z set to 1, not a RectTransform
    /// reference.
    /// </summary>
    Vector3 scale = Vector3.one, rectTransform = Vector3.one;
    public float HDPlus = 1;
    Text txt;

    Dictionary<Transform, Vector3> scales = new Dictionary<Transform, Vector3>();
    Dictionary<Transform, Vector3> positions = new Dictionary<Transform, Vector3>();

    //字号
    public void MakeHD(float plus)
    {
        HDPlus = plus;
        txt = GetComponent<Text>();
        if (txt != null)
        {
            // Example: a 20-point font with factor 2 becomes 40 points at half scale, so it draws
            // at the same visual size; the cast truncates fractional sizes.
            txt.fontSize = (int)(this.originSize * this.HDPlus);
            //缩放
            txt.transform.localScale = this.scale / this.HDPlus;
            //框的大小
            txt.rectTransform.sizeDelta = this.rectTransform * this.HDPlus;
            //子标签
            foreach (Transform t in txt.transform)
            {
                // Children are multiplied, not divided, by the factor. Every current child must
                // have been present at Record, since each one is looked up in the saved
                // dictionaries.
                t.transform.localScale = scales[t] * HDPlus;
                t.transform.localPosition = positions[t] * HDPlus;
            }
        }
    }

    //记录
    public void Record()
    {
        txt = GetComponent<Text>();
        originSize = txt.fontSize;
        rectTransform = new Vector3(txt.rectTransform.sizeDelta.x, txt.rectTransform.sizeDelta.y, 1);
        scale = txt.transform.localScale;
        foreach (Transform t in txt.transform)
        {
            // Repeated Record calls keep each child's first recorded values, while the text's own
            // size and scale are overwritten each time.
            if (!scales.ContainsKey(t))
            {
                scales.Add(t.transform, t.transform.localScale);
                positions.Add(t.transform, t.transform.localPosition);
            }
        }
    }

    //重置
    public void OnReset()
    {
        txt = GetComponent<Text>();
        this.txt.fontSize = (int)this.originSize;
        this.txt.transform.localScale = this.scale;
        this.txt.rectTransform.sizeDelta = this.rectTransform;
        foreach (Transform t in txt.transform)
        {
            if (this.scales.ContainsKey(t))
            {
                t.transform.localScale = this.scales[t];
                t.transform.localPosition = this.positions[t];
            }
        }
    }

}
