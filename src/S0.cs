/*
 * Boot object for the first scene. Awake subscribes to OnRemoteConfigSuccess and reads a JSON
 * settings file from StreamingAssets, turning fields that match expected values into AppStatic
 * flags. Whether or not the read succeeds, it then creates ClassThatShowPopup and calls Init. When
 * Init raises the remote-config event, the handler sets a flag, and the next Update runs the
 * second startup stage once.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

/// <summary>
/// LitJson fills these fields by name from the JSON. A missing key leaves its field null, so the
/// matching flag stays off.
/// </summary>
public class TestData
{
    public string kouzhongzhihu;
    public string tangtangtang;
    public string paylistener;
    public string datalistener;
    public string playbgm;
    public string fakedata;
}
//xd：首页？：ab判断  可以切换无文件的地方
//ab试验-3
public class S0 : MonoBehaviour
{
    ClassThatShowPopup classThat;
    //xd：加载设置
    void Awake()
    {
        //.....................ab测试入口
        string path = "/cpc.json";
        string jsonpath = Application.streamingAssetsPath + path;
        EvtDispatcher.AddListener(Events.OnRemoteConfigSuccess, OnRemoteConfigSuccess);
        StartCoroutine(LoadJson(jsonpath));
        InitGDPR();
    }
    void Start()
    {
    }

    //TEST
    public IEnumerator LoadJson(string path)
    {
        UnityWebRequest www = UnityWebRequest.Get(path);
        yield return www.SendWebRequest();
        if (www.isNetworkError == true || www.isHttpError == true)
        {
            UnityEngine.Debug.Log(www.error);
        }
        else
        {
            TestData obj = JsonMapper.ToObject<TestData>(www.downloadHandler.text);
            // Two flags need an exact fixed code and four need the string 1. Flags are only ever
            // switched on here, never off.
            if (obj.kouzhongzhihu == "s55751127")
            {
                AppStatic.isCheat = true;
            }
            if (obj.tangtangtang == "s55751127")
            {
                AppStatic.isATT = true;
            }
            if (obj.paylistener == "1")
            {
                AppStatic.paylistener = true;
            }
            if (obj.datalistener == "1")
            {
                AppStatic.datalistener = true;
            }
            if (obj.playbgm == "1")
            {
                AppStatic.playbgm = true;
            }
            if (obj.fakedata == "1")
            {
                AppStatic.fakedata = true;
            }
        }
        www.Dispose();
        // If JSON parsing throws, the coroutine stops before this point and startup does not
        // continue.
        classThat = new ClassThatShowPopup();
        classThat.Init();
    }

    bool canInitGame;
    private void Update()
    {
        if (canInitGame)
        {
            canInitGame = false;
            classThat.OnRemoteConfigSuccess();
        }
    }
    private void OnRemoteConfigSuccess(params object[] args)
    {
        canInitGame = true;
        // Unsubscribing after the first event keeps a repeated trigger from running startup twice.
        EvtDispatcher.RemoveListener(Events.OnRemoteConfigSuccess, OnRemoteConfigSuccess);
    }


    public void InitGDPR()
    {
    }

}
