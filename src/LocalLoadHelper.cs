/*
 * Queues local file loads by path and runs them one at a time through UnityWebRequest. Callers
 * register with StartLoad. Each frame, Update starts a Load coroutine for one queued path whenever
 * none is running. Load reports progress each fixed step, then passes the finished request to
 * every success callback, or its error text to every error callback, and finally drops the path
 * from the queue. StopLocalLoad cancels a queued path, and if that path is the one loading, it
 * also stops the coroutine. All state lives on one lazily created instance that survives scene
 * changes.
 */
using PririTo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Collects every caller waiting on one path; the three lists are index-aligned, with one entry per
/// registration.
/// </summary>
public class LocalRequest
{
    public string path;
    public eAssetType type;
    public List<Action<object>> cb;
    public List<Action<float>> progressCb;
    public List<Action<string>> errorCb;

    public LocalRequest(string _path, eAssetType _type, Action<object> _cb, Action<float> _progressCb, Action<string> _errorCb)
    {
        this.path = _path;
        this.type = _type;
        this.cb = new List<Action<object>>() { _cb };
        this.progressCb = new List<Action<float>>() { _progressCb };
        this.errorCb = new List<Action<string>>() { _errorCb };
    }

    public void Add(Action<object> _cb, Action<float> _progressCb, Action<string> _errorCb)
    {
        this.cb.Add(_cb);
        this.progressCb.Add(_progressCb);
        this.errorCb.Add(_errorCb);
    }
}

public class LocalLoadHelper : MonoBehaviour
{
    private static LocalLoadHelper m_inst;
    /// <summary>
    /// Creates the host GameObject on first access, so no scene setup is needed.
    /// </summary>
    public static LocalLoadHelper inst
    {
        get
        {
            if (m_inst == null)
            {
                GameObject go = new GameObject("LocalLoadHelper");
                m_inst = go.AddComponent<LocalLoadHelper>();
            }
            return m_inst;
        }
    }

    /// <summary>
    /// Keyed by path, so repeated requests for one file share a single download.
    /// </summary>
    public Dictionary<string, LocalRequest> listLocalRequest = new Dictionary<string, LocalRequest>();

    private bool isLoading = false;
    private string loadingPath = "";
    private Coroutine loadCoroutine;
    private UnityWebRequest loadingRequest;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// A second call for a queued path joins the existing request. A call whose success callback is
    /// already registered for that path is ignored, along with its progress and error callbacks.
    /// </summary>
    public void StartLoad(string path, eAssetType type, Action<object> cb, Action<float> progressCb, Action<string> errorCb)
    {
        if (!listLocalRequest.ContainsKey(path))
        {
            listLocalRequest.Add(path, new LocalRequest(path, type, cb, progressCb, errorCb));
        }
        else if (!listLocalRequest[path].cb.Contains(cb))
        {
            listLocalRequest[path].Add(cb, progressCb, errorCb);
        }
    }

    IEnumerator Load(eAssetType type, string path)
    {
        UnityWebRequest request = null;
        switch (type)
        {
            case eAssetType.Text:                
                request = UnityWebRequest.Get(path);                
                break;
            case eAssetType.Texture:
                request = UnityWebRequestTexture.GetTexture(path);
                break;
            case eAssetType.Audio:
                AudioType audioT = AudioType.WAV;
                request = UnityWebRequestMultimedia.GetAudioClip(path, audioT);
                break;
            default:
                request = UnityWebRequestAssetBundle.GetAssetBundle(path);
                break;
        }

        // StartCoroutine runs this body up to the first yield at once, so isLoading is already
        // true when Update returns and no second load starts that frame.
        request.SendWebRequest();
        isLoading = true;
        loadingPath = path;
        loadingRequest = request;
        while (!request.isDone && string.IsNullOrEmpty(request.error))
        {
            for (int j = 0; j < listLocalRequest[path].progressCb.Count; j++)
            {
                listLocalRequest[path].progressCb[j](request.downloadProgress);
            }
            yield return new WaitForFixedUpdate();
        }

        if (string.IsNullOrEmpty(request.error))
        {
            for (int i = 0; i < listLocalRequest[path].cb.Count; i++)
            {
                // Callers receive the request object itself, not its decoded content.
                listLocalRequest[path].cb[i](request);
            }            
        }
        else
        {
            for (int i = 0; i < listLocalRequest[path].errorCb.Count; i++)
            {
                listLocalRequest[path].errorCb[i](request.error);
            }
        }
        loadingPath = "";
        loadingRequest = null;
        listLocalRequest.Remove(path);
        isLoading = false;
    }

    public void StopLocalLoad(string path)
    {
        if (loadingPath.Equals(path))
        {
            if (loadCoroutine != null)
            {
                StopCoroutine(loadCoroutine);
            }
            if (loadingRequest != null)
            {
                loadingRequest.Abort();
                loadingRequest.Dispose();
                loadingRequest = null;
            }
            loadingPath = "";
            isLoading = false;
        }
        listLocalRequest.Remove(path);
    }

    // Update is called once per frame
    void Update()
    {
        if (listLocalRequest.Count > 0 && !isLoading)
        {
            // Picks whichever key the dictionary enumerates first; no other priority is applied.
            List<string> keyList = new List<string>(listLocalRequest.Keys);            
            loadCoroutine = StartCoroutine(Load(listLocalRequest[keyList[0]].type, keyList[0]));            
        }
    }
}
