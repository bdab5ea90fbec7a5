/*
 * Replaces one local file with a fresh download: it deletes any existing copy at the local path,
 * then has the load manager fetch the web path into that path, reporting completion, progress and
 * errors through the callbacks.
 */
using System;
using System.IO;
using UnityEngine;

namespace PririTo
{
    public class UpdateFile
    {
        string localPath;
        string webPath;
        ILoadManager loadMgr;
        public UpdateFile(ILoadManager _loadMgr, string l, string w)
        {
            localPath = l;
            webPath = w;
            loadMgr = _loadMgr;
        }

        public void UpdateLocalFile(Action callback,Action<float> progressCb, Action<string> errCb)
        {
            // 如果本地文件存在的话, 先删掉
            bool exists = new FileInfo(localPath).Exists;
            if (!exists)
            {
                UnityEngine.Debug.Log("not found!!!!");
            }
            else
            {
                // The old copy is gone before the download starts, whatever the download's
                // outcome.
                File.Delete(localPath);
            }
            // 从网络下载
            loadMgr.LoadFromWeb(webPath, localPath, progressCb, (p) =>
            {
                Debug.Log("文件已更新：" + webPath + "--更新到" + p);
                callback();
            }, errCb);
        }
    }
}
