/*
 * Furniture that breaks apart in up to three hits. Init sorts the child pieces from highest to
 * lowest. Each OnSmash turns a share of the remaining pieces into physics bodies and removes them
 * from the list. Smoke appears at a height that drops with each hit. OnPosition only disables the
 * main collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class FurnitureSmashItemCom : NewBaseItemCom
{
    private bool isInit;

    private BoxCollider boxCollider;

    /// <summary>
    /// Holds the pieces not yet broken off, highest first.
    /// </summary>
    private List<GameObject> childs = new List<GameObject>();

    private int CurCount;
    private int MaxCount = 3;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            itemType = WorkItemState.FurnitureSmash;
            for (int i = 0; i < transform.childCount; i++)
            {
                childs.Add(transform.GetChild(i).gameObject);
            }
            childs.Sort(SortByHeight);

            boxCollider = gameObject.GetComponent<BoxCollider>();
        }
    }
    private int SortByHeight(GameObject a, GameObject b)
    {
        // Sorts by world y, highest first (b is compared with a).
        if (b.transform.position.y.CompareTo(a.transform.position.y) == 0)
            return 0;
        else
            return b.transform.position.y.CompareTo(a.transform.position.y);
    }

    /// <summary>
    /// For 10 pieces: hit 1 frees floor(3.3) = 3, leaving 7; hit 2 frees floor(3.5) = 3, leaving 4;
    /// hit 3 frees all 4. Any other index frees nothing and puts the smoke at y 0.2.
    /// </summary>
    public void OnSmash(int index)
    {
        float y = 0;
        int count = childs.Count;
        switch (index)
        {
            case 1:
                y = 1.8f;
                for (int i = 0; i < Mathf.FloorToInt(count * 0.33f); i++)
                {
                    if (childs[i].GetComponent<Rigidbody>() == null)
                    {
                        childs[i].AddComponent<Rigidbody>();
                        // Each piece needs a MeshCollider; it becomes solid so the piece can hit
                        // things once it has a Rigidbody.
                        childs[i].GetComponent<MeshCollider>().isTrigger = false;
                        childs[i].GetComponent<Rigidbody>().AddExplosionForce(100, childs[i].transform.position, 3);
                    }

                }
                // Walks backwards using the count taken before the loop and drops every piece that
                // now has a Rigidbody, so the next hit starts from the top of what is left.
                for (int i = count - 1; i > -1; i--)
                {
                    if (childs[i].GetComponent<Rigidbody>() != null)
                        childs.Remove(childs[i]);
                }
                break;
            case 2:
                y = 1.3f;
                for (int i = 0; i < Mathf.FloorToInt(count * 0.5f); i++)
                {
                    if (childs[i].GetComponent<Rigidbody>() == null)
                    {
                        childs[i].AddComponent<Rigidbody>();

                        childs[i].GetComponent<MeshCollider>().isTrigger = false;

                        childs[i].GetComponent<Rigidbody>().AddExplosionForce(100, childs[i].transform.position, 3);
                    }

                }
                for (int i = count - 1; i > -1; i--)
                {
                    if (childs[i].GetComponent<Rigidbody>() != null)
                        childs.Remove(childs[i]);
                }
                break;
            case 3:
                y = 0.5f;
                for (int i = 0; i < count; i++)
                {
                    if (childs[i].GetComponent<Rigidbody>() == null)
                    {
                        childs[i].AddComponent<Rigidbody>();

                        childs[i].GetComponent<MeshCollider>().isTrigger = false;

                        childs[i].GetComponent<Rigidbody>().AddExplosionForce(100, childs[i].transform.position, 3);
                    }
                }
                break;
        }
        CreatBuildSmoke(new Vector3(transform.position.x, y, transform.position.z));
    }

    public override void OnPosition()
    {
        base.OnPosition();
        boxCollider.enabled = false;
    }

    public void CreatBuildSmoke(Vector3 pos)
    {
        if (Mgr.inst.isInitGame)
            Mgr.effectMgr.CreateEffect("BuildSmoke", new Vector3(pos.x, pos.y + 0.2f, pos.z), true, 2f);
    }
}
