/*
 * Finds the interstitial-removal panel's content image, close and buy buttons, title, description,
 * price text and the close button's click area by fixed paths under Root. NoInterADPanel uses only
 * the buttons and the price text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NoInterADPanelCom : MonoBehaviour{

    public Image ContentImg;
    public Button CloseBtn,BuyBtn;
    public Text TitleTxt,desTxt;
    public Image ClickAreaImg;
    public Text PriceTxt;
    private void Awake()
    {
        ContentImg = transform.Find("Root/Content").GetComponent<Image>();
        CloseBtn = transform.Find("Root/CloseBtn").GetComponent<Button>();
        TitleTxt = transform.Find("Root/Title/TitleTxt").GetComponent<Text>();
        desTxt = transform.Find("Root/Content/desTxt").GetComponent<Text>();
        BuyBtn = transform.Find("Root/Content/BuyBtn").GetComponent<Button>();
        // ClickArea is a child of CloseBtn, which suggests it enlarges that button's hit area. No
        // code in this file reads it.
        ClickAreaImg = transform.Find("Root/CloseBtn/ClickArea").GetComponent<Image>();
        PriceTxt = transform.Find("Root/Content/BuyBtn/PriceTxt").GetComponent<Text>();
    }
}
