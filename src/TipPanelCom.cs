/*
 * Looks up the tip's background image, its text label and the DOTweenAnimation on "Root" when
 * Awake runs, for TipPanel to drive.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanelCom : MonoBehaviour
{
    public Image BGImg;
    public Text InfoTxt;
    public DG.Tweening.DOTweenAnimation DoTweenAnim;

    void Awake()
    {
        BGImg = transform.Find("Root/BG").GetComponent<Image>();
        InfoTxt = transform.Find("Root/InfoTxt").GetComponent<Text>();
        DoTweenAnim = transform.Find("Root").GetComponent<DG.Tweening.DOTweenAnimation>();
    }
}
