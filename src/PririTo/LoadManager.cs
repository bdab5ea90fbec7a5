/*
 * Downloads remote files and loads local assets, merging duplicate web requests for the same URL
 * into one download. Each URL being downloaded has one NetReq in allWebReqs, and later callers for
 * that URL add their callbacks to its lists. The download helper's progress, complete and error
 * events are routed to that NetReq, and its entry is removed when the download completes or fails.
 * Batch overloads wrap the single-item calls with a shared counter, combining per-item progress
 * into one overall value and firing their callback once every item has finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PririTo
{
    public class LoadManager : ILoadManager, IMgr {

        
        /// <summary>
        /// Requests in flight, keyed by URL, so a second request for the same URL joins the
        /// existing download.
        /// </summary>
        Dictionary<string, NetReq> allWebReqs = new Dictionary<string, NetReq>();
        
        public LoadManager()
        {
        }

        public void Init()
        {
        }

        /// <summary>
        /// Needs no setup, so it always reports itself as initialised and skippable.
        /// </summary>
        public bool IsInited()
        {
            return true;
        }

        public bool CanSkip()
        {
            return true;
        }
        public void LoadFromWeb(string url, string savePath, Action<float> progressCb, Action<string> callback, Action<string> errCb)
        {
            PathUtils.CheckPath(savePath);
            // Completion handler shared by the download: it fans the path out to every joined
            // caller, then drops the entry so a later request for the same URL starts a fresh
            // download.
            Action<string> cb = path =>
            {
                allWebReqs[url].OnComplete(path);
                allWebReqs.Remove(url);
            };
            if (!allWebReqs.ContainsKey(url))
            {
                WebloadHandler newDl = DownloadHelper.inst.StartDownload(url, savePath);
                // When StartDownload returns null, no entry is recorded and none of the given
                // callbacks are invoked.
                if (newDl != null)
                {
                    allWebReqs.Add(url, new NetReq(url, savePath, progressCb, callback, errCb));
                    newDl.RegisteProgressBack(allWebReqs[url].OnProgress);
                    newDl.RegisteReceiveTotalLengthBack(allWebReqs[url].OnTotal);
                    newDl.RegisteCompleteBack(cb);
                    newDl.RegisteErrorBack(e =>
                    {
                        allWebReqs[url].OnError(e);
                        allWebReqs.Remove(url);
                    });
                }
            }
            else
            {
                allWebReqs[url].progressCb.Add(progressCb);
                allWebReqs[url].callback.Add(callback);
                allWebReqs[url].errCb.Add(errCb);
            }
        }

        public void LoadFromWeb(List<string> url, List<string> savePath, Action<float> progressCb, Action<List<string>> cb, Action<string> errCb)
        {
            if (url.Count != savePath.Count)
            {
                throw new Exception("LoadFromWeb url.Length!=savePath.Length!");
            }
            // Captured by both closures below, so it counts completed items across the whole
            // batch.
            int finished = 0;
            Action<string> callback = name =>
            {
                // Maps the completed path back to its URL by position, so the completion argument
                // must equal the matching savePath entry. Removing a key that the single-URL
                // handler later removes again is harmless, since Dictionary.Remove on a missing
                // key just returns false.
                allWebReqs.Remove(url[savePath.IndexOf(name)]);
                finished++;
                if (finished >= url.Count)
                {
                    cb(savePath);
                }
            };
            Action<float> progressCallback = progress =>
            {
                // Overall progress is the finished share plus the current item's share. With 4
                // items, 1 finished and the current one at 0.5, this gives 0.25 + 0.125 = 0.375.
                progressCb((float)finished / (float)url.Count + progress * 1f / (float)url.Count);
            };
            for (int i = 0; i < url.Count; i++)
            {
                PathUtils.CheckPath(savePath[i]);
                LoadFromWeb(url[i], savePath[i], progressCallback, callback, errCb);
            }
        }
        public void StopLoadFromWeb(string url)
        {

            // Removing the entry also discards every callback that joined this URL.
            DownloadHelper.inst.StopDownload(url);
            allWebReqs.Remove(url);
        }
        public void StopLoadFromWeb(List<string> urls)
        {
            for (int i = 0; i < urls.Count; i++)
            {
                StopLoadFromWeb(urls[i]);
            }
        }

        public void LoadFromLocal(string path, eAssetType type, Action<float> progressCb, Action<object> cb, Action<string> errorCb)
        {
            Debug.Log(path);
            // StartLoad takes the completion callback before the progress callback, the reverse of
            // this method's order.
            LocalLoadHelper.inst.StartLoad(path,type,cb,progressCb,errorCb);
        }
        /// <summary>
        /// types is indexed in step with path, so it needs at least as many entries.
        /// </summary>
        public void LoadFromLocal(List<string> path, List<eAssetType> types, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb)
        {
            List<object> objList = new List<object>();
            int finished = 0;
            for (int i = 0; i < path.Count; i++)
            {
                LocalLoadHelper.inst.StartLoad(path[i], types[i], (obj) =>
                {
                    // Results are added in the order completions arrive, which need not match the
                    // order of path.
                    objList.Add(obj);
                    finished++;
                    if (finished >= path.Count && cb != null)
                    {
                        cb(objList);
                    }
                }, (p) =>
                {
                    progressCb(finished / (float)path.Count + p * 1f / (float)path.Count);
                }, errCb);
            }
        }

        public void StopLoadFromLocal(string path)
        {
            LocalLoadHelper.inst.StopLocalLoad(path);
        }
        public void StopLoadFromLocal(List<string> paths)
        {
            for (int i = 0; i < paths.Count; i++)
            {
                StopLoadFromLocal(paths[i]);
            }
        }

        public void Dispose()
        {
            // Stops the helper's coroutines but leaves allWebReqs unchanged.
            DownloadHelper.inst.StopAllCoroutines();
        }


    }
    /// <summary>
    /// Holds one local load's path and the callbacks of every caller. Each On* method forwards the
    /// value to every listener, skipping null entries.
    /// </summary>
    public class LocalReq
    {
        public string path;
        public List<Action<float>> progressCb;
        public List<Action<object>> callback;
        public List<Action<string>> errCb;
        public LocalReq(string _path, Action<float> _progressCb, Action<object> _callback, Action<string> _errCb)
        {
            path = _path;
            progressCb = new List<Action<float>> { _progressCb };
            callback = new List<Action<object>> { _callback };
            errCb = new List<Action<string>> { _errCb };
        }
        public void OnProgress(float p)
        {
            for (int i = 0; i < progressCb.Count; i++)
            {
                if (progressCb[i] != null)
                    progressCb[i](p);
            }
        }
        public void OnComplete(string p)
        {
            for (int i = 0; i < callback.Count; i++)
            {
                if (callback[i] != null)
                    callback[i](p);
            }
        }
        public void OnError(string e)
        {
            for (int i = 0; i < errCb.Count; i++)
            {
                if (errCb[i] != null)
                    errCb[i](e);
            }
        }
    }
    /// <summary>
    /// Per-URL record for a web download, with one callback list per event so several callers can
    /// share it.
    /// </summary>
    public class NetReq
    {
        public string url;
        public string localPath;
        public List<Action<float>> progressCb;
        public List<Action<string>> callback;
        public List<Action<string>> errCb;
        public NetReq(string _url, string _localPath, Action<float> _progressCb, Action<string> _callback, Action<string> _errCb)
        {
            url = _url;
            localPath = _localPath;
            progressCb = new List<Action<float>> { _progressCb };
            callback = new List<Action<string>> { _callback };
            errCb = new List<Action<string>> { _errCb };
        }
        public void OnProgress(float p)
        {
            for (int i = 0; i < progressCb.Count; i++)
            {
                if (progressCb[i] != null)
                    progressCb[i](p);
            }
        }
        /// <summary>
        /// The total length reported by the downloader is received here but not used.
        /// </summary>
        public void OnTotal(int p)
        {
        }
        /// <summary>
        /// Every listener is called directly without a null check, so each callback added for a URL
        /// must be non-null.
        /// </summary>
        public void OnComplete(string p)
        {
            for (int i = 0; i < callback.Count; i++)
            {
                callback[i](p);
            }
        }
        public void OnError(string e)
        {
            for (int i = 0; i < errCb.Count; i++)
            {
                errCb[i](e);
            }
        }
    }

}
