/*
 * Wraps the loading prefab as a system UI, caching its LoadingPanelCom on Init and reporting a
 * fixed sort layer of 10000.
 */
using UnityEngine;
using PririTo;

public class LoadingPanel : UIObject
{
    public LoadingPanelCom m_panel;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<LoadingPanelCom>();
        isSystemUI = true;
    }
    public override int GetCurrentSortLayer()
    {
        return 10000;
    }
    public override void Close()
    {
        base.Close();
    }

}
