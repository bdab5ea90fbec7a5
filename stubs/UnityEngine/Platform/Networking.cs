// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest & co): local files and file:// URLs are read; any other URL fails as a device without network does.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        DownloadHandler handler;
        int sentFrame = -1;
        bool done;
        string err;
        long code;
        bool netError;

        internal UnityWebRequest(string url, DownloadHandler handler) { this.url = url; this.handler = handler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, new DownloadHandlerBuffer());

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            sentFrame = Time.frameCount;
            return new UnityWebRequestAsyncOperation(this);
        }

        // the request completes on the first frame after the one it was sent in
        internal bool Finish()
        {
            if (done || sentFrame < 0 || Time.frameCount <= sentFrame) return done;
            done = true;
            string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
            if (!Path.IsPathRooted(path) || path.Contains("://"))
            {
                netError = true;
                err = "Cannot connect to destination host";
            }
            else if (!File.Exists(path))
            {
                code = 404;
                err = "HTTP/1.1 404 Not Found";
            }
            else
            {
                code = 200;
                if (handler != null) handler.bytes = File.ReadAllBytes(path);
            }
            return true;
        }

        public bool isDone => Finish();
        public string error { get { Finish(); return err; } }
        public bool isNetworkError { get { Finish(); return netError; } }
        public bool isHttpError { get { Finish(); return code >= 400; } }
        public long responseCode { get { Finish(); return code; } }
        public float downloadProgress => Finish() ? 1f : 0f;
        public DownloadHandler downloadHandler => handler;
        internal string fileName => Path.GetFileNameWithoutExtension(url);

        // ends a request still running: it is done, with Unity's error for an aborted request
        public void Abort()
        {
            if (!done) { done = true; err = "Request aborted"; }
        }

        /// <summary>
        /// Dispose here only drops the handler, so downloadHandler gives null afterwards; Unity
        /// also releases the request's native resources.
        /// </summary>
        public void Dispose() => handler = null;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }
        internal override bool Done => request.Finish();
    }

    public class DownloadHandler
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// Unity decodes the bytes into the image, but this stub only checks that data arrived and
        /// returns a blank Texture2D named after the URL's file.
        /// </summary>
        public static Texture2D GetContent(UnityWebRequest www) => www.downloadHandler?.data == null ? null : new Texture2D(www.fileName);
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        public static AudioClip GetContent(UnityWebRequest www) => www.downloadHandler?.data == null ? null : new AudioClip(www.fileName);
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public static AssetBundle GetContent(UnityWebRequest www) => www.downloadHandler?.data == null ? null : new AssetBundle(www.fileName);
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, new DownloadHandlerTexture());
    }

    public static class UnityWebRequestMultimedia
    {
        /// <summary>
        /// audioType is ignored here and the clip is a placeholder named after the file, whereas
        /// Unity decodes the data by that type.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, new DownloadHandlerAudioClip());
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, new DownloadHandlerAssetBundle());
    }
}
