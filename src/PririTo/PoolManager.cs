/*
 * GamePool wraps one prefab loaded through Mgr.assetMgr and hands out its instances through the
 * shared PoolManager. PoolManager keeps named GameObjectPool objects in a list and finds them by
 * name with a linear search. A pool is created on the first Get with no size limit (-1). Despawn
 * and HasSpawned find the pool by the instance's own name, so Get renames every instance to the
 * prefab name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace PririTo
{
    public class GamePool
    {
        protected string prefabName;
        protected GameObject prefabGo;
        List<GameObject> gos = new List<GameObject>();
        public GamePool(string name, eAssetType aType)
        {
            prefabName = name;
            prefabGo = Mgr.assetMgr.LoadFromResource<GameObject>(aType, prefabName);
            // A pool already registered under this name is disposed, but
            // PoolManager.Dispose(string) leaves it in the list.
            if (Singleton<PoolManager>.inst.HasPool(prefabName)) Singleton<PoolManager>.inst.Dispose(prefabName);
        }
        public Transform Get(Transform parent, Vector3 pos, Action<Transform> onResetCb = null)
        {
            Transform t = null;
            if (Singleton<PoolManager>.inst.HasPool(prefabName))
            {
                t = Singleton<PoolManager>.inst.Spawn(prefabName);
            }
            else
            {
                Singleton<PoolManager>.inst.AddPool(prefabName, prefabGo);
                t = Singleton<PoolManager>.inst.Spawn(prefabName);
            }
            // gos only grows: Unspawn removes nothing, so Dispose destroys every instance from
            // this GamePool that still exists.
            gos.Add(t.gameObject);
            t.SetParent(parent);
            t.localPosition = pos;
            t.localScale = Vector3.one;
            // Required: PoolManager.Despawn and HasSpawned look the pool up by this name.
            t.name = prefabName;
            t.gameObject.SetActive(true);
            // Runs after position, scale and activation are reset, so the callback can override
            // them.
            if (onResetCb != null) onResetCb(t);
            return t;
        }
        /// <summary>
        /// n only confirms that a pool exists; Despawn finds the pool by t.name. A missing pool is
        /// logged rather than thrown.
        /// </summary>
        public static void Unspawn(Transform t, string n)
        {
            if (Singleton<PoolManager>.inst.HasPool(n))
            {
                Singleton<PoolManager>.inst.Despawn(t);
            }
            else
            {
                Debug.LogError("Not in pool!");
            }
        }
        public virtual void Dispose(bool destroyPool = false) //清除该对象池的所有实例
        {
            for (int i = gos.Count - 1; i > -1; i--)
            {
                // The null test skips instances Unity has already destroyed.
                if (gos[i] != null) GameObject.Destroy(gos[i]);
            }
            if (destroyPool)
            {
                if (Singleton<PoolManager>.inst.HasPool(prefabName)) Singleton<PoolManager>.inst.Dispose(prefabName);
            }
        }
    }

    public class PoolManager : Singleton<PoolManager>
    {
        public List<GameObjectPool> pools = new List<GameObjectPool>();
        public override void OnInit()
        {
        }
        /// <summary>
        /// A duplicate name is logged and the first pool is kept.
        /// </summary>
        public void AddPool(string name, GameObject prefab, int max)
        {
            if (!HasPool(name))
            {
                GameObjectPool p = new GameObjectPool(name, prefab, max);
                pools.Add(p);
            }
            else
            {
                Debug.LogError("Pool with same name!");
            }
        }
        public void AddPool(string name, GameObject prefab)
        {
            AddPool(name, prefab, -1);
        }
        public Transform Spawn(string name)
        {
            if (HasPool(name))
            {
                return GetPool(name).Spawn();
            }
            else
            {
                // Spawning needs an AddPool call beforehand.
                throw new Exception("You Must AddPool First!");
            }
        }
        public void Despawn(Transform t)
        {
            if (HasPool(t.name))
            {
                GetPool(t.name).Despawn(t);
            }
            else
            {
                throw new Exception("No pool found!");
            }
        }
        public bool HasSpawned(Transform t)
        {
            return HasPool(t.name) && GetPool(t.name).HasSpawned(t);
        }
        public bool HasPool(string name)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                // Exact string match, so names differing only in case are different pools.
                if (pools[i].GetName().Equals(name)) return true;
            }
            return false;
        }
        public GameObjectPool GetPool(string name)
        {
            for (int i = 0; i < pools.Count; i++)
            {
                if (pools[i].GetName().Equals(name)) return pools[i];
            }
            throw new Exception("No pool found!");
        }
        public void Dispose()
        {
            for (int i = 0; i < pools.Count; i++)
            {
                pools[i].Dispose();
            }
            // Each pool is disposed before the list is cleared.
            pools.Clear();
        }
        public void Dispose(string name)
        {
            // Disposes the pool but keeps it in pools, so HasPool stays true.
            if (HasPool(name)) GetPool(name).Dispose();
        }
    }
}
