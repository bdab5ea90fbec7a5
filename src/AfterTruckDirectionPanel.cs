/*
 * Drives a three-page guide panel. Init puts up the UI mask, binds the scene component and hooks
 * its three buttons. Open shows page 1, the first two buttons jump to pages 2 and 3, and the get
 * button closes the panel. Every page change also moves the highlighted page dot. Close lowers the
 * mask, closes the panel through the UI manager and removes the same listeners that Init added.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class AfterTruckDirectionPanel : UIObject
{
    public AfterTruckDirectionPanelCom m_panel;
    public override void Init()
    {
        base.Init();
        //设置UI mask
        Mgr.uiMgr.AddMask(this);
        m_panel = m_go.GetComponent<AfterTruckDirectionPanelCom>();
        init();
    }

    void init()
    {
        AddEvents();
    }

    void AddEvents()
    {
        m_panel.FirstBtn.onClick.AddListener(OnFirstBtn);
        m_panel.SecondBtn.onClick.AddListener(OnSecondBtn);
        m_panel.GetBtn.onClick.AddListener(Close);
    }
    void RemoveEvents()
    {
        m_panel.FirstBtn.onClick.RemoveListener(OnFirstBtn);
        m_panel.SecondBtn.onClick.RemoveListener(OnSecondBtn);
        m_panel.GetBtn.onClick.RemoveListener(Close);
    }

    private void OnFirstBtn()
    {
        ShowNextPage(2);
    }

    private void OnSecondBtn()
    {
        ShowNextPage(3);
    }

    public override void Close()
    {
        //去掉使mask适合ui
        Mgr.uiMgr.CloseMask(this);
        Mgr.uiMgr.Close<AfterTruckDirectionPanel>();
        RemoveEvents();
        base.Close();
    }
    public void Open()
    {
        ShowNextPage(1);
    }
    public void ShowNextPage(int num)
    {
        m_panel.FirstPage.SetActive(num == 1);
        m_panel.SecondPage.SetActive(num == 2);
        m_panel.thirdPage.SetActive(num == 3);
        SetBulePoint(num);
    }
    /// <summary>
    /// Lights the dot under child num-1 and turns off the others. When num equals the dot count,
    /// the whole dot row is hidden instead, so with three dots page 3 shows no dots.
    /// </summary>
    public void SetBulePoint(int num)
    {
        if (num == m_panel.pointSet.childCount)
        {
            m_panel.pointSet.gameObject.SetActive(false);
            return;
        }
        for (int i = 0; i < m_panel.pointSet.childCount; i++)
        {
            m_panel.pointSet.GetChild(i).GetChild(0).gameObject.SetActive(i == num - 1);
        }
    }
}
