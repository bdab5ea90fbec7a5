/*
 * Finds the loading screen's background, info text, three point texts, boat image and wave images
 * by child path in Awake. The fields are ready for other code once the prefab has woken.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 加载提示
/// </summary>
public class LoadingPanelCom : MonoBehaviour
{
    [HideInInspector]
    public Image BGImg;

    [HideInInspector]
    public Text InfoTxt;

    [HideInInspector]
    public Image BoatImg;

    [HideInInspector]
    public Image WaveContainerImg;

    [HideInInspector]
    public Text PointTxt1;
    [HideInInspector]
    public Text PointTxt2;
    [HideInInspector]
    public Text PointTxt3;
    
    [HideInInspector]
    public Image Wave1Img;

    [HideInInspector]
    public Image Wave2Img;

    /// <summary>
    /// Each path must exist under this transform. A missing child makes Find return null, and the
    /// GetComponent call then throws.
    /// </summary>
    private void Awake()
    {
        BGImg = transform.Find("Root/BG").GetComponent<Image>();
        InfoTxt= transform.Find("Root/InfoTxt").GetComponent<Text>();
        BoatImg = transform.Find("Root/Anim/Boat").GetComponent<Image>();
        WaveContainerImg = transform.Find("Root/Anim/WaveContainer").GetComponent<Image>();
        PointTxt1 = transform.Find("Root/InfoTxt/PointTxt1").GetComponent<Text>();
        PointTxt2 = transform.Find("Root/InfoTxt/PointTxt2").GetComponent<Text>();
        PointTxt3 = transform.Find("Root/InfoTxt/PointTxt3").GetComponent<Text>();
        Wave1Img = transform.Find("Root/Anim/WaveContainer/Wave1/Wave1").GetComponent<Image>();
        Wave2Img = transform.Find("Root/Anim/WaveContainer/Wave1/Wave2").GetComponent<Image>();
    }

}
