/*
 * Wraps an Animator for callers: Awake finds one on this object or its children and caches each
 * clip length by name, and the other methods pass triggers, floats and playback speed on to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAnimCom : MonoBehaviour
{
    public Animator anim;
    public Dictionary<string, float> animDics = new Dictionary<string, float>();

    void Awake()
    {
        if (anim == null)
            anim = GetComponent<Animator>();
        if (anim == null)
            anim = GetComponentInChildren<Animator>();
        SetAllAnimLength();
    }
    public void SetAllAnimLength()
    {
        AnimationClip[] animatorClip = anim.runtimeAnimatorController.animationClips;
        for (int i = 0; i < animatorClip.Length; i++)
        {
            // Duplicate clip names keep the first length found, so Add never throws.
            if (!animDics.ContainsKey(animatorClip[i].name))
            {
                animDics.Add(animatorClip[i].name, animatorClip[i].length);
            }
        }

    }

    // 获取动画的时间
    public float GetClipLength(string clipName)
    {
        if (animDics.ContainsKey(clipName))
        {
            return animDics[clipName];
        }
        // Unknown names give 0 rather than throwing.
        return 0;
    }

    public void SetFloat(string p, float v)
    {
        anim.SetFloat(p, v);
    }

    public void SetTrigger(string name)
    {
        if (anim)
        {
            // Clearing any still-pending trigger before setting it keeps repeated calls from
            // leaving a stale trigger behind.
            anim.ResetTrigger(name);
            anim.SetTrigger(name);
        }
    }

    public bool IsPlaying(eAnimType a)
    {
        // Checks only the state name under Base Layer, since GetAnimLayerByAnimName always returns
        // layer 0.
        return anim.GetCurrentAnimatorStateInfo(GetAnimLayerByAnimName(a)).IsName("Base Layer." + a);
    }

    int GetAnimLayerByAnimName(eAnimType a){
        return 0;
    }

    public void SetSpeed(float speedRate)
    {
        anim.speed = speedRate;
    }
    public void InitSpeed()
    {
        anim.speed = 1;
    }
    public float GetSpeed()
    {
        return anim.speed;
    }
}
