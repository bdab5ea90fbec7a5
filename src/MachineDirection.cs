/*
 * Drives the machine explanation dialog. Init caches the component and hooks the get button.
 * ChangePanel fills the title and body from localization keys built with the machine type and
 * shows the matching picture. The button closes the dialog, and Close removes the listener Init
 * added.
 */
using UnityEngine;
using PathCreation;
using PririTo;
using UnityEngine.UI;
using DG.Tweening;

public class MachineDirection : PririTo.UIObject, DirectionHandler
{
    public MachineDirectionCom m_panel;
    private bool IsInit;

    public override void Init()
    {
        base.Init();
        this.m_panel = this.m_go.GetComponent<MachineDirectionCom>();//获取Panel层
        m_panel.GetButtonBtn.onClick.AddListener(OnClickGet);
    }


    public override void Close()
    {
        m_panel.GetButtonBtn.onClick.RemoveListener(OnClickGet);
        base.Close();
    }

    /// <summary>
    /// 修改标题
    /// </summary>
    public void ChangeTitle(string title)
    {
        m_panel.TitleTxt.text = title;
    }

    /// <summary>
    /// 修改正文
    /// </summary>
    public void ChangeMain(string txt)
    {
        m_panel.centerTextMainTxt.text = txt;
    }
    /// <summary>
    /// For type 2 the keys are MachineDirection_Title2 and MachineDirection_Des2, and child 2 of
    /// centerImage is the only picture shown.
    /// </summary>
    public void ChangePanel(int type, bool iconState = true)
    {
        IsInit = true;
        string titleStr = Mgr.localizationMgr.GetStr("MachineDirection_Title" + type);
        string desStr = Mgr.localizationMgr.GetStr("MachineDirection_Des" + type);
        ChangeTitle(titleStr);
        ChangeMain(desStr);
        ChangeImg(type);
        m_panel.IconImg.gameObject.SetActive(iconState);

    }
    void ChangeImg(int type)
    {
        for (int i = 0; i < m_panel.centerImage.childCount; i++)
        {
            m_panel.centerImage.GetChild(i).gameObject.SetActive(i == type);
        }
    }

    void OnClickGet()
    {
        Mgr.uiMgr.Close<MachineDirection>(true, false);
    }
}
