/*
 * Spawns effect prefabs loaded from Resources through the shared PoolManager, keyed by effect
 * name. The first request for a name loads the prefab, makes it the pool template and spawns from
 * it, and later requests spawn straight from that pool. DestroyEffect returns an object to its
 * pool by looking it up by name, which is why spawned objects are renamed. Dispose disposes the
 * whole PoolManager, which AudioManager's sound pools also live in.
 */
using UnityEngine;

namespace PririTo
{
    public class EffectManager : IEffectManager, IMgr
    {
        IAssetManager assetMgr;
        public EffectManager(IAssetManager _assetMgr){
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
            PoolManager.inst.Dispose();
        }

        
        public  GameObject CreateEffect(string name, Vector3 pos, bool autoDestroy,float duration=2f)
        {
            GameObject obj;
            if (!PoolManager.inst.HasPool(name))
            {
                GameObject item =GetEffect(name);
                PoolManager.inst.AddPool(name, item);
                // The template is deactivated once it is in the pool, and each spawned copy is
                // activated individually.
                item.SetActive(false);
                obj = PoolManager.inst.Spawn(name).gameObject;
                // Resetting the name to the pool key lets DestroyEffect find the pool later.
                obj.name = name;
                obj.SetActive(true);
                obj.transform.position = pos;
                if (autoDestroy)
                {
                    // With autoDestroy set, the object is handed to AutoDestroyCom for the given
                    // duration, 2 seconds by default.
                    AutoDestroyCom.AutoDestroy(obj, duration, null);
                }
            }
            else
            {
                obj = PoolManager.inst.Spawn(name).gameObject;
                obj.name = name;
                obj.SetActive(true);
                obj.transform.position = pos;
                if (autoDestroy)
                {
                    AutoDestroyCom.AutoDestroy(obj, duration, null);
                }
                
            }
            return obj;

        }
        public GameObject GetEffect(string name)
        {
             return assetMgr.LoadFromResource<GameObject>(eAssetType.Effect,name);
        }


        public void DestroyEffect(GameObject obj)
        {
            // An object whose name matches no pool is left untouched.
            if (PoolManager.inst.HasPool(obj.name))
            {
                PoolManager.inst.Despawn(obj.transform);
            }
        }
    }

}
