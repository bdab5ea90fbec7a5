/*
 * Minimal UI object that only looks up its AssignWorkersCom when initialised and closes through
 * the base class.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using MoreMountains.NiceVibrations;
using PathCreation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class AssignWorkers : PririTo.UIObject
{
    public AssignWorkersCom m_panel;

   

    public override void Init()
    {
        base.Init();
        this.m_panel = this.m_go.GetComponent<AssignWorkersCom>();
    }

    public override void Close()
    {
        base.Close();
    }
}
