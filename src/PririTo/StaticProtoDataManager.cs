/*
 * Loads two static data files: a protobuf-encoded DataSources and a JSON EmfData. Each path
 * prefers a copy under persistentDataPath and falls back to streamingAssetsPath. Both files are
 * fetched with UnityWebRequest in two coroutines that run side by side on SupportBehavior.inst.
 * Readiness and progress reflect only the protobuf load, and Dispose stops both coroutines.
 */
using DG.Tweening;
using LitJson;
using ProtoBuf;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace PririTo
{
    public class StaticProtoDataManager : IProtoManager
    {
        /// <summary>
        /// Static, and rewritten by InitPath, so once the fallback path is chosen it stays in place
        /// for every later instance.
        /// </summary>
        public static string PROTO_PATH = Application.persistentDataPath + "/Protos/DataSources.bytes";
        public static string EMF_PATH = Application.persistentDataPath + "/Emf/emfile.json";

        private float progressValue = 0;
        private DataSources m_data;
        private EmfData emf_data;
        private Coroutine m_protoRoutine;
        private Coroutine m_emfRoutine;

        public bool IsInited()
        {
            return m_data != null;
        }

        public void Init()
        {
            InitPath();
            if (SupportBehavior.inst != null)
            {
                // If SupportBehavior.inst is missing, neither file loads and IsInited stays false.
                m_protoRoutine = SupportBehavior.inst.StartCoroutine(LoadProtoFiles());
                m_emfRoutine = SupportBehavior.inst.StartCoroutine(LoadEmfFiles());
            }
        }

        public bool CanSkip()
        {
            return false;
        }

        public DataSources GetData()
        {
            return m_data;
        }

        public EmfData GetEmfData()
        {
            return emf_data;
        }

        private void InitPath()
        {
            if (!File.Exists(PROTO_PATH))
            {
                PROTO_PATH = Application.streamingAssetsPath + "/Protos/DataSources.bytes";
            }
            if (!File.Exists(EMF_PATH))
            {
                EMF_PATH = Application.streamingAssetsPath + "/Emf/emfile.json";
            }
        }

        IEnumerator LoadProtoFiles()
        {
            UnityWebRequest www = UnityWebRequest.Get(PROTO_PATH);
            UnityWebRequestAsyncOperation op = www.SendWebRequest();
            while (!op.isDone)
            {
                // Read every frame so that GetProgress can report the proto download; the final
                // value is stored once more after the request completes.
                progressValue = www.downloadProgress;
                yield return null;
            }
            progressValue = www.downloadProgress;
            // On a failed request the error is only logged and m_data stays null, so IsInited
            // keeps returning false.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // protobuf-net deserializes the whole downloaded byte array into a DataSources
                // object.
                m_data = Serializer.Deserialize<DataSources>(new MemoryStream(www.downloadHandler.data));
            }
            www.Dispose();
        }

        IEnumerator LoadEmfFiles()
        {
            UnityWebRequest www = UnityWebRequest.Get(EMF_PATH);
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                var data = www.downloadHandler.text;
                // LitJson maps the text onto EmfData; after a failed request emf_data is left
                // null.
                emf_data = JsonMapper.ToObject<EmfData>(data);

            }
            www.Dispose();
        }

        public float GetProgress()
        {
            return progressValue;
        }

        public void Dispose()
        {
            if (SupportBehavior.inst != null)
            {
                if (m_protoRoutine != null)
                    SupportBehavior.inst.StopCoroutine(m_protoRoutine);
                if (m_emfRoutine != null)
                    SupportBehavior.inst.StopCoroutine(m_emfRoutine);
            }
            // Only m_data is cleared, so IsInited returns false after disposal while GetEmfData
            // still returns the loaded object.
            m_data = null;
        }
    }
}
