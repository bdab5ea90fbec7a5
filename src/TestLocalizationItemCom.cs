/*
 * Shows a title and content pair, with each newline in the content shown as a visible backslash-n.
 */
using TMPro;
using UnityEngine;

public class TestLocalizationItemCom : MonoBehaviour
{
    public TextMeshProUGUI TitleTxt;
    public TextMeshProUGUI ContentTxt;
    public void Init(string title,string cont)
    {
        cont = cont.Replace("\n", @"\n");
        TitleTxt.text = title;
        ContentTxt.text = cont;
    }
}
