/*
 * Runs a timed train cycle: the train waits at a start point, slides along its local X to a middle
 * stop, sends visiting characters walking out along paths read from scene marker children, and
 * after a countdown walks them back and leaves. A WaitForTrain countdown, shown on the station
 * sign, raises the OnTrainMoveIn and OnTrainMoveOut events. The handlers for those events move the
 * train and then call LimitShopArrive or LimitShopLeave, which restart the countdown. Start
 * rebuilds the current phase from the train model flags and the offline minutes, and the statue
 * worker only takes part above level 5.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class TrainCom : MonoBehaviour
{
    private Vector3 StartPos;
    private Vector3 MiddlePos;
    /// <summary>
    /// Only the x of this local position is used, as the target of the DOLocalMoveX tween in
    /// OnTrainMoveIn, so the train stops on the marker only when both share the same parent space.
    /// </summary>
    private Vector3 MiddleLocalPos;

    private Animator anim;

    /// <summary>
    /// Each "limit" object is a character that walks in and out, and its "Use" partner is the
    /// interactive object switched on once that character has arrived.
    /// </summary>
    private GameObject limitShopWorker1;
    private GameObject limitShopWorker1Use;

    private GameObject limitShopWorker2;
    private GameObject limitShopWorker2Use;

    private GameObject limitUnlockRole;
    private GameObject limitUnlockRoleUse;

    private GameObject limitStatueWorker;
    private GameObject limitStatueWorkerUse;

    /// <summary>
    /// The handle is kept so that every restart can stop the running countdown before starting a
    /// new one, which prevents two timers from driving the sign at once.
    /// </summary>
    private Coroutine waitForTrain;
    private Coroutine autoTrain;

    /// <summary>
    /// Shortens the first countdown after loading by the time spent offline, and both move handlers
    /// reset it to 0 so that later cycles wait the full 300 s.
    /// </summary>
    private int offlineMins;

    private LandExpandModel landExpandModel;
    private TrainModel trainModel;

    private GameObject shopWorker1ArriveGo, shopWorker1LeaveGo;
    /// <summary>
    /// These hold the world positions of the Pos_in and Pos_out children, in child order, and serve
    /// as the DOPath waypoints for arriving and leaving.
    /// </summary>
    private Vector3[] shopWorker1ArriveGoPos, shopWorker1LeaveGoPos;

    private GameObject shopWorker2ArriveGo, shopWorker2LeaveGo;
    private Vector3[] shopWorker2ArriveGoPos, shopWorker2LeaveGoPos;

    private GameObject unlockRoleArriveGo, unlockRoleLeaveGo;
    private Vector3[] unlockRoleArriveGoPos, unlockRoleLeaveGoPos;

    private GameObject limitStatueWorkerArriveGo, limitStatueWorkerLeaveGo;
    private Vector3[] limitStatueWorkerArriveGoPos, limitStatueWorkerLeaveGoPos;

    private TrainStationSignCom signCom;

    private int curLevel;

    /// <summary>
    /// True while the statue worker is out; whichever of UnlockStatueIndex or LimitShopLeave sees
    /// it first clears it, so his leave path runs only once.
    /// </summary>
    private bool isStatueWorkerMoveIn = false;

    // Start is called before the first frame update
    void Start()
    {
        // The level is read once here, and every "above level 5" check in this class uses this
        // snapshot.
        curLevel = DataStatic.player.GetLevel();

        //官员点
        limitShopWorker1 = transform.parent.Find("LimitShopWorkerCom").Find("ShopWom").gameObject;
        limitShopWorker1Use = transform.parent.Find("LimitShopWorkerCom").Find("LimitShopWorkerUse").gameObject;
        shopWorker1ArriveGo = limitShopWorker1.transform.Find("Pos_in").gameObject;
        shopWorker1LeaveGo = limitShopWorker1.transform.Find("Pos_out").gameObject;

        limitShopWorker2 = transform.parent.Find("LimitShopWorker2Com").Find("ShopWom").gameObject;
        limitShopWorker2Use = transform.parent.Find("LimitShopWorker2Com").Find("LimitShopWorkerUse").gameObject;
        shopWorker2ArriveGo = limitShopWorker2.transform.Find("Pos_in").gameObject;
        shopWorker2LeaveGo = limitShopWorker2.transform.Find("Pos_out").gameObject;

        //人物图纸
        limitUnlockRole = transform.parent.Find("LimitUnlockRoleCom").Find("Eve").gameObject;
        limitUnlockRoleUse = transform.parent.Find("LimitUnlockRoleCom").Find("Unlockrole").gameObject;
        unlockRoleArriveGo = limitUnlockRole.transform.Find("Pos_in").gameObject;
        unlockRoleLeaveGo = limitUnlockRole.transform.Find("Pos_out").gameObject;

        //雕像
        if(curLevel > 5)
        {
            limitStatueWorker = transform.parent.Find("LimitStatueWorkerCom").Find("ShopWom").gameObject;
            limitStatueWorkerUse = transform.parent.Find("LimitStatueWorkerCom").Find("LimitStatueWorkerUse").gameObject;
            limitStatueWorkerArriveGo = limitStatueWorker.transform.Find("Pos_in").gameObject;
            limitStatueWorkerLeaveGo = limitStatueWorker.transform.Find("Pos_out").gameObject;
            limitStatueWorkerArriveGoPos = new Vector3[limitStatueWorkerArriveGo.transform.childCount];
            for (int i = 0; i < limitStatueWorkerArriveGo.transform.childCount; i++)
            {
                limitStatueWorkerArriveGoPos[i] = limitStatueWorkerArriveGo.transform.GetChild(i).position;
            }
            limitStatueWorkerLeaveGoPos = new Vector3[limitStatueWorkerLeaveGo.transform.childCount];
            for (int i = 0; i < limitStatueWorkerLeaveGo.transform.childCount; i++)
            {
                limitStatueWorkerLeaveGoPos[i] = limitStatueWorkerLeaveGo.transform.GetChild(i).position;
            }
        }    

        signCom = FindObjectOfType<TrainStationSignCom>();

        landExpandModel = DataStatic.player.GetCurrentWorld().landExpandModel;
        trainModel = DataStatic.player.GetCurrentWorld().trainModel;

        // The listeners must be registered before the Trigger at the end of Start so that the
        // immediate move-in there reaches OnTrainMoveIn.
        AddEvents();

        // The marker positions are captured once, so moving the markers later does not change the
        // paths.
        shopWorker1ArriveGoPos = new Vector3[shopWorker1ArriveGo.transform.childCount];
        for (int i = 0; i < shopWorker1ArriveGo.transform.childCount; i++)
        {
            shopWorker1ArriveGoPos[i] = shopWorker1ArriveGo.transform.GetChild(i).position;
        }
        shopWorker1LeaveGoPos = new Vector3[shopWorker1LeaveGo.transform.childCount];
        for (int i = 0; i < shopWorker1LeaveGo.transform.childCount; i++)
        {
            shopWorker1LeaveGoPos[i] = shopWorker1LeaveGo.transform.GetChild(i).position;
        }

        shopWorker2ArriveGoPos = new Vector3[shopWorker2ArriveGo.transform.childCount];
        for (int i = 0; i < shopWorker2ArriveGo.transform.childCount; i++)
        {
            shopWorker2ArriveGoPos[i] = shopWorker2ArriveGo.transform.GetChild(i).position;
        }
        shopWorker2LeaveGoPos = new Vector3[shopWorker2LeaveGo.transform.childCount];
        for (int i = 0; i < shopWorker2LeaveGo.transform.childCount; i++)
        {
            shopWorker2LeaveGoPos[i] = shopWorker2LeaveGo.transform.GetChild(i).position;
        }

        unlockRoleArriveGoPos = new Vector3[unlockRoleArriveGo.transform.childCount];
        for (int i = 0; i < unlockRoleArriveGo.transform.childCount; i++)
        {
            unlockRoleArriveGoPos[i] = unlockRoleArriveGo.transform.GetChild(i).position;
        }
        unlockRoleLeaveGoPos = new Vector3[unlockRoleLeaveGo.transform.childCount];
        for (int i = 0; i < unlockRoleLeaveGo.transform.childCount; i++)
        {
            unlockRoleLeaveGoPos[i] = unlockRoleLeaveGo.transform.GetChild(i).position;
        }

        StartPos = GameObject.Find("TrainStartPos").transform.position;
        MiddlePos = GameObject.Find("TrainMiddlePos").transform.position;
        MiddleLocalPos = GameObject.Find("TrainMiddlePos").transform.localPosition;
        anim = GetComponentInChildren<Animator>();

        offlineMins = DataStatic.playerRecord.GetOfflineMins();
        // Until land 3 is unlocked, the train stays where it was placed and no countdown runs.
        if (landExpandModel.GetIsLandUnlock(3))
        {
            // Five or more offline minutes cover the whole 300 s wait, so the train skips the
            // countdown, is placed at StartPos with the flags (true, false), and the move-in event
            // is raised at once.
            if (offlineMins >= 5)
            {
                if(autoTrain!=null) StopCoroutine(autoTrain);
                transform.position = StartPos;
                trainModel.SetState(true, false);
                signCom.OnTrainMoveOut();
                EvtDispatcher.Trigger(Events.OnTrainMoveIn);
            }
            else if(offlineMins < 5 && trainModel.GetStartState())
            {
                transform.position = StartPos;
                signCom.OnTrainMoveOut();
                waitForTrain = StartCoroutine(WaitForTrain());
            }
            else if(offlineMins < 5 && trainModel.GetMiddleState())
            {
                transform.position = MiddlePos;
                signCom.OnTrainMoveIn();
                LimitShopArrive();
                waitForTrain = StartCoroutine(WaitForTrain());
            }
        }
    }

    private void AddEvents()
    {
        EvtDispatcher.AddListener(Events.OnTrainMoveIn, OnTrainMoveIn);
        EvtDispatcher.AddListener(Events.OnTrainMoveOut, OnTrainMoveOut);
        EvtDispatcher.AddListener(Events.UnlockStatueIndex,UnlockStatueIndex);
    }

    public void OnTrainMoveIn(object[] args)
    {
        if (autoTrain != null) StopCoroutine(autoTrain);
        offlineMins = 0;
        if (trainModel.GetStartState())
        {
            PlayTrainAnim(true);
            // This is a 5 s linear slide to the middle x. Its completion calls LimitShopArrive by
            // name through Invoke after 0.5 s, so renaming that method breaks arrival without a
            // compile error.
            transform.DOLocalMoveX(MiddleLocalPos.x, 5f).SetEase(Ease.Linear).OnComplete(() => { 
                PlayTrainAnim(false);
                signCom.OnTrainMoveIn();
                Invoke("LimitShopArrive", 0.5f);
            });
        }
    }

    /// <summary>
    /// Runs only at the middle stop: the train moves 55 units left over 4.5 s, then stops the
    /// countdown and hands over to LimitShopLeave, which finishes the exit.
    /// </summary>
    public void OnTrainMoveOut(object[] args)
    {
        offlineMins = 0;
        if (trainModel.GetMiddleState())
        {
            PlayTrainAnim(true);
            transform.DOLocalMoveX(transform.localPosition.x - 55f, 4.5f).SetEase(Ease.Linear).OnComplete(() => { 
                PlayTrainAnim(false);
                signCom.OnTrainMoveOut();
                StopCoroutine(waitForTrain);
                LimitShopLeave();
            });
        }
    }

    /// <summary>
    /// When the statue unlock event arrives while the statue worker is out, he walks back out early
    /// and his interactive object is closed.
    /// </summary>
    public void UnlockStatueIndex(object[] args)
    {
        if (curLevel > 5 && isStatueWorkerMoveIn)
        {
            isStatueWorkerMoveIn = false;
            limitStatueWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
            limitStatueWorker.transform.DOPath(limitStatueWorkerLeaveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
                OnComplete(() =>
                {
                    limitStatueWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0f);
                    limitStatueWorkerUse.GetComponent<LimitStatueWorkerUse>().OnFinish();
                    limitStatueWorkerUse.SetActive(false);
                    limitStatueWorker.gameObject.SetActive(false);
                });
        }           
    }

    private void LimitShopArrive()
    {
        limitShopWorker1.gameObject.SetActive(true);
        limitShopWorker2.gameObject.SetActive(true);
        // The role character only appears if the player lacks its RoleId, and its activeSelf then
        // gates both its arrival below and its leave path in LimitShopLeave.
        if (!DataStatic.player.CotainUnlockRole(limitUnlockRoleUse.GetComponent<UnlockRoleOnSceneCom>().RoleId))
        {
            limitUnlockRole.gameObject.SetActive(true);
        }

        // The joystick is hidden and the camera follows worker 1, and CameraBack gives both back
        // after 2 s, which matches the 2 s walk.
        BasePlayerCtrl player = FindObjectOfType<BasePlayerCtrl>();
        player.joyStick.gameObject.SetActive(false);
        CameraFollow.Get().follow_target = limitShopWorker1;
        StartCoroutine(CameraBack(CameraFollow.Get(), player));

        limitShopWorker1.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
        limitShopWorker1.transform.DOPath(shopWorker1ArriveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
            OnComplete(() => 
            {
                // Worker 1's arrival restarts the countdown so the stay is timed from arrival, and
                // SetType gets 0 to 2 because integer Random.Range excludes the maximum.
                trainModel.SetState(false, true);
                limitShopWorker1.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                limitShopWorker1Use.SetActive(true);
                limitShopWorker1Use.GetComponent<LimitShopWorkerUse>().SetType(UnityEngine.Random.Range(0, 3));
                limitShopWorker1Use.GetComponent<LimitShopWorkerUse>().Init();
                if (waitForTrain != null)
                {
                    StopCoroutine(waitForTrain);
                }
                waitForTrain = StartCoroutine(WaitForTrain());
            });

        limitShopWorker2.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
        limitShopWorker2.transform.DOPath(shopWorker2ArriveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
            OnComplete(() => { 
                trainModel.SetState(false, true);
                limitShopWorker2.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                limitShopWorker2Use.SetActive(true);
                // Worker 2 draws types 3 to 5, so its range never overlaps worker 1's.
                limitShopWorker2Use.GetComponent<LimitShopWorkerUse>().SetType(UnityEngine.Random.Range(3, 6));
                limitShopWorker2Use.GetComponent<LimitShopWorkerUse>().Init();
            });

        if (limitUnlockRole.activeSelf)
        {
            limitUnlockRole.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
            limitUnlockRole.transform.DOPath(unlockRoleArriveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
                OnComplete(() =>
                {
                    limitUnlockRole.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                    // After the path's look-ahead has turned the character, its rotation is set
                    // back to zero over 0.1 s.
                    limitUnlockRole.transform.DOLocalRotate(Vector3.zero, 0.1f);
                    limitUnlockRoleUse.SetActive(true);
                });
        }

        // Above level 5, the statue worker visits only while the statue has not been unlocked.
        if (curLevel > 5 && !DataStatic.player.GetUnlockStatue())
        {
            isStatueWorkerMoveIn = true;
            limitStatueWorker.gameObject.SetActive(true);
            limitStatueWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
            limitStatueWorker.transform.DOPath(limitStatueWorkerArriveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
                OnComplete(() =>
                {
                    trainModel.SetState(false, true);
                    limitStatueWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                    limitStatueWorkerUse.SetActive(true);
                    limitStatueWorkerUse.GetComponent<LimitStatueWorkerUse>().Init();
                });
        }
    }

    IEnumerator CameraBack(CameraFollow camera, BasePlayerCtrl target)
    {
        yield return new WaitForSeconds(2);
        camera.follow_target = target.gameObject;
        target.joyStick.gameObject.SetActive(true);
    }

    /// <summary>
    /// The train's final exit is chained onto the completion of worker 1's leave path, so it only
    /// departs once that character is gone.
    /// </summary>
    private void LimitShopLeave()
    {
        limitShopWorker1.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
        limitShopWorker1.transform.DOPath(shopWorker1LeaveGoPos, 2f,PathType.CatmullRom).SetLookAt(0).
            OnComplete(() => {
                limitShopWorker1.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                limitShopWorker1Use.GetComponent<LimitShopWorkerUse>().OnFinish();
                limitShopWorker1Use.SetActive(false);
                limitShopWorker1.gameObject.SetActive(false);
                // The train moves another 30 units left over 5 s, then snaps back to StartPos with
                // the flags (true, false) and starts the countdown to the next arrival.
                transform.DOLocalMoveX(transform.localPosition.x - 30, 5).SetEase(Ease.Linear).OnComplete(() => {
                    PlayTrainAnim(false);
                    transform.position = StartPos;
                    signCom.OnTrainMoveOut();
                    trainModel.SetState(true, false);
                    if (waitForTrain != null)
                    {
                        StopCoroutine(waitForTrain);
                    }
                    waitForTrain = StartCoroutine(WaitForTrain());
                });

            });

        limitShopWorker2.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
        limitShopWorker2.transform.DOPath(shopWorker2LeaveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
            OnComplete(() => {
                limitShopWorker2.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                limitShopWorker2Use.GetComponent<LimitShopWorkerUse>().OnFinish();
                limitShopWorker2Use.SetActive(false);
                limitShopWorker2.gameObject.SetActive(false);          
            });

        if (limitUnlockRole.activeSelf)
        {
            // The role's scene object is switched off and told it is leaving before the character
            // walks out.
            limitUnlockRoleUse.SetActive(false);
            limitUnlockRoleUse.GetComponent<UnlockRoleOnSceneCom>().OnLeave();
            limitUnlockRole.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
            limitUnlockRole.transform.DOPath(unlockRoleLeaveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
                OnComplete(() =>
                {
                    limitUnlockRole.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0);
                    limitUnlockRole.gameObject.SetActive(false);
                });
        }

        if(curLevel > 5 && isStatueWorkerMoveIn)
        {
            isStatueWorkerMoveIn = false;
            limitStatueWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1);
            limitStatueWorker.transform.DOPath(limitStatueWorkerLeaveGoPos, 2f, PathType.CatmullRom).SetLookAt(0).
                OnComplete(() =>
                {     
                    limitStatueWorker.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0f);
                    limitStatueWorkerUse.GetComponent<LimitStatueWorkerUse>().OnFinish();
                    limitStatueWorkerUse.SetActive(false);
                    limitStatueWorker.gameObject.SetActive(false);
                });
        }
    }

    /// <summary>
    /// Counts down whole seconds, starting from 300 minus 60 per offline minute, then raises
    /// move-in or move-out depending on which model state is set.
    /// </summary>
    IEnumerator WaitForTrain()
    {
        var timer = 300f - offlineMins * 60f;    
        
        while (timer > 0)
        {
            yield return new WaitForSeconds(1);
            // The pre-decrement shows the remaining time after each second: 299 after the first
            // second and 0 on the last.
            signCom.SetTimer(--timer);
        }
        if (trainModel.GetStartState())
        {
            EvtDispatcher.Trigger(Events.OnTrainMoveIn);
        }
        else if (trainModel.GetMiddleState())
        {
            EvtDispatcher.Trigger(Events.OnTrainMoveOut);
        }
    }

    /// <summary>
    /// Waits a fixed 300 s, ignoring offline time, then drives the train through OnTrainAutoMove.
    /// </summary>
    IEnumerator AutoTrain()
    {
        var timer = 300f;
        while (timer > 0)
        {
            yield return new WaitForSeconds(1);
            signCom.SetTimer(--timer);
        }
        OnTrainAutoMove();
    }

    /// <summary>
    /// Moves the train 120 units left over 10 s and snaps it back to StartPos, without touching the
    /// model flags or the countdown.
    /// </summary>
    public void OnTrainAutoMove()
    {
        PlayTrainAnim(true);
        transform.DOLocalMoveX(transform.localPosition.x - 120, 10f).SetEase(Ease.Linear).OnComplete(() => {
            PlayTrainAnim(false);
            transform.position = StartPos;
            signCom.OnTrainMoveOut();
        });
    }

    /// <summary>
    /// Both triggers are skipped when no Animator was found among the children.
    /// </summary>
    public void PlayTrainAnim(bool isPlay = true)
    {
        if (isPlay)
        {
            if (anim) anim.SetTrigger("Play");
        }
        else
        {
            if (anim) anim.SetTrigger("Stop");
        }
    }

    /// <summary>
    /// Removes the same three handlers that AddEvents registered, so the dispatcher stops calling
    /// into this destroyed component.
    /// </summary>
    public void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnTrainMoveIn, OnTrainMoveIn);
        EvtDispatcher.RemoveListener(Events.OnTrainMoveOut, OnTrainMoveOut);
        EvtDispatcher.RemoveListener(Events.UnlockStatueIndex, UnlockStatueIndex);
    }
}
