/*
 * Runs an ad reward station where a car delivers boxes to the player. A 180-second cooldown, saved
 * to the world's ADRewardModel every frame, drives the CD image and switches between the gray and
 * blue buttons. Near the end of the cooldown the ad worker appears, and at 180 the reward preview
 * is shown. When the player enters the trigger while the station is ready, a rewarded ad plays,
 * and a watched ad resets the cooldown and starts carMove. carMove can also be started by the
 * OnAddResources event without an ad; it chains DOTween moves of the car, door and reward object,
 * then credits the box counts.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class advertisement : MonoBehaviour {
    private GameObject buttonBlue;
    private GameObject buttonBlueImg;
    private GameObject buttonGray;
    /// <summary>
    /// Seconds elapsed in the cooldown, where 180 or more means ready. The value is loaded from
    /// adRewardModel and saved back to it.
    /// </summary>
    public float timer;
    [Header("工人出场动画")] public GameObject car;
    public GameObject target;
    public GameObject target2;

    [Header("入户工人")] public int index;
    public GameObject RewardP;
    public int RewardIndex;
    public int RewardLayer;

    public AddReward AR;
    private ADReward adReward;
    private GameObject rewardPrefab;

    public GameObject NPpos1;
    public GameObject NPpos2;
    public GameObject zhalan_one8, zhalan_one9, zhalan_one10, zhalan_one11;

    [Header("车子的轮子")] public GameObject wheel1;
    public GameObject wheel2;
    [Header("门")] public GameObject door;

    public GameObject rewardPos;
    /// <summary>
    /// While true, Update spins both wheels. carMove sets it during the car's two drives.
    /// </summary>
    private bool canRotate = false;
    /// <summary>
    /// True while the button visuals are lowered, so OnTriggerExit raises them only after a
    /// matching lowering.
    /// </summary>
    private bool buttonCanUp;
    public Image CD;
    private GameObject ADWorker;
    /// <summary>
    /// Set once the ready state at 180 has been shown, so that branch runs a single time. It is
    /// cleared in the first cooldown frame after a reset, and that frame also calls
    /// ShowVideoCom.OnFinish.
    /// </summary>
    private bool logobool;
    public int lookTimes;
    public int baseBoxCount;
    public int packageBoxCount;
    public int currentLevel;
    private ADRewardModel adRewardModel;
    void Start() {
        EvtDispatcher.AddListener(Events.OnAddResources, OnAddResources);

        adRewardModel = DataStatic.player.GetCurrentWorld().adRewardModel;
        adReward = GameObject.Find("reward").GetComponent<ADReward>();
        adReward.GetLastSave();
        adReward.InitReward();
        rewardPrefab = GameObject.Find("rewardPrefab").gameObject;


        buttonBlue = transform.Find("Button_Blue/pCubeBlue").gameObject;
        buttonBlueImg = transform.Find("Button_Blue/pCubeBlueImg").gameObject;
        buttonGray = transform.Find("Button_Gray/pCubeGray").gameObject;
        // 广告员
        if (ADWorker) {
            Destroy(ADWorker);
        }

        ADWorker = transform.Find("adWom").gameObject;
        ADWorker.SetActive(false);
        // 工人出现
        if (adRewardModel.GetADWorkerArrive()) {
            // A worker whose arrival the saved flag records is shown again at once.
            ADWorker.SetActive(true);
            ADWorker.GetComponent<ADWorkerCom>().OnADLogo(null);
        }

        // 初始化数据
        currentLevel = DataStatic.player.GetLevel();
        lookTimes = adRewardModel.GetWatchTimes();
        baseBoxCount = adRewardModel.GetVideoBaseBoxCount();
        packageBoxCount = adRewardModel.GetVideoPackageBoxCount();
        timer = adRewardModel.GetWatchCD();
        CD.gameObject.SetActive(true);
        // Fill runs opposite to elapsed time: a saved timer of 45 gives (180 - 45) / 180 = 0.75,
        // and a timer of 0 gives a full 1.
        CD.fillAmount = (180 - timer) / 180;
    }

    /// <summary>
    /// Works in three time bands. Below 175.3 the cooldown runs; from 175.3 to 180 the ad worker
    /// arrives while the cooldown keeps running; at 180 the ready state is set once. After that,
    /// with logobool true and timer at 180 or more, none of the timer branches runs until the ad
    /// callback sets timer back to 0.
    /// </summary>
    void Update() {
        if (timer < 175.3f) {
            if (logobool) {
                logobool = false;
                GetComponent<ShowVideoCom>().OnFinish();
            }

            CD.gameObject.SetActive(true);
            buttonGray.SetActive(true);
            buttonBlue.SetActive(false);
            // Subtracting deltaTime / 180 each frame keeps the fill in step with timer, so it
            // reaches about 0 when timer reaches 180.
            CD.fillAmount -= Time.deltaTime / 180f;
            timer += Time.deltaTime;
            // Saving every frame lets a reload resume the cooldown where it stopped.
            adRewardModel.SetWatchCD(timer);
        }
        else if (timer >= 175.3f && timer < 180 && !logobool) {
            // ADWorker
            if (!ADWorker.GetComponent<ADWorkerCom>().canLogo) {
                lookTimes = adRewardModel.GetWatchTimes();
                baseBoxCount = adRewardModel.GetVideoBaseBoxCount();
                packageBoxCount = adRewardModel.GetVideoPackageBoxCount();

                ADWorker.SetActive(true);
                ADWorker.GetComponent<ADWorkerCom>().OnADLogo(null);

                adRewardModel.SetADWorkerArrive(true);
                GetComponent<ShowVideoCom>().wait = 4.7f;
                GetComponent<ShowVideoCom>().target_trans = GetComponentInChildren<ADWorkerCom>().LastObject().transform;
                GetComponent<ShowVideoCom>().egg = baseBoxCount;
                GetComponent<ShowVideoCom>().package = packageBoxCount;
                GetComponent<ShowVideoCom>().scale = 0.8f;
                GetComponent<ShowVideoCom>().Show();
            }

            CD.gameObject.SetActive(true);
            buttonGray.SetActive(true);
            buttonBlue.SetActive(false);
            CD.fillAmount -= Time.deltaTime / 180f;
            timer += Time.deltaTime;
            adRewardModel.SetWatchCD(timer);
        }
        else if (timer >= 180 && !logobool) {
            logobool = true;
            lookTimes = adRewardModel.GetWatchTimes();
            baseBoxCount = adRewardModel.GetVideoBaseBoxCount();
            packageBoxCount = adRewardModel.GetVideoPackageBoxCount();

            // A wait of 0 shows the preview at once, since the cooldown is already over.
            GetComponent<ShowVideoCom>().wait = 0;
            GetComponent<ShowVideoCom>().target_trans = GetComponentInChildren<ADWorkerCom>().LastObject().transform;
            GetComponent<ShowVideoCom>().egg = baseBoxCount;
            GetComponent<ShowVideoCom>().package = packageBoxCount;
            GetComponent<ShowVideoCom>().scale = 0.8f;
            GetComponent<ShowVideoCom>().Show();
            CD.gameObject.SetActive(false);
            buttonGray.SetActive(false);
            buttonBlue.SetActive(true);
            CD.fillAmount = 1;
        }
        if (canRotate) {
            // Spins each wheel 300 degrees per second about its local X axis.
            wheel1.transform.Rotate(new Vector3(1, 0, 0), 300 * Time.deltaTime);
            wheel2.transform.Rotate(new Vector3(1, 0, 0), 300 * Time.deltaTime);
        }
        else {
            wheel1.transform.Rotate(new Vector3(1, 0, 0), 0 * Time.deltaTime);
            wheel2.transform.Rotate(new Vector3(1, 0, 0), 0 * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other) {
        // Any collider tagged Player presses the button, lowering the CD image and all three
        // button visuals by 0.15 units, whether or not an ad can be played.
        if (other.gameObject.CompareTag("Player")) {
            buttonCanUp = true;
            CD.transform.position = new Vector3(CD.transform.position.x, CD.transform.position.y -0.15f, CD.transform.position.z);
            buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x, buttonBlue.transform.position.y -0.15f, buttonBlue.transform.position.z);
            buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x, buttonBlueImg.transform.position.y -0.15f, buttonBlueImg.transform.position.z);
            buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y -0.15f, buttonGray.transform.position.z);
            // An ad is offered only when the cooldown is over and the ad worker reports canLogo.
            if (timer >= 180 && ADWorker.GetComponent<ADWorkerCom>().canLogo) {
                // For example, lookTimes 2, baseBoxCount 3 and packageBoxCount 1 give
                // lookTimes2_getcarres3milk1package.
                string title = "lookTimes" + lookTimes.ToString() + "_getcarres" + baseBoxCount.ToString() + "milk" + packageBoxCount.ToString() + "package";
                // Only a watched ad resets the cooldown and sends the car; an unwatched one leaves
                // the ready state unchanged. lookTimes is incremented only locally here, and the
                // saved count rises through adReward.times when the delivery ends.
                Mgr.adMgr.ShowRewardAD("adcarres", title, isWatched => {
                    if (isWatched) {
                        timer = 0;
                        adRewardModel.SetWatchCD(timer);
                        lookTimes = adRewardModel.GetWatchTimes();
                        lookTimes++;
                        carMove();
                    }
                });
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.CompareTag("Player")) {
            if (buttonCanUp)
            {
                buttonCanUp = false;
                CD.transform.position = new Vector3(CD.transform.position.x, CD.transform.position.y + 0.15f, CD.transform.position.z);
                buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x, buttonBlue.transform.position.y + 0.15f, buttonBlue.transform.position.z);
                buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x, buttonBlueImg.transform.position.y + 0.15f, buttonBlueImg.transform.position.z);
                buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y + 0.15f, buttonGray.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Resource ids passed with OnAddResources, which carMove reads while IsNoAd is true.
    /// </summary>
    private List<int> NoAdList = new List<int>();
    private bool IsNoAd = false;
    /// <summary>
    /// Delivers resources without an ad. args[0] must be a List&lt;int&gt; or the cast throws, and
    /// IsNoAd stays set until the delivery finishes.
    /// </summary>
    public void OnAddResources(object[] args) {
        NoAdList = (List<int>)args[0];
        IsNoAd = true;
        carMove();
    }

    /// <summary>
    /// Runs as one chain of completion callbacks. The car drives to target in 4 s with its wheels
    /// spinning, the door opens in 0.5 s, the reward follows a CatmullRom path through NPpos1 and
    /// NPpos2 in 0.5 s, the door closes in 0.5 s, and the car drives to target2 in 4 s, about 9.5 s
    /// in all. The joystick is off and the camera follows the car from the start until CameraBack
    /// restores them.
    /// </summary>
    public void carMove() {
        // The reward copy is parented to the car, so it rides along until it leaves on its path.
        GameObject rewardUnuse = Instantiate(rewardPrefab, car.transform);
        if (!IsNoAd) {
            rewardUnuse.GetComponent<ADReward>().InitPrefab();
            rewardUnuse.GetComponent<ADReward>().InitPrefabReward();
        }
        else {
            rewardUnuse.GetComponent<ADReward>().InitNoAdResourcesPrefab(NoAdList);
            rewardUnuse.GetComponent<ADReward>().InitPrefabReward();
        }
        BasePlayerCtrl player = FindObjectOfType<BasePlayerCtrl>();
        player.joyStick.gameObject.SetActive(false);
        CameraFollow.Get().follow_target = car;
        canRotate = true;
        car.transform.DOMove(target.transform.position, 4).OnComplete(delegate () {
            canRotate = false;
            StartCoroutine(CameraBack(CameraFollow.Get(), player));
            door.transform.DOLocalRotate(new Vector3(-120, 0, 0), 0.5f).OnComplete(delegate () {
                rewardUnuse.transform.DOPath(new Vector3[] { NPpos1.transform.position, NPpos2.transform.position }, 0.5f, PathType.CatmullRom).OnComplete(delegate () {
                    canRotate = true;
                    // Boxes are credited only after the reward is destroyed, using the counts
                    // these fields last read from adRewardModel.
                    Destroy(rewardUnuse);
                    adRewardModel.AddBaseBoxCount(baseBoxCount);
                    adRewardModel.AddPackageBoxCount(packageBoxCount);
                    // Only an ad-driven delivery counts as a watch. A no-ad delivery just clears
                    // IsNoAd, so the next delivery takes the ad path.
                    if (!IsNoAd) {
                        adReward.times++;
                        adRewardModel.SetWatchTimes(adReward.times);
                    }
                    else {
                        IsNoAd = false;
                    }
                    adReward.Init();
                    AR.RefershResources();
                    door.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(delegate () {
                        car.transform.DOMove(target2.transform.position, 4).OnComplete(delegate () {
                            canRotate = false;
                            GameObject.Find("car01").GetComponent<ADCar>().Init();
                        });
                    });
                });
            });
        });
    }

    private void OnDestroy() {
        EvtDispatcher.RemoveListener(Events.OnAddResources, OnAddResources);
    }

    /// <summary>
    /// Returns the camera and joystick to the player one second after the car arrives, while the
    /// door and reward animations continue.
    /// </summary>
    IEnumerator CameraBack(CameraFollow camera,BasePlayerCtrl target) {
        yield return new WaitForSeconds(1);
        camera.follow_target = target.gameObject;
        target.joyStick.gameObject.SetActive(true);
    }

    /// <summary>
    /// After wait, blinks the object off and on in 0.4 s steps, ending hidden 1.6 s later. It then
    /// destroys the object and turns on zhalan_one8 and zhalan_one9 when they are assigned.
    /// </summary>
    IEnumerator Disappearing(float wait, GameObject zhalan_posui_before) {
        yield return new WaitForSeconds(wait);
        zhalan_posui_before.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(false);
        Destroy(zhalan_posui_before);
        if (zhalan_one8 != null) {
            zhalan_one8.SetActive(true);
        }

        if (zhalan_one9 != null) {
            zhalan_one9.SetActive(true);
        }
    }

    /// <summary>
    /// Uses the same blink and destroy as Disappearing, but turns on zhalan_one10 and zhalan_one11
    /// instead.
    /// </summary>
    IEnumerator Disappearing2(float wait, GameObject zhalan_posui_before) {
        yield return new WaitForSeconds(wait);
        zhalan_posui_before.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        zhalan_posui_before.SetActive(false);
        Destroy(zhalan_posui_before);
        if (zhalan_one10 != null) {
            zhalan_one10.SetActive(true);
        }

        if (zhalan_one11 != null) {
            zhalan_one11.SetActive(true);
        }
    }
}
