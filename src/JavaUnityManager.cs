/*
 * Fetches the install referrer through a Java helper class. GetInstallRef stores a callback,
 * creates the Java object, passes it this GameObject's name, and asks it to answer through
 * OnReceiveInstallRef. That method delivers the result once and then clears the callback.
 */
using System;
using UnityEngine;

//java工具类
public class JavaUnityManager : MonoSingleton<JavaUnityManager>, IMgr
{
    #region const
    public const string JAVA_CLASS = "gametools.com.jutool.JUTool";
    public const string NAME = "JavaUnityReceiver";
    #endregion

    //java callabck funName
    public const string GET_INSTALL_REF = "getInstallReferrer";

    private Action<string> onGetInstallRefCb;
    private AndroidJavaObject javaClass;

    #region IMgr
    public void Init()
    {
        // Init should run before GetInstallRef, so that the Java side receives this fixed object
        // name.
        name = NAME;
    }

    public bool IsInited()
    {
        return inst != null;
    }

    public bool CanSkip()
    {
        return false;
    }
    #endregion

    /// <summary>
    /// 获取安装来源
    /// </summary>
    public void GetInstallRef(Action<string> cb)
    {
        // A second call before the answer arrives replaces the earlier callback, so only the
        // latest one fires.
        onGetInstallRefCb = cb;
        if (javaClass != null) javaClass.Dispose();
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        javaClass = new AndroidJavaObject(JAVA_CLASS);
        javaClass.Call("SetUnityObject", gameObject.name);
        javaClass.Call(GET_INSTALL_REF, activity, "OnReceiveInstallRef");
        activity.Dispose();
        jc.Dispose();
    }

    #region callbacks
    /// <summary>
    /// 收到安装来源
    /// </summary>
    public void OnReceiveInstallRef(string res)
    {
        if (onGetInstallRefCb != null)
        {
            onGetInstallRefCb.Invoke(res);
            // Clearing the callback makes any later answer do nothing.
            onGetInstallRefCb = null;
        }
    }
    #endregion

    #region override
    public void Dispose()
    {
        if (javaClass != null) { javaClass.Dispose(); javaClass = null; }
        Destroy(gameObject);
    }
    #endregion
}
