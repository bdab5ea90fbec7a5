/*
 * Runs the ship that ends a level. Init loads the ship's requirement for the current player level,
 * subtracts saved progress and shows a bubble, and deliveries come through UseForWork and
 * UseForGiveMoney. OnFinish reports the level, advances the saved player level and puts the player
 * on the ship. It then sails the ship away and, after three seconds, changes world and loads the
 * default scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShipUse : UseResourse
{
    private GameObject player;
    public Transform ship;
    Vector3 originVec = new Vector3(0, 1, 0);
    Vector3 changeVec = new Vector3(1, 4, 0);

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<BasePlayerCtrl>().gameObject;
        MaxLevel = 0;
        Init();
    }

    public override void Init()
    {
        // Player levels start at 1, so level 1 reads row 0; the row is copied, so deliveries leave
        // the table unchanged.
        need = new List<int>(AppStatic.ReachLevelCount_Ship[DataStatic.player.GetLevel() - 1]);

        List<int> changeList = DataStatic.player.GetCurrentWorld().GetShipUseList();
        // zero stays true only if no slot has saved progress, which keeps the bubble at originVec;
        // any saved progress moves it to changeVec.
        bool zero = true;
        for (int i = 0; i < need.Count; i++)
        {
            need[i] -= changeList[i];
            if (changeList[i] > 0) {
                zero = false;
            }

            if (need[i] < 0)
            {
                need[i] = 0;
            }
        }

        Offset = zero? originVec : changeVec;

        // If saved progress already covers everything, levels below 6 show a one-coin requirement
        // in slot 4, and at level 6 or above no bubble is shown.
        if (IsAllNeedFull())
        {
            if (DataStatic.player.GetLevel() < 6)
            {
                need = new List<int>()
                {
                    0,
                    0,
                    0,
                    0,
                    1
                };
                base.Init();
            }
        }
        else
        {
            base.Init();
        }


    }

    public override void UseForWork(int index)
    {
        if (index != 4)
        {
            need[index] -= 1;
        }
        FreshUI();
        if (IsAllNeedFull())
        {
            OnFinish();
        }
    }

    public override void UseForGiveMoney(int index) {
        need[4] -= index;
        DataStatic.player.SetCoin(DataStatic.player.GetCoin() - index, false, Vector3.zero);
        DataStatic.player.GetCurrentWorld().ChangeShipMoneyUse(index);
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }

    public override void OnFinish()
    {


        // The level is read before the level change below, so analytics report the level just
        // completed.
        int level = DataStatic.player.GetLevel();

        base.OnFinish();

        EvtDispatcher.Trigger(Events.OnShipUseFinish);

        QuestHandler.ChangeSceneRefreshQuest(null);

        int times = DataStatic.player.GetLastFinishLevelTimes();
        // Below level 6 each completion is reported as one attempt; from level 6 on, the saved
        // count is reported and then increased.
        if (level < 6)
        {
            Mgr.analyMgr.LevelComplete(level, 1);
        }
        else 
        {
            Mgr.analyMgr.LevelComplete(level, times);
            DataStatic.player.AddLastFinishLevelTimes();
        }

        int level1 = DataStatic.player.GetLevel() + 1;

        // Example: finishing level 6 gives 7, which is capped back to 6; finishing level 4 gives
        // 5, which also turns shadows off.
        if (level1 > 6)
        {
            level1 = 6;
        }

        DataStatic.player.SetLevel(level1);

        if (level1 >= 5)
        {
            SettingInfo info = Mgr.saveMgr.Load<SettingInfo>();

                        info.shadow = false;
                        Mgr.saveMgr.Save<SettingInfo>(info);
        }

        player = FindObjectOfType<BasePlayerCtrl>().gameObject;
        player.GetComponent<CharacterController>().enabled = false;
        player.GetComponent<BasePlayerCtrl>().OnSceneOver();
        player.GetComponent<BasePlayerCtrl>().enabled = false;
        player.transform.SetParent(ship);
        player.transform.localPosition = new Vector3(0, 0, 2);
        player.transform.localScale = Vector3.one * 0.1f;
        player.transform.localRotation = Quaternion.Euler(Vector3.zero);
        CameraFollow.Get().SetCanFollow(false);

        // The tween and the delayed scene change both last three seconds, so the world changes
        // once the ship has moved 20 units back along local z.
        ship.DOLocalMoveZ(ship.localPosition.z - 20, 3).SetEase(Ease.InSine);

        SupportBehavior.inst.AddCbAfter(3, () => {
            DataStatic.player.ChangeWorld();
            SceneStatic.ChangeToDefaultScene();
        });
    }
}
