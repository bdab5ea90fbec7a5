/*
 * Full-screen panel at sort layer 9999 that closes on the first mouse or touch press; closing asks
 * the ad manager to play the interstitial and unhooks the per-frame update.
 */
using System.Collections.Generic;
using PririTo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayInterAdPanel : UIObject
{
       public PlayInterAdPanelCom m_panel;

  private  bool isTouch = false;
     
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent< PlayInterAdPanelCom>();
    isTouch = false;
		SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
		
	}
    public override int GetCurrentSortLayer()
    {
        return 9999;
    }

    void OnUpdate(){
        // GetMouseButton stays true on every frame of a held press, so isTouch makes it close the
        // panel only once.
        if(Input.GetMouseButton(0)&&!isTouch){
            isTouch =true;
            OnClickButton();
        }
       
    }
    void OnClickButton(){
        Mgr.uiMgr.Close<PlayInterAdPanel>(true, false);

    }
    public override void Close()
    {
        Mgr.adMgr.OnPlayInterstitial();
         SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        base.Close();
    }
}
