/*
 * Holds the localization panel's UI references, found in Awake by fixed child paths, so renaming
 * or moving a child in the prefab breaks the lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestLocalizationPanelCom : MonoBehaviour
{
    public Image BGImg;
    public Button ExitBtn;
    public ScrollRect scrollRect;
    public VerticalLayoutGroup layoutGroup;
    public GameObject SelectItem;

    private void Awake()
    {
        BGImg = transform.Find("Root/BG").GetComponent<Image>();
        ExitBtn = transform.Find("Root/ExitBtn").GetComponent<Button>();
        scrollRect = transform.Find("Root/ScrollRect").GetComponent<ScrollRect>();
        layoutGroup = transform.Find("Root/ScrollRect/Content").GetComponent<VerticalLayoutGroup>();
        SelectItem = transform.Find("Root/ScrollRect/Content/SelectItem").gameObject;
    }

    /// <summary>
    /// Reached only through Invoke by name. It rebuilds the content layout immediately, then sets
    /// the scroll position to 1, which is the top.
    /// </summary>
    void Resize()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.rectTransform());
        scrollRect.verticalNormalizedPosition = 1;
    }
}
