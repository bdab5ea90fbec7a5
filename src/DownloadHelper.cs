/*
 * Downloads files with UnityWebRequest, one coroutine per url, and saves each to its save path.
 * StartDownload gives null for a url already downloading. Nothing completes before the next frame,
 * so callers register on the handle right after StartDownload. A failed download is logged and
 * its error handed to the handle. All state lives on one lazily created instance that survives
 * scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class DownloadHelper : MonoBehaviour
{
    private static DownloadHelper m_inst;
    public static DownloadHelper inst
    {
        get
        {
            if (m_inst == null)
            {
                GameObject go = new GameObject("DownloadHelper");
                m_inst = go.AddComponent<DownloadHelper>();
            }
            return m_inst;
        }
    }

    private Dictionary<string, Coroutine> downloads = new Dictionary<string, Coroutine>();

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public WebloadHandler StartDownload(string url, string savePath)
    {
        if (downloads.ContainsKey(url))
        {
            return null;
        }
        WebloadHandler handler = new WebloadHandler(url, savePath);
        downloads.Add(url, StartCoroutine(Download(handler)));
        return handler;
    }

    public void StopDownload(string url)
    {
        if (downloads.ContainsKey(url))
        {
            StopCoroutine(downloads[url]);
            downloads.Remove(url);
        }
    }

    IEnumerator Download(WebloadHandler handler)
    {
        UnityWebRequest request = UnityWebRequest.Get(handler.url);
        request.SendWebRequest();
        do
        {
            handler.OnProgress(request.downloadProgress);
            yield return null;
        } while (!request.isDone);

        downloads.Remove(handler.url);
        if (string.IsNullOrEmpty(request.error))
        {
            byte[] data = request.downloadHandler.data;
            handler.OnTotalLength(data.Length);
            File.WriteAllBytes(handler.savePath, data);
            handler.OnProgress(1f);
            handler.OnComplete();
        }
        else
        {
            Debug.LogError("Download failed: " + handler.url + " " + request.error);
            handler.OnError(request.error);
        }
        request.Dispose();
    }
}
