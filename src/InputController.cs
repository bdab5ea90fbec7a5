/*
 * Turns EasyTouch gestures into camera control for a camera or, when it has one, its parent rig.
 * Awake records the start position that all drag bounds are measured from and registers for the
 * construction-finished event, and OnEnable subscribes the gesture handlers. A one-finger touch
 * raycasts from the pointer and fires a bonus event chosen by the hit object's name. A swipe drags
 * the rig relative to where the swipe began, pinches change the field of view, and twists yaw the
 * rig around world up. After the construction event, Update keeps yawing the rig until a swipe or
 * twist stops it, and canSwipe is set by swipe start and cleared by pinch or twist end.
 */
using HedgehogTeam.EasyTouch;
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour
{
    public Camera cam;
    [HideInInspector]
    public bool canInput = true;

    [Header("左边界")]
    public float leftPos=-15f;
    [Header("右边界")]
    public float rightPos = 13.5f;
    [Header("下边界")]
    public float downPos = -15;
    [Header("上边界")]
    public float upPos = 15f;

    [SerializeField, Header("配置相机移动距离倍数")]
    private float swipeDistanceIndex = 2f;

    [SerializeField, Header("配置相机移动速度")]
    private float swipeSpeed = 30f;

    [SerializeField, Header("配置相机旋转速度")]
    private float rotateSpeed = 0.005f;

    [SerializeField, Header("配置相机缩放速度")]
    private float pinchSpeed = 2f;

    [SerializeField, Header("配置相机最小范围")]
    private float pinchMinFieldOfView = 35;

    [SerializeField, Header("配置相机最大范围")]
    private float pinchMaxFieldOfView = 80f;

    [Header("配置可以点击的layer")]
    public List<string> layerList;

    /// <summary>
    /// Swipe updates arriving within this many game seconds of the last one-finger touch start are
    /// ignored by OnSwipe.
    /// </summary>
    private float TOUCH_TO_SWIPE_INTERVAL_TIME = 0.05f;

    private Vector3 moveDirection;

    private float xTotalPos;
    private float zTotalPos;

    /// <summary>
    /// Multiplier on pinch zoom steps; only OnTwistEnd writes it, and always back to 1.
    /// </summary>
    private float onTwistPinchIndex = 1f;

    [HideInInspector]
    public static float canRotateCameraLeftAngle = 50f;

    [HideInInspector]
    public static float canRotateCameraRightAngle = 50f;

    private float totalCameraRot = 0f;

    private float pinchStartRotateView = 80f;

    [Header("相机在场景结束后自动旋转的速度")]
    public float rotateAutoSpeed = 0.5f;

    public enum RotateDirection 
    { 
        Left=-1,
        Right=1
    }
    [Header("相机在场景结束后自动旋转的方向")]
    public RotateDirection rotateDirection = RotateDirection.Left;

    /// <summary>
    /// Rig position at Awake; every drag bound is an offset from it, e.g. leftPos -15 with
    /// oriCamPos.x 5 allows x down to -10.
    /// </summary>
    private Vector3 oriCamPos = Vector3.zero;
    private Vector3 oriCamRot = Vector3.zero;

    private bool isNeedChangeFieldOfView = false;

    private bool canJudgeAutoRotateCamera = false;
    private bool canAutoRotateCamera = false;

    private float springCamDisIndex=0.1f;

    [Header("在边界时相机降速比例")]
    public float cameraLimit = 1f;

    [Header("相机边界回弹速度")]
    public float springSpeed = 10f;

    private Vector3 needToSpringDis = Vector3.zero;
    private Vector3 springCamTargetPos = Vector3.zero;

    private float SpringReduce = 6f;

    private float touchStartTime = 0f;

    private bool isSwiping = false;

    private bool isTwisting = false;

    private bool needToSpringCam = false;

    /// <summary>
    /// Screen position where the current swipe began; with swipeStartCamPos it lets each swipe
    /// update compute the target from the total finger offset instead of adding per-event deltas.
    /// </summary>
    private Vector2 swipeStartPos = Vector2.zero;

    private Vector3 swipeStartCamPos = Vector3.zero; 

    /// <summary>
    /// Set by OnSwipeStart and cleared by pinch or twist end, so leftover swipe events after a
    /// two-finger gesture move nothing until the next swipe start.
    /// </summary>
    private bool canSwipe = false;

    [Header("相机切换速度")]
    public float cameraChangeSpeed = 1f;

    private Vector3 targetTransTemp = Vector3.zero;

   

    private enum SpringBackState
    { 
        None,Left,Right,Up,Down
    }

    private SpringBackState currentSpringBackState=SpringBackState.None;

    #region 相机初始化

    private void Awake()
    {
        // Falls back to Camera.main when none is assigned; cam must be non-null from here on, as
        // every handler dereferences it.
        if (cam == null)
        {
            cam = Camera.main;
        }

        canInput = true;

        // When the camera has a parent, the parent is the rig that drags and rotates, so its
        // position is the origin; otherwise the camera's own position is used.
        if (cam.transform.parent)
        {
            oriCamPos = cam.transform.parent.position;

            needToSpringDis = cam.transform.parent.position;
            springCamTargetPos = cam.transform.parent.position;
        }
        else
        {
            oriCamPos = cam.transform.position;

            needToSpringDis = cam.transform.position;
            springCamTargetPos = cam.transform.position;
        }
        oriCamRot = cam.transform.localEulerAngles;

        // Registered in Awake and removed only in OnDestroy, so the auto-rotate trigger stays live
        // while the component is disabled.
        AddListener();
    }

    #endregion
    private void AddListener()
    { 
        EvtDispatcher.AddListener(Events.OnConstructionAllFlowFinish, StartAutoRotateCamera);
    }
    private void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnConstructionAllFlowFinish, StartAutoRotateCamera);
    }

    #region 挂载和卸载方法

    private void OnEnable()
    {
        // EasyTouch events are static, so handlers are added on enable and removed on disable to
        // stop gestures reaching an inactive controller.
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnTouchUp;
        EasyTouch.On_SwipeStart += OnSwipeStart;
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
        EasyTouch.On_PinchIn += OnPinchIn;
        EasyTouch.On_PinchOut += OnPinchOut;
        EasyTouch.On_PinchEnd += OnPinchEnd;
        EasyTouch.On_Twist += OnTwist;
        EasyTouch.On_TwistEnd += OnTwistEnd;
        
    }

    private void OnDisable()
    {
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeStart -= OnSwipeStart;
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
        EasyTouch.On_PinchIn -= OnPinchIn;
        EasyTouch.On_PinchOut -= OnPinchOut;
        EasyTouch.On_PinchEnd -= OnPinchEnd;
        EasyTouch.On_Twist -= OnTwist;
        EasyTouch.On_TwistEnd -= OnTwistEnd;
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
    }

    /// <summary>
    /// Drops the gesture handlers again along with the dispatcher listener added in Awake.
    /// </summary>
    private void OnDestroy()
    {
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeStart -= OnSwipeStart;
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
        EasyTouch.On_PinchIn -= OnPinchIn;
        EasyTouch.On_PinchOut -= OnPinchOut;
        EasyTouch.On_PinchEnd -= OnPinchEnd;
        EasyTouch.On_TwistEnd -= OnTwistEnd;
        EasyTouch.On_TouchUp -= OnTouchUp;
        RemoveListener();
    }
    #endregion
    private void OnPinchEnd(Gesture gesture)
    {
        canSwipe = false;

    }

    private void OnTouchStart(Gesture gesture)
    {
        // Multi-finger touches and touches while canInput is false are ignored. Otherwise the
        // start time that OnSwipe compares against is stamped, and a ray up to 1000 units is cast
        // through the pointer; each bonus name is checked separately, and a hit on any other
        // collider triggers nothing.
        if(gesture.touchCount!=1)
        { 
            return;
        }
        if (canInput == true)
        {
            needToSpringCam = false;
            touchStartTime = TimeScaleStatic.inst.GetGameTime();

            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit, 1000))
            {
                if (hit.collider.gameObject.name == "VipYacht")
                {
                    EvtDispatcher.Trigger(Events.OnClickVipBonus);



                }
                if (hit.collider.gameObject.name == "SpeedBonusBox")
                {
                    EvtDispatcher.Trigger(Events.OnClickBoostBonus);


                }
                if (hit.collider.gameObject.name == "CrabBonusBox")
                {
                    EvtDispatcher.Trigger(Events.OnClickCrabBonus);


                }
                if (hit.collider.gameObject.name == "SubmarineBonusBox")
                {
                    EvtDispatcher.Trigger(Events.OnClickSubmarineBonus);

                }
            }
        }
    }

    private void JudgeToVibrateAndSpeedUp()
    { 
        if(isSwiping)
        { 
            return;
        }
    }

    #region 辨别手势方法

    private void OnSwipeStart(Gesture gesture)
    {
        // Captures the finger and rig positions once per swipe; SwipeCamera measures every later
        // update against these two values.
        isSwiping = true;
        swipeStartPos = gesture.position;
        if (cam.transform.parent)
        {
            swipeStartCamPos = cam.transform.parent.position;
        }
        else
        {
            swipeStartCamPos = cam.transform.position;
        }



        canSwipe = true;
    }
    private void OnSwipe(Gesture gesture)
    {
        // Only one-finger swipes move the camera, and only once canSwipe is set and 0.05 game
        // seconds have passed since the touch began.
        if (gesture.touchCount == 1 && canSwipe)
        {
            if (TimeScaleStatic.inst.GetGameTime() - touchStartTime < TOUCH_TO_SWIPE_INTERVAL_TIME)
            {
                return;
            }
            // gesture.position is the current screen position, not a per-event delta; SwipeCamera
            // subtracts swipeStartPos itself.
            Vector2 deltaPos = gesture.position;
            SwipeCamera(deltaPos);

            EvtDispatcher.Trigger(Events.OnSwipe, Input.mousePosition);
        }
    }


    private void OnSwipeEnd(Gesture gesture)
    {
        isSwiping = false;
    }



    /// <summary>
    /// 控制相机拖拽
    /// </summary>
    /// <param name="deltaPos">拖拽位移</param>
    private void SwipeCamera(Vector2 deltaPos)
    {
        // Dragging stops auto-rotation; only StartAutoRotateCamera turns it back on.
        if (canAutoRotateCamera)
        {
            canAutoRotateCamera = false;
        }

        Vector3 targetPosition = Vector3.zero;
        Vector3 targetPosTemp = Vector3.zero;
      
        // Crossing world up with the camera's right gives a horizontal vector; for a right of
        // (1,0,0) it is (0,0,-1), so vertical finger motion slides the rig along the ground
        // whatever the camera pitch.
        moveDirection = Vector3.Cross(Vector3.up, cam.transform.right);
        // Each pixel of finger offset moves 0.01 * swipeDistanceIndex units: with the default 2, a
        // 100-pixel drag to the right places the target 2 units along -right.
        targetPosTemp = swipeStartCamPos + (-cam.transform.right) * (deltaPos.x - swipeStartPos.x) * 0.01f * swipeDistanceIndex + moveDirection * (deltaPos.y - swipeStartPos.y) * 0.01f * swipeDistanceIndex;
       
        
        #region 拖拽边界

        // Clamps the target on x and z to the bounds around oriCamPos; y is left as computed.
        if (targetPosTemp.x > rightPos + oriCamPos.x)

        {
            targetPosTemp.x = rightPos + oriCamPos.x;

        }
        if (targetPosTemp.x < leftPos + oriCamPos.x)

        {

            targetPosTemp.x = leftPos + oriCamPos.x;

        }

        if (targetPosTemp.z > upPos + oriCamPos.z)

        {
            targetPosTemp.z = upPos + oriCamPos.z;

        }
        if (targetPosTemp.z < downPos + oriCamPos.z)

        {

            targetPosTemp.z = downPos + oriCamPos.z;

        }

        #endregion

        targetPosition = targetPosTemp;

        if (cam.transform.parent)
        {
            // The rig closes only part of the gap per swipe event, scaled by MoveIndex, so wider
            // fields of view follow the finger faster.
            cam.transform.parent.position = Vector3.Lerp(cam.transform.parent.position, targetPosition, 1 * MoveIndex());
        }
        else
        {
            // With t of 1, a camera without a parent jumps straight to the clamped target.
            cam.transform.position = Vector3.Lerp(cam.transform.position, targetPosition, 1 * 1);
        }

    }
    private float MoveIndex()
    { 
        // Lerp factor proportional to field of view: 60 degrees gives 0.09, the 80-degree maximum
        // 0.12 and the 35-degree minimum 0.0525.
        return cam.fieldOfView * 0.0015f;
    }
    #endregion

    #region 双指方法

    private void OnPinchIn(Gesture gesture)
    {



        // Pinching in widens the field of view; with deltaPinch 10, pinchSpeed 2 and a 0.02 s
        // frame it grows by 0.4 degrees before the clamp to the min and max fields of view.
        var value = cam.fieldOfView + gesture.deltaPinch * pinchSpeed * onTwistPinchIndex * (float)TimeScaleStatic.inst.GetGameTimeDeltaTime();
        value = Mathf.Clamp(value, pinchMinFieldOfView , pinchMaxFieldOfView);
        cam.fieldOfView = value;


    }

    private void OnPinchOut(Gesture gesture)
    {


        // Mirror of OnPinchIn: pinching out narrows the field of view by the same formula and
        // clamp.
        var value = cam.fieldOfView - gesture.deltaPinch * pinchSpeed * onTwistPinchIndex * (float)TimeScaleStatic.inst.GetGameTimeDeltaTime();
        value = Mathf.Clamp(value, pinchMinFieldOfView, pinchMaxFieldOfView);
        cam.fieldOfView = value;


    }




    #endregion

    #region 旋转方法

    private void OnTwist(Gesture gesture)
    {
        if (canAutoRotateCamera)
        {
            canAutoRotateCamera = false;
        }
        isTwisting = true;
        // Yaw step in degrees, scaled by twist angle, rotateSpeed and game delta time, so it
        // depends on frame time as well as finger motion.
        var value = gesture.twistAngle * rotateSpeed * (float)TimeScaleStatic.inst.GetGameTimeDeltaTime();
        Vector3 centerPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 10));

        // A parent rig yaws about its own pivot; a lone camera rotates about its own position,
        // turning in place.
        if (cam.transform.parent)
        {
            cam.transform.parent.Rotate(Vector3.up, value);
        }
        else
        {
            cam.transform.RotateAround(cam.transform.position, Vector3.up, value);
        }




    }

    private void OnTwistEnd(Gesture gesture)
    {

        isTwisting = false;
        // Ending a twist clears canSwipe so leftover swipe events from the same touches do not pan
        // the camera.
        canSwipe = false;
        onTwistPinchIndex = 1f;
    }



    #endregion

    private void OnTouchUp(Gesture gesture)
    {
        isSwiping = false;
        // Arms the spring-back flag that SpringCam reads and resets SpringReduce to 6.
        needToSpringCam = true;
        SpringReduce = 6f;
    }

    private void Update()
    {
        // Only auto-rotation runs per frame; every other movement is driven by gesture events.
        AutoRotateCamera();
    }

    #region 相机回弹



    /// <summary>
    /// 回弹
    /// </summary>
    private void SpringCam()
    {
        if (needToSpringCam == false)
        {
            return;
        }

        // Starts from springCamTargetPos, recorded in Awake, and pulls each coordinate outside the
        // bounds toward its edge by a lerp of 20 times delta time; e.g. z 5 units past the upper
        // edge moves 2 units at dt 0.02.
        Vector3 targetPos = springCamTargetPos;


        if (targetPos.z > upPos + oriCamPos.z)

        {
            targetPos.z = Mathf.Lerp(targetPos.z, upPos + oriCamPos.z, (float)(TimeScaleStatic.inst.GetGameTimeDeltaTime()*20));
            // Spring-back disarms once a coordinate is within 2 units of its edge, though this
            // call still moves the rig.
            if(Mathf.Abs( upPos + oriCamPos.z - targetPos.z) <2)
            {
                needToSpringCam= false;
            }
        }
        if (targetPos.z < downPos + oriCamPos.z)

        {
            targetPos.z = Mathf.Lerp(targetPos.z, downPos + oriCamPos.z, (float)(TimeScaleStatic.inst.GetGameTimeDeltaTime() * 20));
            if (Mathf.Abs(downPos + oriCamPos.z - targetPos.z) < 2)
            {
                needToSpringCam = false;
            }
        }

        if (targetPos.x > rightPos + oriCamPos.x)

        {
            targetPos.x = Mathf.Lerp(targetPos.x, rightPos + oriCamPos.x, (float)(TimeScaleStatic.inst.GetGameTimeDeltaTime() * 20));
            if (Mathf.Abs(rightPos + oriCamPos.x - targetPos.x) < 2)
            {
                needToSpringCam = false;
            }
        }
        if (targetPos.x < leftPos + oriCamPos.x)

        {
            targetPos.x = Mathf.Lerp(targetPos.x, leftPos + oriCamPos.x, (float)(TimeScaleStatic.inst.GetGameTimeDeltaTime() * 20));
            if (Mathf.Abs(leftPos + oriCamPos.x - targetPos.x) < 2)
            {
                needToSpringCam = false;
            }
        }
        // Also disarms when the rig is within 0.1 of the target on the ground plane; this check
        // and the final lerp require the camera to have a parent.
        if (UnityExtension.DistanceXZ(cam.transform.parent.position, targetPos) < 0.1f)
        {
            needToSpringCam = false;
        }

        cam.transform.parent.position = Vector3.Lerp(cam.transform.parent.position, targetPos, (float)(TimeScaleStatic.inst.GetGameTimeDeltaTime() * 10));

    }

    private void AutoRotateCamera()
    {
        if (!canAutoRotateCamera)
        {
            return;
        }

        // Degrees per frame: direction (-1 or 1) times rotateAutoSpeed times delta time times 100,
        // so the default 0.5 turns 50 degrees per game second.
        var value = (int)rotateDirection * rotateAutoSpeed * (float)TimeScaleStatic.inst.GetGameTimeDeltaTime() * 100f;
        if (cam.transform.parent)
        {
            cam.transform.parent.Rotate(Vector3.up, value);
        }
        else
        {
            cam.transform.RotateAround(cam.transform.position, Vector3.up, value);
        }

    }

    private void StartAutoRotateCamera(object[] args)
    {
        // Handler for the construction-finished event, which ignores its args; rotation continues
        // until SwipeCamera or OnTwist clears the flag.
        canAutoRotateCamera = true;
    }

    #endregion
}
