/*
 * Walks a cow along the child points of EnterTrans with a DOTween path, then fires moveEndAction
 * and switches to idle. Afterwards Update runs a timer loop. Once canCheckAnim is set, the loop
 * picks a hungry or feeding animation based on the assigned FeederUse. It then waits the chosen
 * clip's length before picking again.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CowCom : MonoBehaviour
{
    private Animator anim;
    public enum CowAnimType { Walk, Idle, Look, Eating, Hungry, Feed }

    /// <summary>
    /// Clip name to length in seconds, filled from the controller's clips; lookups use CowAnimType
    /// names, so clip names must match them.
    /// </summary>
    public Dictionary<string, float> animDics = new Dictionary<string, float>();
    public bool canPlayAnim, canCheckAnim;
    private float animTimer;
    /// <summary>
    /// Starts at zero, so the first check after canCheckAnim is set fires on the next frame.
    /// </summary>
    private float curLimitTimer;

    [HideInInspector]
    public Transform EnterTrans;
    private Vector3[] enterPoints;
    [HideInInspector]
    public float moveTime = 10;
    private FeederUse feederUse;

    public Action moveEndAction;

    void Start()
    {
        anim = GetComponent<Animator>();
        SetAllAnimLength();
        enterPoints = new Vector3[EnterTrans.childCount];
        for (int i = 0; i < EnterTrans.childCount; i++)
        {
            // Each waypoint keeps the child's x and z but the cow's own height, so the path stays
            // flat.
            enterPoints[i] = new Vector3(EnterTrans.GetChild(i).position.x, transform.position.y, EnterTrans.GetChild(i).position.z);
        }
        //移动
        anim.SetTrigger(CowAnimType.Walk.ToString());
        //走进迎客区
        transform.DOPath(enterPoints, moveTime, PathType.CatmullRom).SetLookAt(0.0f).OnComplete(() =>
        {
            // Runs before Idle is triggered; bind it through SetMoveEndAction before the path
            // ends.
            moveEndAction?.Invoke();
            anim.SetTrigger(CowAnimType.Idle.ToString());
        });
    }

    void Update()
    {
        KeepCheckIdle();
    }

    private void KeepCheckIdle()
    {
        if (canCheckAnim && !canPlayAnim)
        {
            animTimer += Time.deltaTime;
            if (animTimer > curLimitTimer)
            {
                canPlayAnim = true;
            }
        }
        if (canPlayAnim)
        {
            animTimer = 0;
            canCheckAnim = true;
            canPlayAnim = false;
            // feederUse must have been set through AddFeeder before this runs. The hungry branch
            // leaves curLimitTimer as it was.
            if (feederUse.IsNoneFeed())
            {
                //无食物
                anim.SetTrigger(CowAnimType.Hungry.ToString());
            }
            else
            {
                //随机观看，吸收动作
                anim.SetTrigger(CowAnimType.Feed.ToString());
                // The int overload returns 1, 2 or 3, giving Idle, Look or Eating; for example 2
                // selects Look.
                var curAnim = ((CowAnimType)Mathf.FloorToInt(UnityEngine.Random.Range(1, 4))).ToString();
                anim.SetTrigger(curAnim);
                // An unknown clip name yields 0, so the next pick comes after 0.5 seconds.
                curLimitTimer = GetClipLength(curAnim) + 0.5f;
            }
        }
    }

    public void AddFeeder(FeederUse use)
    {
        feederUse = use;
    }

    public void SetAllAnimLength()
    {
        var clips = anim.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            // When clips share a name, the first one's length is kept.
            if (!animDics.ContainsKey(clips[i].name))
                animDics.Add(clips[i].name, clips[i].length);
        }
    }

    public float GetClipLength(string clipName)
    {
        if (animDics.ContainsKey(clipName))
        {
            return animDics[clipName];
        }
        return 0.0f;
    }

    //绑定牛移到吧台后事件
    public void SetMoveEndAction(Action act)
    {
        moveEndAction = act;
    }
}
