/*
 * Finds the waiting panel's background image, loading image and info text by path when Awake runs,
 * for WaitingPanel to use.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitingPanelCom : MonoBehaviour
{
    public Image BGImg;
    public Image LoadingImg;
    public Text InfoTxt;

    private void Awake()
    {
        BGImg = transform.Find("BGImg").GetComponent<Image>();
        LoadingImg = transform.Find("Root/Middle/WaitGo/LoadingImg").GetComponent<Image>();
        InfoTxt = transform.Find("Root/Middle/WaitGo/Info/InfoTxt").GetComponent<Text>();
    }
}
