/*
 * Finds the no-ads panel's image, title, close and buy buttons, price text and item-count text by
 * fixed paths under Root, so NoADPanel can drive them after Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NoADPanelCom : MonoBehaviour{

    public Image RootImg;
    public Text TitleTxt;
    public Button CloseBtn,BuyBtn;
    public Text PriceTxt, ItemCountTxt;
    public GameObject root;
    private void Awake()
    {
        RootImg = transform.Find("Root").GetComponent<Image>();
        TitleTxt = transform.Find("Root/TitleTxt").GetComponent<Text>();
        CloseBtn = transform.Find("Root/CloseBtn").GetComponent<Button>();
        BuyBtn = transform.Find("Root/BuyBtn").GetComponent<Button>();
        // NoADPanel writes the bottle and package counts into this text at the end of Init.
        ItemCountTxt = transform.Find("Root/ItemCount/ItemTitleTxt").GetComponent<Text>();
        PriceTxt = transform.Find("Root/BuyBtn/PriceTxt").GetComponent<Text>();
        root = transform.Find("Root").gameObject;
    }
}
