/*
 * Moves the oil truck in an endless cycle driven by DOTween and events. Three seconds after Start,
 * the truck is put back at its scene pose and follows the arrival path for 30 s, then raises
 * OnGasTankGetOil. When OnGasTankGetOilEnd arrives, it waits 0.5 s and follows the departure path
 * for 30 s; on completion it waits 3 s and starts again. The cycle only moves on if some other
 * component raises OnGasTankGetOilEnd after the arrival.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathCreation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class OilTransCarCom : MonoBehaviour
{
    private Vector3 originPos;
    private Quaternion originRot;
    void Awake()
    {
        originPos = transform.position;
        originRot = transform.rotation;
        // Position and rotation are captured here, before any tween moves the truck, so each
        // arrival run starts from the placed pose.
        EvtDispatcher.AddListener(Events.OnGasTankGetOilEnd, OnGasTankGetOilEnd);
    }

    void Start()
    {
        StartCoroutine(ToStartPath());
    }
    
    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnGasTankGetOilEnd, OnGasTankGetOilEnd);
    }

    private void OnGasTankGetOilEnd(object[] args)
    {
        StartCoroutine(ToLeavePath());
    }
    
    IEnumerator ToStartPath()
    {
        yield return new WaitForSeconds(3);
        StartPath();
    }

    private float startTimeScale = 1;
    private float startPathDuration = 30;
    private Vector3[] startWayPoints = new[]
    {
        new Vector3(17.0472f, -0.1102824f, -24.19582f),
        new Vector3(9.158129f, -0.1102824f, -24.03201f),
        new Vector3(-2.39f, -0.1102824f, -24.09225f),
        new Vector3(-14.7f, -0.1102824f, -24.09225f),
        new Vector3(-15.72405f, -0.1102824f, -21.46426f),
        new Vector3(-6.7f, -0.1102824f, -21.4f),
        new Vector3(1.267079f, -0.1102824f, -21.7f),
        new Vector3(1.267898f, -0.1102824f, -19.5f)
    };
    public DG.Tweening.Core.TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions> startDotweenPath;
    public void StartPath()
    {
        transform.position = originPos;
        transform.rotation = originRot;
        // The path begins at the truck's current pose, here the reset origin, and runs through the
        // waypoints with a linear ease. The truck is turned to face along the path.
        startDotweenPath = transform.DOPath(startWayPoints, startPathDuration,PathType.CatmullRom, PathMode.Full3D).SetLookAt(0).SetLoops(1).SetDelay(0).SetEase(Ease.Linear).OnComplete(
             () =>
             {
                EvtDispatcher.Trigger(Events.OnGasTankGetOil);
             }
         );
        startDotweenPath.timeScale = 1;
        startTimeScale = startDotweenPath.timeScale;
    }
    
    IEnumerator ToLeavePath()
    {
        yield return new WaitForSeconds(0.5f);
        LeavePath();
    }
    
    private float leaveTimeScale = 1;
    private float leavePathDuration = 30;
    private Vector3[] leaveWayPoints = new[]
    {
        new Vector3(-3.07f, -0.1102824f, -17.2f),
        new Vector3(-16.49f, -0.1102824f, -18f),
        new Vector3(-18f, -0.1102824f, -25.9f),
        new Vector3(-11.04f, -0.1102824f, -26.2f),
        new Vector3(-1.11f, -0.1102824f, -26.2f),
        new Vector3(6.3f, -0.1102824f, -26.2f),
        new Vector3(14.8f, -0.1102824f, -26.2f),
        new Vector3(15.51f, -0.1123613f, -31.52f)
    };
    public DG.Tweening.Core.TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions> leaveDotweenPath;
    public void LeavePath()
    {
        // There is no reset here: the departure starts wherever the arrival ended, and the next
        // StartPath snaps the truck back to the origin.
        leaveDotweenPath = transform.DOPath(leaveWayPoints, leavePathDuration,PathType.CatmullRom, PathMode.Full3D).SetLookAt(0).SetLoops(1).SetDelay(0).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                StartCoroutine(ToStartPath());
            }
        );
        leaveDotweenPath.timeScale = 1;
        leaveTimeScale = leaveDotweenPath.timeScale;
    }
}
