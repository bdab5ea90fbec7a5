// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass, AndroidJavaException) and the phone's Java classes the game calls: the activity's ad service and pages, and the JUTool helper.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string cls;
        internal string unityObject; // JUTool's SetUnityObject: the GameObject its answers go to

        // wraps a Java class or an object the Java side already has: no constructor runs
        internal AndroidJavaObject(string className, bool existing) { JavaSide.Find(className); cls = className; }

        public AndroidJavaObject(string className, params object[] args) : this(className, false) =>
            JavaSide.Check(className, "<init>", "constructor", JavaSide.Sig(args, null));

        public void Call(string methodName, params object[] args) => JavaSide.Call(this, methodName, args, null);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) =>
            (ReturnType)JavaSide.Call(this, methodName, args, typeof(ReturnType));

        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)JavaSide.GetStatic(cls, fieldName, typeof(FieldType));

        // lets go of the Java reference; the Java object lives on while Java holds it
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    // The Java side of the phone. Ads always fill: a load answers onReady (once the playing ad of its type has closed)
    // and its type is ready from then until its next show; a show plays to its end (a reward video rewards), then
    // closes. The activity answers as the game's Java plugin does, by UnitySendMessage("OppoReceiver", "ReceiveMessage", json).
    internal static class JavaSide
    {
        const string Player = "com.unity3d.player.UnityPlayer", Activity = "com.unity3d.player.UnityPlayerActivity",
            JUTool = "gametools.com.jutool.JUTool", Str = "Ljava/lang/String;", Obj = "Ljava/lang/Object;";
        const float LoadTime = 0.5f, AdTime = 2f; // seconds (unscaled) an ad takes to load and to play
        static readonly Dictionary<string, string> methods = new Dictionary<string, string>();

        static JavaSide()
        {
            foreach (var m in new[] { "ShowRv", "ShowInt", "ShowBnr", "LoadRv", "LoadInt", "ShowMoreGame", "ShowPrivacy" })
                methods[Activity + "." + m] = "(" + Str + ")V";
            methods[Activity + ".IsRvReady"] = methods[Activity + ".IsIntReady"] = "()Z";
            methods[JUTool + ".<init>"] = "()V";
            methods[JUTool + ".SetUnityObject"] = "(" + Str + ")V";
            methods[JUTool + ".getInstallReferrer"] = "(" + Obj + Str + ")V";
        }

        internal static void Find(string cls)
        {
            if (cls != Player && cls != Activity && cls != JUTool) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + cls);
        }

        internal static void Check(string cls, string name, string kind, string sig)
        {
            if (!methods.TryGetValue(cls + "." + name, out var s) || s != sig)
                throw new AndroidJavaException($"java.lang.NoSuchMethodError: no {kind} with name='{name}' signature='{sig}' in class L{cls.Replace('.', '/')};");
        }

        internal static string Sig(object[] args, Type ret)
        {
            var sb = new StringBuilder("(");
            foreach (var a in args) sb.Append(J(a?.GetType() ?? typeof(object)));
            return sb.Append(')').Append(ret == null ? "V" : J(ret)).ToString();
        }

        static string J(Type t) => t == typeof(bool) ? "Z" : t == typeof(int) ? "I" : t == typeof(string) ? Str : Obj;

        internal static object GetStatic(string cls, string field, Type type)
        {
            if (cls == Player && field == "currentActivity" && type == typeof(AndroidJavaObject)) return new AndroidJavaObject(Activity, false);
            throw new AndroidJavaException($"java.lang.NoSuchFieldError: no static field with name='{field}' in class L{cls.Replace('.', '/')};");
        }

        internal static object Call(AndroidJavaObject o, string name, object[] args, Type ret)
        {
            Check(o is AndroidJavaClass ? "java.lang.Class" : o.cls, name, "non-static method", Sig(args, ret));
            switch (name)
            {
                case "LoadRv": Load("rv"); break;
                case "LoadInt": Load("int"); break;
                case "ShowRv": Show("rv", AdTime + 0.1f); Ad("rv", AdTime, "onRewardReceive"); Ad("rv", AdTime + 0.1f, "onClose"); break;
                case "ShowInt": Show("int", AdTime); Ad("int", AdTime, "onClose"); break;
                case "ShowBnr": Ad("bnr", 0, "onShow"); break; // a banner stays on screen
                case "IsRvReady": return DeviceRunner.Get().readyAds.Contains("rv");
                case "IsIntReady": return DeviceRunner.Get().readyAds.Contains("int");
                case "ShowMoreGame": case "ShowPrivacy": Debug.Log("Android activity: " + name + " opens its page"); break;
                case "SetUnityObject": o.unityObject = (string)args[0]; break;
                case "getInstallReferrer": // Google Play's install referrer service answers for an organic install
                    string go = o.unityObject, method = (string)args[1];
                    DeviceRunner.Later(LoadTime, () => UnitySendMessage(go, method, "utm_source=google-play&utm_medium=organic"));
                    break;
            }
            return null;
        }

        // a load answers LoadTime after it is asked, or after the playing ad of its type closes
        static void Load(string adType)
        {
            DeviceRunner.Get().showEnds.TryGetValue(adType, out float end);
            Ad(adType, LoadTime + Math.Max(0, end - Time.unscaledTime), "onReady");
        }

        // from its show the type is not ready until a load answers again
        static void Show(string adType, float length)
        {
            Debug.Log("Android activity: the " + adType + " ad plays");
            DeviceRunner.Get().readyAds.Remove(adType);
            DeviceRunner.Get().showEnds[adType] = Time.unscaledTime + length;
            Ad(adType, 0, "onShow");
        }

        static void Ad(string adType, float delay, string msg) =>
            DeviceRunner.Later(delay, () =>
            {
                if (msg == "onReady") DeviceRunner.Get().readyAds.Add(adType);
                UnitySendMessage("OppoReceiver", "ReceiveMessage", "{\"adType\":\"" + adType + "\",\"msg\":\"" + msg + "\"}");
            });

        // Java's UnityPlayer.UnitySendMessage: calls `method(string)` on the scripts of the active GameObject of that name.
        static void UnitySendMessage(string goName, string method, string msg)
        {
            var go = GameObject.Find(goName);
            if (go == null) { Debug.Log("UnitySendMessage: object " + goName + " not found!"); return; }
            go.Send(method, SendMessageOptions.RequireReceiver, new[] { typeof(string) }, new object[] { msg });
        }
    }
}
