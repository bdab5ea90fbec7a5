/*
 * A wall tile group that is ready on Awake and falls apart on request. Init moves every child
 * piece to the Wall layer and sorts the pieces by height. ShowAnim then runs a coroutine that
 * turns each piece into a physics body, from the bottom up, and pushes it away with smoke.
 * Completion is tracked through the base state set by OnPosition, not by the animation.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CeramicTileItemCom : NewBaseItemCom
{
    /// <summary>
    /// Filled by Init with the direct children in rising world height, so the lowest piece is
    /// launched first.
    /// </summary>
    public List<GameObject> childs = new List<GameObject>();

    private bool isInit;
    private bool isFinish;

    private BoxCollider boxCollider;

    public int TileIndex;

    public bool isPlayer;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            boxCollider = gameObject.GetComponent<BoxCollider>();
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Wall");
                childs.Add(transform.GetChild(i).gameObject);
            }
            childs.Sort(CompareHeight);
            itemType = WorkItemState.CeramicTile;
        }
    }
    private int CompareHeight(GameObject a, GameObject b)
    {
        // Sorts by world y, lowest first; the equal case returns 0, the same as CompareTo.
        if (a.transform.position.y.CompareTo(b.transform.position.y) == 0)
            return 0;
        else
            return a.transform.position.y.CompareTo(b.transform.position.y);
    }
    public override void OnPosition()
    {
        base.OnPosition();
    }

    public void ShowAnim()
    {
        // isFinish only stops the animation from playing twice; it does not change the base item
        // state.
        if (isFinish)
            return;
        isFinish = true;
        StartCoroutine(PlayEnd());
    }
    private IEnumerator PlayEnd()
    {
        // Turns off the group collider before the pieces get colliders of their own.
        boxCollider.enabled = false;
        for (int i=0;i<childs.Count;i++)
        {
            childs[i].AddComponent<Rigidbody>();
            childs[i].AddComponent<BoxCollider>();
            CreatBuildSmoke(childs[i].transform.position);
            // The push points along forward, tilted up by 1 to 1.5 and sideways by up to 0.3. It
            // is normalised and scaled by an integer from 100 to 119.
            childs[i].GetComponent<Rigidbody>().AddForce
                    ((transform.forward + Vector3.up * UnityEngine.Random.Range(1f, 1.5f) +Vector3.right*UnityEngine.Random.Range(-0.3f,0.3f)).normalized* UnityEngine.Random.Range(100, 120), ForceMode.Force);
            // There is a 0.2 s stagger between pieces, so five pieces take 1 s, plus a 1.5 s
            // trailing wait.
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1.5f);
    }

    public void CreatBuildSmoke(Vector3 pos)
    {
        if (Mgr.inst.isInitGame)
        {
            // Smoke appears 0.2 above the piece and is moved 0.23 along z unless this is the
            // player's group.
            Mgr.effectMgr.CreateEffect("BuildSmokeWhite", new Vector3(pos.x, pos.y + 0.2f, pos.z + (isPlayer?0:0.23f)), true, 2f);
        }
    }
}
