/*
 * Caches the rating dialog's two page roots, close button, title, each page's yes and no buttons,
 * and a label, all found by child path in Awake. The title and Txt sit under the like page and the
 * five-star buttons under DoYou5StarRoot. Renaming a child in the prefab breaks its lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingPanelCom : MonoBehaviour
{
    public Image DoYouLikeRootImg;
    public Image DoYou5StarRootImg;
    public Button CloseBtn;

    public Text TitleTxt;
    public Button DoYouLikeYesBtn;
    public Button DoYouLikeNoBtn;
    public Button DoYou5StarYesBtn;
    public Button DoYou5StarNoBtn;
    public Text Txt;

    void Awake()
    {
        DoYouLikeRootImg = transform.Find("DoYouLikeRoot").GetComponent<Image>();
        DoYou5StarRootImg = transform.Find("DoYou5StarRoot").GetComponent<Image>();
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();

        TitleTxt = transform.Find("DoYouLikeRoot/TitleTxt").GetComponent<Text>();
        DoYouLikeYesBtn = transform.Find("DoYouLikeRoot/DoYouLikeYesBtn").GetComponent<Button>();
        DoYouLikeNoBtn = transform.Find("DoYouLikeRoot/DoYouLikeNoBtn").GetComponent<Button>();
        DoYou5StarYesBtn = transform.Find("DoYou5StarRoot/DoYou5StarYesBtn").GetComponent<Button>();
        DoYou5StarNoBtn = transform.Find("DoYou5StarRoot/DoYou5StarNoBtn").GetComponent<Button>();
        Txt = transform.Find("DoYouLikeRoot/DoYouLikeYesBtn/Txt").GetComponent<Text>();
    }
}
