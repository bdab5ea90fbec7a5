/*
 * Shows a feed field that grows from level 1 up to level 3 and offers upgrades as the player's
 * unlock level rises. Awake first restores the saved level by replaying LevelUp, which also levels
 * each child grass and recolours the field. Only after that does it subscribe to the unlock event
 * and run one check. That check opens the upgrade panel with LevelUp as its callback, so an
 * accepted upgrade raises the level and saves it to the world's field model.
 */
using UnityEngine;

public class FeedFieldCom : MonoBehaviour
{
    public int CurLevel = 1;
    public bool canLevelUp = true;
    private bool isInit = false;
    private GameObject FeedFieldLvUp;
    private  FeedGrassCom[] grass;
    private FeedFieldModel feedFieldModel;
    private void Awake()
    {
        Transform child= transform.Find("tian/pCube2996");
        child.GetComponent<MeshRenderer>().materials[0].SetColor("_Color",new Color(176f/255f, 176f/255f, 176f/255));
        FeedFieldLvUp = transform.Find("FeedFieldLvUpUse").gameObject;
        this.grass=GetComponentsInChildren<FeedGrassCom>();
        feedFieldModel = DataStatic.player.GetCurrentWorld().feedFieldModel;
        // Replays saved upgrades while isInit is false, so they are not written back. For example,
        // a saved level of 3 runs LevelUp twice and takes CurLevel from 1 to 3.
        for (int i = 0; i < feedFieldModel.GetLevel()-1; i++)
        {
            LevelUp();
        }
        isInit = true;
        {AddEvents();
        OnUnlockLevelUp(null);}
    }
    void OnDestroy() {
        RemoveEvents();
    }
    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }
    void RemoveEvents() {
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
    }
    void OnUnlockLevelUp(object[] args)
    {
        if (CurLevel>=3 || !canLevelUp)
        {
            return;
        }
        if (Mgr.inst.isInitGame)
        {
            //升级到8级升级2，祖父到14级解锁3
            int UnlockLevel = DataStatic.player.GetUnlockLevel();
            // An unlock level of 14 or more offers level 3 and clears canLevelUp, so later events
            // return early. An unlock level from 8 to 13 offers level 2, and only while CurLevel
            // is 1.
            if (UnlockLevel >= 14)
            {if (FeedFieldLvUp) {
                FeedFieldLvUp.SetActive(true);
                canLevelUp = false;
                FeedFieldLvUp.GetComponent<FeedFieldLevelUpUse>().Open(CurLevel,3, LevelUp);}
            }
            else if (UnlockLevel >= 8 && CurLevel<2)
            {if (FeedFieldLvUp) { 
                FeedFieldLvUp.SetActive(true);
                FeedFieldLvUp.GetComponent<FeedFieldLevelUpUse>().Open(CurLevel,2, LevelUp);
            }}
        }
    }
    public void LevelUp(){
        CurLevel++;
        if (isInit)
            feedFieldModel.SetLevel(CurLevel);
        foreach (var item in grass)
        {
            item.LevelUp();
        }
        Transform child = transform.Find("tian/pCube2996");
        if (CurLevel>=3)
        {
            child.GetComponent<MeshRenderer>().materials[0].color = new Color(166f/255f, 102f/255f, 9f/255);
        }
        else
        {
            child.GetComponent<MeshRenderer>().materials[0].color = Color.yellow;
        }
    }
}
