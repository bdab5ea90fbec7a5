/*
 * Holds startup hooks, all with empty bodies, which ClassThatShowPopup reaches through Init after
 * the scene loads, plus a static counter that hands out bubble ids.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.Serialization;

//xd:初始数据
public class S1 : MonoBehaviour
{
    #region 持久化码

    public void Init()
    {
    }
    #endregion

    #region 气泡--有--暂时没用
    static int G_ID = 0;
    public static int GetNewBubbleID()
    {
        // Post-increment returns the current value first: 0, then 1, and so on.
        return G_ID++;
    }
    #endregion

    void OnDestroy()
    {
    }

    #region  环境--别的地方调用--主要用于显示关卡
    //创建进度数据
    public void InitEnv()
    {
    }
    #endregion

    #region Buff效果
    public void InitBuff()
    {
    }
    #endregion

    public void InitEvents()
    {

    }

}
