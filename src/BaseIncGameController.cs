/*
 * Runs one farm level scene: Awake caches optional children, starts a looping music cycle chosen
 * by the player's level, publishes itself as the static instance, loads effect prefabs, advances
 * the stored scene name, reports level start or restart to analytics and applies saved settings.
 * Listeners added in AddEvents show machines, workers and the truck as unlock levels rise, swing
 * the doors open, and spawn coin and level-up effects, and OnDestroy removes the same listeners.
 * Update sends each left click that is not over UI to every IClickable along a physics ray. Player
 * data is saved when focus is lost and on quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;

public class BaseIncGameController : MonoBehaviour
{
    /// <summary>
    /// Static handle to the controller, assigned in Awake; a later Awake replaces it.
    /// </summary>
    public static BaseIncGameController ins;

    /// <summary>
    /// Must be assigned and hold a child named StartMilkBox whenever the start base is unlocked,
    /// because LoadSaveData uses that lookup without a null check.
    /// </summary>
    public Transform SceneRoot;

    public Transform EggRoot;

    public GameObject BaseBox;
    public GameObject PackageBox;
    public GameObject FeedBox;
    public GameObject CheeseBox;
    public GameObject FishBox;

    public GameObject Cow;

    public GameObject DoorLeft;
    public GameObject DoorRight;
    public GameObject SecondMilkMachiem;
    public GameObject OpenPackageMachiem;
    public GameObject OpenTranslateMachiem;
    public GameObject OpenCheeseMachiem;

    public GameObject FeedField1;
    public GameObject FeedFieldGo1;

    public GameObject feedWorkerOne;
    public GameObject feedWorkerTwo;
    public GameObject MilkWorkerOne;
    public GameObject MilkWorkerTwo;
    public GameObject CheeseWorkerOne;
    public GameObject CheeseWorkerTwo;
    public GameObject eggWorker;
    public GameObject FishingWorkerOne; 

    public GameObject TruckUse;
    public GameObject Garbage;

    /// <summary>
    /// Prefabs loaded once in Awake; each event instantiates a fresh copy.
    /// </summary>
    private GameObject SingleCoinEffect;
    private GameObject MultiCoinEffect;
    private GameObject MachiemLevelUpEffect;
    public GameObject Egg;
    public GameObject EggBox;
    public GameObject EggFullBox;
    public GameObject CakeBox;

    void Awake()
    {
        // Any inspector value is replaced, with null if there is no child named BaseBoxRoot.
        EggRoot = transform.Find("BaseBoxRoot");
        // Reserves room for 1250 tweeners and 50 sequences before any tween in the scene starts.
        DOTween.SetTweensCapacity(1250, 50);

        // Each optional child is looked up only when present, so a scene without it keeps the
        // inspector value.
        if (transform.Find("Egg"))
        {
            Egg = transform.Find("Egg").gameObject;
        }
        if (transform.Find("EggBox")) {
            EggBox = transform.Find("EggBox").gameObject;
        }
        if (transform.Find("EggFullBox"))
        {
            EggFullBox = transform.Find("EggFullBox").gameObject;
        }
        if (transform.Find("CakeBox"))
        {
            CakeBox = transform.Find("CakeBox").gameObject;
        }


        // Level 1 starts BGM01, level 2 BGM02 and level 3 or higher BGM03; a level below 1 starts
        // no music. StopAllCoroutines first keeps a single loop running on this component.
        if (DataStatic.player.GetLevel() == 1)
        {
            StopAllCoroutines();
            StartCoroutine(BGM01());
        }
        else if (DataStatic.player.GetLevel() == 2)
        {
            StopAllCoroutines();
            StartCoroutine(BGM02());
        }
        else if (DataStatic.player.GetLevel() >= 3)
        {
            StopAllCoroutines();
            StartCoroutine(BGM03());
        }



        ins = this;
        // GameObject.Find returns only active objects, and TruckUse is hidden with no null check,
        // so the scene needs an active object of that name; Garbage is optional.
        this.TruckUse = GameObject.Find("TruckUse");
        Garbage = GameObject.Find("Garbage");

        TruckUse.SetActive(false);
        if (Garbage)
        {
            Garbage.SetActive(false);
        }
        

        SingleCoinEffect = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "SingleCoin");
        MultiCoinEffect = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "MultiCoin");
        MachiemLevelUpEffect = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "MachiemLevelUp");


        // The scene name has the form S plus a number, and it advances to the next scene, wrapping
        // past 106: S104 becomes S105, while S106 gives 107, which exceeds 106 and so becomes
        // S101. Every S is removed before parsing, and a non-numeric remainder makes Convert
        // throw.
        int _nextLevel = Convert.ToInt32(AppStatic.SceneName.Replace("S", "")) + 1;
        _nextLevel = _nextLevel > 106 ? 101 : _nextLevel;
        AppStatic.SceneName = "S" + _nextLevel.ToString();
        AddEvents();
        // Below level 6, LevelStart is sent only if GetStartLevel says the level has not started
        // yet. From level 6 on, an event is sent only when enter and finish counts match: a count
        // of 1 reports a start, otherwise a restart with count plus one, and then the enter count
        // rises. For example, enter = finish = 2 sends LevelRestart(level, 3) and leaves enter at
        // 3.
        if (DataStatic.player.GetLevel() < 6)
        {
            if (DataStatic.player.GetStartLevel(DataStatic.player.GetLevel()) == false)
            {
                Mgr.analyMgr.LevelStart(DataStatic.player.GetLevel(), 1);
            }
        }
        else if (DataStatic.player.GetLastEnterLevelTimes() == DataStatic.player.GetLastFinishLevelTimes())
        {
            if (DataStatic.player.GetLastEnterLevelTimes() == 1)
            {
                Mgr.analyMgr.LevelStart(DataStatic.player.GetLevel(), 1);
            }
            else
            {
                Mgr.analyMgr.LevelRestart(DataStatic.player.GetLevel(), DataStatic.player.GetLastEnterLevelTimes() + 1);
            }
            DataStatic.player.AddLastEnterLevelTimes();
        }
        LoadSaveData();
        ResetShadow();
    }

    /// <summary>
    /// Plays tracks 1, 2 and 3 for 32, 43 and 74 seconds, stopping each by name before the next
    /// starts, then loops. The zero-second wait puts the first play after a yield instead of inside
    /// Awake.
    /// </summary>
    IEnumerator BGM01() {
        while (true) {
            yield return new WaitForSeconds(0f);
            Mgr.audioMgr.PlayBGM01();

            yield return new WaitForSeconds(32.0f);
            Mgr.audioMgr.StopMusic("bgm_level1_1");
            Mgr.audioMgr.PlayBGM02();

            yield return new WaitForSeconds(43.0f);
            Mgr.audioMgr.StopMusic("bgm_level2_1");
            Mgr.audioMgr.PlayBGM03();

            yield return new WaitForSeconds(74.0f);
            Mgr.audioMgr.StopMusic("bgm_level3_1");
            
        }
    }

    /// <summary>
    /// Same cycle as BGM01, starting from track 2: order 2, 1, 3.
    /// </summary>
    IEnumerator BGM02()
    {
        while (true) {
            yield return new WaitForSeconds(0f);
            Mgr.audioMgr.PlayBGM02();



            yield return new WaitForSeconds(43.0f);
            Mgr.audioMgr.StopMusic("bgm_level2_1");
            Mgr.audioMgr.PlayBGM01();

            yield return new WaitForSeconds(32.0f);
            Mgr.audioMgr.StopMusic("bgm_level1_1");
            Mgr.audioMgr.PlayBGM03();

            yield return new WaitForSeconds(74.0f);
            Mgr.audioMgr.StopMusic("bgm_level3_1");
        }
    }

    /// <summary>
    /// Same cycle starting from track 3: order 3, 1, 2.
    /// </summary>
    IEnumerator BGM03()
    {
        while (true) {
            yield return new WaitForSeconds(0f);
            Mgr.audioMgr.PlayBGM03();



            yield return new WaitForSeconds(74.0f);
            Mgr.audioMgr.StopMusic("bgm_level3_1");
            Mgr.audioMgr.PlayBGM01();

            yield return new WaitForSeconds(32.0f);
            Mgr.audioMgr.StopMusic("bgm_level1_1");
            Mgr.audioMgr.PlayBGM02();

            yield return new WaitForSeconds(43.0f);
            Mgr.audioMgr.StopMusic("bgm_level2_1");
        }
    }

    /// <summary>
    /// Once the saved world reports the start base as unlocked, the starting box stays hidden on
    /// later loads.
    /// </summary>
    void LoadSaveData()
    {
        if (DataStatic.player.GetCurrentWorld().GetStartBaseUnlock())
        {
            SceneRoot.Find("StartMilkBox").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only turns shadows off; when the setting is on, the project's quality setting stays as it
    /// is.
    /// </summary>
    void ResetShadow()
    {
        SettingInfo tempInfo = Mgr.saveMgr.Load<SettingInfo>();
        if (!tempInfo.shadow)
        {
            QualitySettings.shadows = ShadowQuality.Disable;
        }
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A press over any UI element leaves Update here, so it neither reaches world objects
            // nor plays the click sound below.
            if (IsPointerOverGameObject(Input.mousePosition))
            {
                return;
            }
            // Every collider along the ray is handled, not only the nearest, so overlapping
            // clickables all receive OnClick.
            RaycastHit[] hits = Physics.RaycastAll(ray);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.GetComponent<IClickable>() != null)
                {
                    hits[i].collider.GetComponent<IClickable>().OnClick();
                }
            }
        }

        // Reached only for presses that were not over UI, because of the earlier return.
        if (Input.GetMouseButtonDown(0))
        {
            Mgr.audioMgr.PlayClick();
        }
    }

    /// <summary>
    /// Each listener here has a matching removal in RemoveEvents, which OnDestroy calls.
    /// </summary>
    void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnFirstUnlockLevelUp, OnFirstUnlockLevelUp);
        EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.AddListener(Events.OnOpenMilkMachiem, OnOpenMilkMachiem);
        EvtDispatcher.AddListener(Events.OnCreatSingleCoinEffect, OnCreatSingleCoinEffect);
        EvtDispatcher.AddListener(Events.OnCreatMultiCoinEffect, OnCreatMultiCoinEffect);
        EvtDispatcher.AddListener(Events.OnMachiemLevelUpEffect, OnMachiemLevelUpEffect);
        EvtDispatcher.AddListener(Events.OnAddQuestTitle, OnAddQuestTitle);

    }

    void RemoveEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnFirstUnlockLevelUp, OnFirstUnlockLevelUp);
        EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
        EvtDispatcher.RemoveListener(Events.OnOpenMilkMachiem, OnOpenMilkMachiem);
        EvtDispatcher.RemoveListener(Events.OnCreatSingleCoinEffect, OnCreatSingleCoinEffect);
        EvtDispatcher.RemoveListener(Events.OnCreatMultiCoinEffect, OnCreatMultiCoinEffect);
        EvtDispatcher.RemoveListener(Events.OnMachiemLevelUpEffect, OnMachiemLevelUpEffect);
        EvtDispatcher.RemoveListener(Events.OnAddQuestTitle, OnAddQuestTitle);

    }

    /// <summary>
    /// args[0] is the camera position index. The joystick stays hidden until the camera move
    /// finishes and OnMoveEnd shows it again.
    /// </summary>
    void OnFirstUnlockLevelUp(object[] args)
    {
        FindObjectOfType<BasePlayerCtrl>().joyStick.gameObject.SetActive(false);
        CameraFollow.Get().MoveCameraPos((int)args[0], OnMoveEnd);
    }

    void OnMoveEnd()
    {
        FindObjectOfType<BasePlayerCtrl>().joyStick.gameObject.SetActive(true);
    }

    public void OnUnlockLevelUp(object[] args)
    {
        // Does nothing until the game manager reports initialisation complete.
        if (Mgr.inst.isInitGame == true)
        {
            int _unlockLevel = DataStatic.player.GetUnlockLevel();


            // An active package machine leaves its unlock marker untouched; if the machine is
            // inactive or not found, the marker shows from unlock level 2.
            if (OpenPackageMachiem)
            {
                PackageMachiemCom _packageMachiemCom = FindObjectOfType<PackageMachiemCom>();
                if (_packageMachiemCom)
                {
                    if (!_packageMachiemCom.gameObject.activeSelf)
                    {
                        OpenPackageMachiem.SetActive(_unlockLevel >= 2);
                    }
                }
                else
                {
                    OpenPackageMachiem.SetActive(_unlockLevel >= 2);
                }
            }

            // Same rule for the cheese machine, with a threshold of 9.
            if (OpenCheeseMachiem)
            {
                CheeseMachiemCom _cheeseMachiemCom = FindObjectOfType<CheeseMachiemCom>();
                if (_cheeseMachiemCom)
                {
                    if (!_cheeseMachiemCom.gameObject.activeSelf)
                    {
                        OpenCheeseMachiem.SetActive(_unlockLevel >= 9);
                    }
                }
                else
                {
                    OpenCheeseMachiem.SetActive(_unlockLevel >= 9);
                }
            }

            // From unlock level 5, a negative land-expand use level is raised to 0; values of 0 or
            // more are kept.
            if (_unlockLevel >= 5 && DataStatic.player.GetCurrentWorld().landExpandModel.GetLandExpandUseLevel() < 0)
            {
                DataStatic.player.GetCurrentWorld().landExpandModel.SetLandExpandUseLevel(0);
            }

            // On level 3 the truck stays hidden until quest title 8, when OnAddQuestTitle shows
            // it; everywhere else it is shown.
            if (DataStatic.player.GetLevel() == 3 && DataStatic.player.GetQuestInfo().CurQuestTitle < 8)
            {
                TruckUse.SetActive(false);
            }
            else
            {
                TruckUse.SetActive(true);
            }
             

            if (Garbage)
            {
                Garbage.SetActive(true);
            }
            // Each object is touched only while inactive, so this handler can show it but never
            // hide it again. The second milk machine needs unlock level 20, and the workers need
            // 6, 10, 8, 14, 11, 17 and 18 in the order below.
            if (SecondMilkMachiem && !SecondMilkMachiem.activeSelf)
            {
                SecondMilkMachiem.SetActive(_unlockLevel >= 20);
            }

            if (feedWorkerOne && !feedWorkerOne.activeSelf)
                feedWorkerOne.SetActive(_unlockLevel >= 6);
            if (feedWorkerTwo && !feedWorkerTwo.activeSelf)
                feedWorkerTwo.SetActive(_unlockLevel >= 10);
            if (MilkWorkerOne && !MilkWorkerOne.activeSelf)
                MilkWorkerOne.SetActive(_unlockLevel >= 8);
            if (MilkWorkerTwo && !MilkWorkerTwo.activeSelf)
                MilkWorkerTwo.SetActive(_unlockLevel >= 14);
            if (CheeseWorkerOne && !CheeseWorkerOne.activeSelf)
                CheeseWorkerOne.SetActive(_unlockLevel >= 11);
            if (eggWorker && !eggWorker.activeSelf) {
                eggWorker.SetActive(_unlockLevel >= 17);
            }
            if (FishingWorkerOne && !FishingWorkerOne.activeSelf) {
                FishingWorkerOne.SetActive(_unlockLevel >= 18);
            }
        }
    }

    void OnOpenMilkMachiem(object[] args)
    {
        // The left door opens only while its angle is under 100, so a door already at 170 is not
        // tweened again.
        if (DoorLeft && DoorLeft.transform.localEulerAngles.y < 100f)
            DoorLeft.transform.DOLocalRotate(new Vector3(0f, 170f, 0f), 0.5f);
        // DeltaAngle maps the stored 0..360 angle to -180..180, so an opened right door stored as
        // 190 reads as -170 and fails the check above -10; a closed door at 0 passes.
        if (DoorRight && Mathf.DeltaAngle(0f, DoorRight.transform.localEulerAngles.y) > -10f)
            DoorRight.transform.DOLocalRotate(new Vector3(0f, -170f, 0f), 0.5f);
    }

    /// <summary>
    /// args[0] is the spawn position. The copy is destroyed after 3 seconds, and OnCoinEffect is
    /// then triggered.
    /// </summary>
    void OnCreatSingleCoinEffect(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        GameObject go = Instantiate(SingleCoinEffect);
        go.transform.position = pos;
        go.SetActive(true);
        AutoDestroyCom.AutoDestroy(go, 3f, () =>
        {
            EvtDispatcher.Trigger(Events.OnCoinEffect);
        }); 
    }

    void OnCreatMultiCoinEffect(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        GameObject go = Instantiate(MultiCoinEffect);
        go.transform.position = pos;
        go.SetActive(true);
        AutoDestroyCom.AutoDestroy(go, 3f, () =>
        {
            EvtDispatcher.Trigger(Events.OnCoinEffect);
        }); 
    }

    void OnMachiemLevelUpEffect(object[] args)
    {
        // args[0] is the position and args[1] the scale; no event follows its 3-second removal.
        Vector3 pos = (Vector3)args[0];
        Vector3 scale = (Vector3)args[1];
        GameObject go = Instantiate(MachiemLevelUpEffect);
        go.transform.position = pos;
        go.transform.localScale = scale;
        go.SetActive(true);
        AutoDestroyCom.AutoDestroy(go, 3f);
    }

    void OnAddQuestTitle(object[] args)
    {
        // Shows the truck once, when level 3 reaches quest title 8, and resets the interstitial ad
        // timer at that moment.
        if (DataStatic.player.GetLevel() == 3 && DataStatic.player.GetQuestInfo().CurQuestTitle >= 8 && !TruckUse.activeSelf)
        {
            Mgr.adMgr.ResetInterTimer();
            TruckUse.SetActive(true);
        }
    }

    /// <summary>
    /// True if the UI raycast hits anything at all under the pointer; EventSystem.current must
    /// exist.
    /// </summary>
    private bool IsPointerOverGameObject(Vector2 mousePosition)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raycastResults);
        if (raycastResults.Count > 0)
        {
            return true;
        }
        return false;
    }

    void OnApplicationFocus(bool focus)
    {
        // Saves whenever focus is lost, as well as on quit.
        if (!focus)
        {
            DataStatic.player.Save();
        }
    }

    void OnApplicationQuit()
    {
        DataStatic.player.Save();
    }

    void OnDestroy()
    {
        // Keeps the dispatcher from holding handlers of a destroyed controller after the scene
        // unloads.
        RemoveEvents();
    }
}
