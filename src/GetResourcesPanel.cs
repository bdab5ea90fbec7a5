/*
 * Shows a popup that offers a resource reward for watching a rewarded ad. AddGetResources opens
 * the panel and passes in the type, count, drop id and callback. The type index picks which icons
 * to show and which localized title and description to use. Confirm requests the ad, and only a
 * completed watch runs the callback and closes the panel; the close and cancel buttons dismiss it
 * without a reward.
 */
using System;
using PririTo;
using UnityEngine.UI;

public class GetResourcesPanel : UIObject
{
    public GetResourcesPanelCom m_panel;
    private int CurType;
    private int GetCount;
    private int DropId;
    private Action rewardAct;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<GetResourcesPanelCom>();
        // The mask added here is removed again in Close.
        Mgr.uiMgr.AddMask(this);
        InitEvt();
    }

    public static void AddGetResources(int type, int count,int dropid,Action act)
    {
        Mgr.uiMgr.Add<GetResourcesPanel>(true).InitData(type, count,dropid, act);
    }

    public void InitData(int type,int count, int dropid, Action act)
    {
        CurType = type;
        GetCount = count;
        DropId = dropid;
        rewardAct = act;
        // The type is a child index, so type 2 shows the third icon; a type at or beyond the child
        // count makes GetChild throw.
        m_panel.ContentIcons.GetChild(CurType).gameObject.SetActive(true);
        m_panel.ContentSmallIcons.GetChild(CurType).gameObject.SetActive(true);
        m_panel.CountTextTxt.text = GetCount.ToString();
        ChangeTitle(type, count);
    }

    private void InitEvt()
    {
        m_panel.CloseBtn.onClick.AddListener(OnClickClose);
        m_panel.CancelBtn.onClick.AddListener(OnClickClose);
        m_panel.RewardBtn.onClick.AddListener(OnClickReward);
        m_panel.RewardBtn.SetTxt(Mgr.localizationMgr.GetStr("GetResourcesPanel_Comfirm"));
    }
    private void OnClickReward()
    {
        OnClickButton();
        string typeName = string.Empty;
        // Types 0 to 4 map to resource names, and any other type leaves the name empty.
        switch (CurType)
        {
            case 0:
                typeName += "milk";
                break;
            case 1:
                typeName += "package";
                break;
            case 2:
                typeName += "cheese";
                break;
            case 3:
                typeName += "money";
                break;
            case 4:
                typeName += "egg";
                break;
            default:
                break;
        }
        // For example, drop id 7, type 2 and count 50 produce "dropid7_cheese50".
        string Params = "dropid" + DropId.ToString() + "_" + typeName + GetCount.ToString();

        Mgr.adMgr.ShowRewardAD("addropres", Params, (isWatched) =>
        {
            // A skipped or failed ad leaves the panel open, so the player can try again or close
            // it.
            if (isWatched)
            {
                OnGetReward();
            }
        });
    }

    private void OnGetReward()
    {
        rewardAct?.Invoke();
        Mgr.uiMgr.Close<GetResourcesPanel>(true, false);
    }

    private void OnClickClose()
    {
        OnClickButton();
        Mgr.uiMgr.Close<GetResourcesPanel>(true, false);
    }

    private void OnClickButton()
    {
        VibrationUtils.Vibrate(0.1f);
        Mgr.audioMgr.PlayTap();
    }
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        base.Close();
    }

    private void ChangeTitle(int type, int number)
    {
        // The keys are "GetResourcesPanel_Type" and "GetResourcesPanel_Des" with the type
        // appended, and the count is passed to string.Format to fill the description's
        // placeholder.
        string title = Mgr.localizationMgr.GetStr("GetResourcesPanel_Type" + type.ToString());
        SetTitle(title);
        SetDes(string.Format(Mgr.localizationMgr.GetStr("GetResourcesPanel_Des" + type.ToString()), number));
    }

    public void SetTitle(string title)
    {
        m_panel.title.text = title;
    }

    public void SetDes(string des)
    {
        m_panel.desTxt.text = des;
    }

}
