/*
 * Debug panel that lists every entry of the current localization dictionary. It clones the hidden
 * SelectItem template once per key and value, beside the template, then asks the view component to
 * rebuild its layout shortly afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestLocalizationPanel : PririTo.UIObject
{
    public TestLocalizationPanelCom m_panel;
    public override void Init()
    {
        base.Init();

        m_panel = m_go.GetComponent<TestLocalizationPanelCom>();
        InitData();
    }

    void InitData()
    {
        m_panel.ExitBtn.onClick.AddListener(OnClickExit);

        foreach (var item in Mgr.localizationMgr.GetCurDic())
        {
            var go = Object.Instantiate(m_panel.SelectItem, m_panel.SelectItem.transform.parent);
            var com = go.GetComponent<TestLocalizationItemCom>();
            com.Init(item.Key, item.Value);
            go.SetActive(true);
        }

        // Invoked by name after a short delay, so the layout and scroll position are updated after
        // the new items exist.
        m_panel.Invoke("Resize", 0.1f);
    }

    void OnClickExit()
    {
        Mgr.uiMgr.Close<TestLocalizationPanel>(true, false);
    }

    public override void Close()
    {
        base.Close();
    }
}
