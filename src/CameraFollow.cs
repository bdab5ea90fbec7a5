/*
 * Drags the camera each LateUpdate toward the follow target plus an offset, easing in with
 * SmoothDamp. MoveCameraPos can take over for a while: it tweens to a fixed world point, holds
 * there, then tweens back. The canFollow flag is shared by both paths, so the tween and SmoothDamp
 * never move the camera at the same time. OnStartRobber swaps in the focus offset for one second,
 * then puts back the offset saved in Awake. Get returns the instance stored in Awake.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    private static CameraFollow _instance;


    public GameObject follow_target;
    [HideInInspector]
    public GameObject player;

    //相机最终位置 = 跟随目标位置 + 偏移值
    public Vector3 follow_offset;
    /// <summary>
    /// SmoothDamp's smooth time is 1 / move_speed, so the default 2 gives about 0.5 seconds to
    /// close most of the gap.
    /// </summary>
    public float move_speed = 2f;
    /// <summary>
    /// Copy of follow_offset taken in Awake, which MoveToPlayer restores after a temporary offset
    /// swap.
    /// </summary>
    private Vector3 origin_offset;

    public Vector3 jujiao_offset = new Vector3(0f, 5f, -5f);

    //跳转位置
    //迷你包集合点
    private Vector3 packageVector = new Vector3(10.43739f, -0.3700002f, -16.93557f);
    //打包生产机
    private Vector3 packageLevelUpVector = new Vector3(5.176f, -0.3700002f, -16.3f);
    //牛奶机升级中心点
    private Vector3 milkMachiemLevelUpVector = new Vector3(18.226f, -0.3700002f, -10.4f);
    //草升级点
    private Vector3 feedFieldOneVector = new Vector3(-7.6f, -0.37f, -16.285f);
    //芝士
    private Vector3 cheeseVector = new Vector3(28.7136f, -0.4535508f, -5.377929f);
    //芝士升级
    private Vector3 cheeseLevelUpVector = new Vector3(26.89f, -0.4535508f, -6.2f);
    //雕像
    private Vector3 statueVector = new Vector3(-12.22f, -0.4f, -0.81f);
    //源数据
    private Vector3 originVector = Vector3.zero;

    private bool canFollow = true;

    public void SetCanFollow(bool index) {
        canFollow = index;
    }

    /// <summary>
    /// 移到目的地，停留1.5S回到原位置，
    /// 2 : 迷你包机器前
    /// 3 : 迷你机升级点
    /// 4 : 牛奶机升级点
    /// 5 : 就地喂食
    /// 9 : 芝士
    /// 15 : 芝士升级
    /// 10001 : 雕像
    /// </summary>
    public void MoveCameraPos(int index, System.Action Act) {
        canFollow = false;
        // The camera's position at call time is where the return tween ends.
        originVector = transform.position;

        Vector3 val = originVector;

        switch (index) {
            case 2:
                val = packageVector;
                break;
            case 3:
                val = packageLevelUpVector;
                break;
            case 4:
                val = milkMachiemLevelUpVector;
                break;
            case 5:
                val = feedFieldOneVector;
                break;
            case 9:
                val = cheeseVector;
                break;
            case 15:
                val = cheeseLevelUpVector;
                break;
            case 10001:
                val = statueVector;
                break;
            // An unknown index leaves val at the current position, so the camera sits still for
            // about 3.5 seconds before the callback runs.
            default:
                Debug.LogError($"Index Not Found , Index : {index}");
                break;
        }

        // The timing is 1 s out, a 1.5 s hold, then 1 s back. Following resumes and Act runs only
        // when the return tween completes.
        transform.DOMove(val, 1f).SetEase(Ease.Linear).OnComplete(() => {
            transform.DOMove(originVector, 1f).SetEase(Ease.Linear).SetDelay(1.5f).OnComplete(() => {
                canFollow = true;
                Act?.Invoke();
            });
        });
    }

    private void Awake()
    {
        _instance = this;

        if (!follow_target)
        {
            if(FindObjectOfType<PlayerCtrl>() != null)
            {
                //默认初始跟随玩家
                follow_target = player = FindObjectOfType<PlayerCtrl>().gameObject;
            }
            if(follow_target == null)
            {
                follow_target = player = FindObjectOfType<BasePlayerCtrl>().gameObject;
            }
        }
        origin_offset = follow_offset;
    }

    void Start()
    {
    }

    private void OnDestroy()
    {
    }
    /// <summary>
    /// Velocity state that SmoothDamp keeps between frames. It is not reset after a tween ends.
    /// </summary>
    private Vector3 current_vel;

    void LateUpdate()
    {
        if (follow_target && canFollow)
        {
            //目标点
            Vector3 vector_Target = follow_target.transform.position + follow_offset;

            //当前位置移动到目标点
            transform.position = Vector3.SmoothDamp(transform.position, vector_Target, ref current_vel, 1f / move_speed);
        }
    }

    void OnStartRobber(object args)
    {
        follow_offset = jujiao_offset;
        StartCoroutine(MoveToPlayer());
    }

    IEnumerator MoveToPlayer()
    {
        yield return new WaitForSeconds(1f);
        follow_offset = origin_offset;
    }

    /// <summary>
    /// Returns null until some instance's Awake has run.
    /// </summary>
    public static CameraFollow Get()
    {
        return _instance;
    }
}
