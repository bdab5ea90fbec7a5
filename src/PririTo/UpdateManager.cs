/*
 * Syncs local files against a server manifest. CheckAllLocalFiles downloads the manifest named
 * FILE_NAME, reads it back from local storage, and builds an UpdateFile for each listed entry that
 * is missing locally or whose MD5 differs. CheckAndUpdateFiles then starts all of those downloads
 * at once and calls finishCb when the number of finished downloads reaches the list size. Every
 * stage reports errors to the same errorCb.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace PririTo
{
    public class UpdateManager : IUpdateManager
    {
        public const string FILE_NAME = "file.txt";

        ILoadManager loadMgr;
        public UpdateManager(ILoadManager _loadMgr)
        {
            loadMgr = _loadMgr;
        }

        public void Init()
        {
        }

        public bool CanSkip()
        {
            return true;
        }
        public bool IsInited()
        {
            return true;
        }

        public void Dispose()
        {
            loadMgr = null;
        }

        public void CheckAndUpdateFiles(Action finishCb, Action<float> progressCb, Action<string> errorCb)
        {
            CheckAllLocalFiles((files) =>
            {
                // With nothing to fetch, finishCb fires at once, since no download callback would
                // ever call it.
                if (files.Count == 0)
                {
                    finishCb();
                    return;
                }
                // All downloads start together. The shared counter is bumped by each completion,
                // and finishCb runs once, when the last of them reports back.
                int fileCount = files.Count;
                int fileUpdated = 0;
                for (int i = 0; i < files.Count; i++)
                {
                    files[i].UpdateLocalFile(()=>
                    {
                        fileUpdated++;
                        if (fileUpdated == fileCount)
                        {
                            finishCb();
                        }
                    }, (p)=>
                    {
                        progressCb(((float)fileUpdated / fileCount + p / fileCount));
                    }, errorCb);
                }
            
            }, errorCb);
        }

        public void CheckAllLocalFiles(Action<List<UpdateFile>> finishCb, Action<string> errorCb)
        {
            string localFilePath = PathUtils.GetResourceLocalPath(eAssetType.UpdateFile, FILE_NAME);
            string webFilePath = PathUtils.GetResourceWebPath(eAssetType.UpdateFile, FILE_NAME);

            // Manifest download progress is ignored. Once saved, the file is read back through
            // LoadFromLocal, and its request data is decoded as UTF-8.
            this.loadMgr.LoadFromWeb(webFilePath, localFilePath, (p) => {

            }, (bundlePath) =>
            {
                
                this.loadMgr.LoadFromLocal(bundlePath, eAssetType.UpdateFile, (progress) => {

                }, (obj) => {

                    // 遍历列表
                    string[] files = Encoding.UTF8.GetString(((UnityWebRequest)obj).downloadHandler.data).Split('\n');

                    //增加时间戳，保证更新是执行刷新缓存的Url获取
                    string ts = DateTime.Now.ToString("yyyyMMddHHmmss");
                    List<UpdateFile> needUpdateFile = new List<UpdateFile>();

                    for (int index = 0; index < files.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(files[index]))
                        {
                            // Fields are split on '|': field 1 is the relative path and field 2
                            // the expected MD5, while field 0 is not read here.
                            string[] keyValue = files[index].Split('|');
                            if (keyValue.Length < 2)
                                continue;
                            string strfile = keyValue[1];
                            if (!IsRelativeResourcePath(strfile))
                            {
                                UnityEngine.Debug.LogWarning("Skip update entry: " + strfile);
                                continue;
                            }
                            string curPath = PathUtils.GetResourceLocalPath(strfile);
                            string webPath = PathUtils.GetResourceWebPath(strfile);
                            // The target folder is created for every accepted entry, even one that
                            // turns out to be current.
                            string fileDir = Path.GetDirectoryName(curPath);
                            if (!System.IO.Directory.Exists(fileDir))
                            {
                                System.IO.Directory.CreateDirectory(fileDir);
                            }
                            // Every URL built in one pass shares the same ts value.
                            string fileUrl = webPath + "?v=" + ts;
                            // A missing local file is always fetched; the MD5 is computed only for
                            // files that exist.
                            bool canUpdate = !File.Exists(curPath);
                            if (!canUpdate)
                            {
                                // Trim also strips a trailing carriage return left when lines end
                                // in CRLF, since the split was on '\n' only; the comparison itself
                                // is exact and case-sensitive.
                                string md5 = keyValue.Length > 2 ? keyValue[2].Trim() : string.Empty;
                                string curMd5 = IOHelper.md5file(curPath);
                                UnityEngine.Debug.Log(md5 + "-----------" + curMd5 + "-----------" + keyValue[1]);
                                canUpdate = !md5.Equals(curMd5);
                            }
                            if (canUpdate)
                            {
                                UpdateFile file = new UpdateFile(loadMgr, curPath, fileUrl);
                                needUpdateFile.Add(file);
                            }
                        }
                    }
                    if (finishCb != null)
                        finishCb(needUpdateFile);
                }, errorCb);
            },errorCb);
        }

        /// <summary>
        /// Returns false for null or rooted names, or when any segment split on either slash trims
        /// to '..'. Example: 'a/../b' and 'a/ .. /b' fail, while 'a/..b' passes.
        /// </summary>
        private static bool IsRelativeResourcePath(string name)
        {
            if (name == null || Path.IsPathRooted(name))
                return false;
            foreach (string part in name.Split('/', '\\'))
            {
                if (part.Trim() == "..")
                    return false;
            }
            return true;
        }
    }
}
