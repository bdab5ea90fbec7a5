/*
 * Runs game startup in two stages. Init starts the manager, and when the manager reports back it
 * fires the remote-config event, which S0 turns into a call to OnRemoteConfigSuccess. That second
 * stage sets up static data, vibration, the offline timer, frame rate, shadows and audio. After
 * 0.1 s it switches to the default scene and initialises the S1 found there, so that scene must
 * contain one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

//xd：入口函数 修改目标帧数为120

public class ClassThatShowPopup
{
    public void Init()
    {
        Mgr.inst.Init(() =>
        {
            EvtDispatcher.Trigger(Events.OnRemoteConfigSuccess);
        });
    }

    //1-直接执行
    public void OnRemoteConfigSuccess()
    {
        ResizeScreen();
        DicStatic.Init();
        DataStatic.Init();
        VibrationUtils.Init();
        OfflineTimeCounter.Init();
        Application.targetFrameRate = 120;
        ResetShadow();
        Mgr.audioMgr.InitSoundNMusic();
        //初次登陆的假数据
        if (GPGAnalyticsHandler.FirstAppLaunch())
        {
            FakeData();
        }
        SupportBehavior.inst.AddCbAfter(0.1f, () => //xd：延迟0.1秒后
        {
            //xd：场景 ：gi是欢迎界面
            SceneStatic.ChangeToDefaultScene(() =>
            {
                UnityEngine.Object.FindObjectOfType<S1>().Init();//创造初始物体
            });

        });
    }

    private void ResizeScreen()
    {
        float curWidth = UnityEngine.Screen.width;
        float curHeight = UnityEngine.Screen.height;
        // Keeps a 720-pixel width at the screen's aspect ratio; for example, 1080x2340 gives
        // 720/1080*2340 = 1560.
        float hh = 720 / curWidth * curHeight;
        UnityEngine.Screen.SetResolution(720, (int)hh, true);
    }

    private void ResetShadow()
    {
        if (!Mgr.saveMgr.Load<SettingInfo>().shadow)
        {
            UnityEngine.QualitySettings.shadows = UnityEngine.ShadowQuality.Disable;
        }
    }

    public void FakeData()
    {

    }
}
