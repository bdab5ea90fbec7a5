/*
 * Pools instances of one prefab using three lists. cachedObjects holds idle instances,
 * usingObjects holds handed-out ones, and spawnedObjects holds every instance this pool
 * instantiated. Spawn reuses an idle instance or creates a new one. Once cached plus in-use
 * reaches max (unless max is -1), it takes an idle instance instead, or failing that the oldest
 * in-use one. Despawn returns an instance to the idle list. Dispose destroys everything the pool
 * created. Instances are told about both transitions through SendMessage OnPoolSpawn and
 * OnPoolUnSpawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool
{
    protected string name;

    protected GameObject prefab;

    protected List<Transform> cachedObjects = new List<Transform>();

    protected List<Transform> usingObjects = new List<Transform>();

    protected List<Transform> spawnedObjects = new List<Transform>();

    /// <summary>
    /// A value of -1 means unbounded. Any other value caps cached plus in-use instances.
    /// </summary>
    protected int max;

	public GameObjectPool( string n, GameObject p, int m )
    {
        this.name = n;
        this.prefab = p;
        this.max = m;
    }

    public string GetName()
    {
        return this.name;
    }

    public Transform Spawn()
    {
        Transform t = null;

        // Example with max 3, no idle and 3 in use: usingObjects[0], the earliest still held, is
        // deactivated, then reactivated and appended. It is handed out again even though an
        // earlier caller may still hold it.
        if (this.max != -1 && this.cachedObjects.Count + this.usingObjects.Count >= this.max)
        {
            if (this.cachedObjects.Count > 0)
            {
                t = this.cachedObjects[0];
                this.cachedObjects.Remove(t);

                // A pooled Transform destroyed elsewhere compares equal to null in Unity. It has
                // already been removed, so recursion tries the next entry.
                if (t == null)
                {
                    return Spawn();
                }
            }
            else
            {
                // The oldest in-use instance is reclaimed without its OnPoolUnSpawn message.
                t = this.usingObjects[0];
                usingObjects.Remove(t);
                if (t != null && t.gameObject != null)
                {
                    t.gameObject.SetActive(false);
                }
                else
                {
                    // The reclaimed entry was destroyed, so a replacement is created. The count
                    // stays within max because the dead entry was removed.
                    var g = GameObject.Instantiate(prefab);
                    g.name = this.GetName();

                    t = g.transform;
                    spawnedObjects.Add(t);
                }
            }
        }
        else
        {
            // Drops entries whose object was destroyed elsewhere. The null check after taking the
            // first entry still guards the result.
            for (int i = 0; i < this.cachedObjects.Count; i++)
            {
                if (i < cachedObjects.Count)
                {
                    if (this.cachedObjects[i] == null || this.cachedObjects[i].gameObject == null)
                    {
                        this.cachedObjects.RemoveAt(i);
                    }
                }
            }

            if (this.cachedObjects.Count > 0)
            {
                t = this.cachedObjects[0];
                this.cachedObjects.Remove(t);
                if (t == null)
                {
                    return Spawn();
                }
            }
            else
            {
                var g = GameObject.Instantiate(prefab);
                g.name = this.GetName();

                t = g.transform;
                spawnedObjects.Add(t);
            }
        }

        if (t != null && t.gameObject != null)
        {
            this.usingObjects.Add(t);

            t.gameObject.SetActive(true);
            // Sent after activation. DontRequireReceiver means objects with no handler raise no
            // error.
            t.gameObject.SendMessage("OnPoolSpawn",SendMessageOptions.DontRequireReceiver);
        }

        return t;
    }

    public void Despawn(Transform t)
    {
        if (this.usingObjects.Contains(t))
        {
            this.usingObjects.Remove(t);
            this.cachedObjects.Add(t);
            // The message goes out while the object is still active, and the object is deactivated
            // afterwards.
            t.gameObject.SendMessage("OnPoolUnSpawn",SendMessageOptions.DontRequireReceiver);
            t.gameObject.SetActive(false);
        }
        else if (this.cachedObjects.Contains(t))
        {
            // An object that is already idle is only deactivated again. It is not added twice and
            // gets no message.
            if( t != null && t.gameObject != null )
            {
                t.gameObject.SetActive(false);
            }
        }
        else
        {
            // The Transform is in neither list, so nothing changes apart from the error log.
            Debug.LogError("No found in pool!");
        }
    }

    /// <summary>
    /// spawnedObjects only grows until Dispose, so this stays true for an instance whether it is in
    /// use, idle or recycled.
    /// </summary>
    public bool HasSpawned(Transform t )
    {
        return this.spawnedObjects.Contains(t);
    }

    public void Dispose()
    {
        // Destroys every instance the pool created, in use or idle, then empties all three lists
        // so the pool can fill again.
        for (int i = spawnedObjects.Count-1; i >= 0; i --)
        {
            var t = this.spawnedObjects[i];

            if (t != null &&  t.gameObject != null)
            {
                GameObject.Destroy(t.gameObject);
            }
        }

		this.spawnedObjects.Clear();
        this.cachedObjects.Clear();
        this.usingObjects.Clear();
    }
}
