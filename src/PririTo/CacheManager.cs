/*
 * Queues asset bundles to load one at a time and keeps the results by name. PreLoadAssetBundle
 * appends each requested name to a pending queue and to the current-scene list, and registers
 * OnUpdate with SupportBehavior when no loading is in progress. Each update starts the head of the
 * queue only when nothing is in flight, so bundles load in request order. Lookups check the
 * current-scene list first and then the dont-delete list. UnLoadCurrentSceneRes disposes the scene
 * entries and empties the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace PririTo
{
    public class CacheManager : ICacheManager, IMgr
    {
        IAssetManager assetMgr;
        
        /// <summary>
        /// True from the first queued request until an update finds the queue empty.
        /// </summary>
        bool isLoadingAsset=false;
        float loadingProgress=0;
        /// <summary>
        /// The bundle currently loading. A non-null value blocks the next one from starting.
        /// </summary>
        CachedAssetBundle loadingAsset=null;
        List<CachedAssetBundle> loadingList=new List<CachedAssetBundle>();
        List<CachedAssetBundle> currentSceneCachedObjects=new List<CachedAssetBundle>();
        /// <summary>
        /// Searched second by lookups and by UnLoadResource.
        /// </summary>
        List<CachedAssetBundle> dontDeleteCacheObjects=new List<CachedAssetBundle>();

        public CacheManager(IAssetManager _assetMgr)
        {
            assetMgr=_assetMgr;
        }

        public void Init()
        {
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return assetMgr.IsInited();
        }
        public void Dispose()
        {
            UnLoadCurrentSceneRes();
        }

        /// <summary>
        /// Every name is queued, even one already cached. OnUpdate is registered only when
        /// SupportBehavior.inst exists, and otherwise nothing advances the queue.
        /// </summary>
        public void PreLoadAssetBundle(Dictionary<eAssetType,List<string>> resources){

            foreach(var kv in resources){
                for (int i = 0; i < kv.Value.Count; i++)
                {
                    CachedAssetBundle asset=new CachedAssetBundle(kv.Value[i],kv.Key);
                    loadingList.Add(asset);
                    currentSceneCachedObjects.Add(asset);

                    if (!isLoadingAsset)
                    {
                        if(SupportBehavior.inst!=null){
                            SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
                            
                        }
                        isLoadingAsset=true;
                    }
                }
            }
        }

        public UnityEngine.Object GetResource(string name){
            CachedAssetBundle res=GetAssetBundleByName(name);
            // Returns null for a name in neither list.
            if(res!=null)return res.GetResource();
            else return null;
        }
        CachedAssetBundle GetAssetBundleInSceneList(string name)
        {
            for (int i = 0; i < currentSceneCachedObjects.Count; i++)
            {
                if (currentSceneCachedObjects[i].name.Equals(name))
                {
                    return currentSceneCachedObjects[i];

                }
            }

            return null;
        }

        CachedAssetBundle GetAssetBundleInDontDeleteList(string name)
        {
            for (int i = 0; i < dontDeleteCacheObjects.Count; i++)
            {
                if (dontDeleteCacheObjects[i].name.Equals(name))
                {
                    return dontDeleteCacheObjects[i];
                }
            }

            return null;
        }


        CachedAssetBundle GetAssetBundleByName(string name)
        {
            // The scene-list search runs twice on a hit, and the dont-delete list is searched only
            // after a scene-list miss.
            if (GetAssetBundleInSceneList(name) != null)
            {
                return GetAssetBundleInSceneList(name);
            }
            else
            {
                return GetAssetBundleInDontDeleteList(name);
            }
        }

        void OnUpdate(){
            CheckLoadingProgress();
        }

        void CheckLoadingProgress(){
            // The head of the queue stays in loadingList until its load completes, so it is not
            // started twice.
            if(loadingList.Count>0&&loadingAsset==null){
                loadingAsset=loadingList[0];
                LoadAssetBundle(loadingAsset);
            }
            else if(loadingList.Count==0)
            {
                isLoadingAsset=false;
            }
        }

        void LoadAssetBundle(CachedAssetBundle asset){
            Debug.Log("StartLoad"); 
            // Loads through the global Mgr.assetMgr, not the assetMgr field.
            Mgr.assetMgr.LoadAssetBundleFromSD(asset.name,
                (ab)=> {
                    Debug.Log("StartFinished");
                    asset.ab=ab;
                    loadingList.Remove(asset);
                    // Clearing loadingAsset lets the next update start the following bundle.
                    loadingAsset=null;
                    // The bundle was unloaded while in flight, so it is released at once instead
                    // of being kept.
                    if (!currentSceneCachedObjects.Contains(asset))
                    {
                        asset.Dispose();
                    }
                },
                (p)=> {
                    if (currentSceneCachedObjects.Count > 0)
                        loadingProgress=(p+currentSceneCachedObjects.Count-loadingList.Count)/(float)currentSceneCachedObjects.Count;
                    Debug.Log("Progress"+loadingProgress);
                });
        }

        public void UnLoadResource(string name)
        {
            CachedAssetBundle res = null;
            // Scene entries are checked first, so for a name in both lists only the scene copy is
            // removed.
            res = GetAssetBundleInSceneList(name);
            if (res != null)
            {
                currentSceneCachedObjects.Remove(res);
                res.Dispose();
            }
            else
            {
                res = GetAssetBundleInDontDeleteList(name);
                if (res != null)
                {
                    dontDeleteCacheObjects.Remove(res);
                    res.Dispose();
                }
            }
        }
        public void UnLoadCurrentSceneRes()
        {
            // Disposes every scene entry, and then the lists are emptied. A load in flight
            // finishes later and disposes its bundle, because the bundle is no longer in the scene
            // list.
            for (int i = currentSceneCachedObjects.Count - 1; i > -1; i--)
            {
                currentSceneCachedObjects[i].Dispose();
            }

            currentSceneCachedObjects.Clear();
            loadingList.Clear();
        }

        public bool IsLoadingAsset(){
            return isLoadingAsset;
        }

        public float GetLoadingProgress(){
            return loadingProgress;
        }
    }

}
