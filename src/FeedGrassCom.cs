/*
 * A grass patch that can be eaten once and then regrows. OnWork swaps to the growing model,
 * disables the collider and starts GrowUp, which adds 0.1 to its y-scale per interval until 1.6
 * and then restores the full state. LevelUp shortens the interval.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeedGrassCom : MonoBehaviour
{
    public bool isFull = true;
    private BoxCollider boxCollider;
    private Material material;
    public GameObject FullGo, GrowGo;
    public float curY = 1;
    /// <summary>
    /// Growth takes about 16 steps, so about 40 s at level 0 and 25 s at level 2; past level 2 the
    /// array index throws.
    /// </summary>
    private readonly float[] growthTimeGap = { 2.5f, 1.875f, 1.5625f };
    private int level;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
        isFull = true;
        FullGo.SetActive(true);
        GrowGo.SetActive(false);
    }

    public void OnWork()
    {
        // A patch that is already regrowing ignores further work.
        if (!isFull)
        {
            return;
        }
        isFull = false;
        if (Mgr.inst.isInitGame)
            Mgr.effectMgr.CreateEffect("FeedGrass", transform.position + Vector3.up * 0.3f,
                true, 2f);
        FullGo.SetActive(false);
        GrowGo.SetActive(true);
        boxCollider.enabled = false;
        curY = 0;
        GrowGo.transform.localScale = new Vector3(1, curY, 1);
        StartCoroutine(GrowUp());
    }

    IEnumerator GrowUp()
    {
        while (!isFull)
        {
            yield return new WaitForSeconds(growthTimeGap[level]);
            curY += 0.1f;
            GrowGo.transform.localScale = new Vector3(1, curY, 1);
            if (curY >= 1.6f)
            {
                boxCollider.enabled = true;
                isFull = true;
                FullGo.SetActive(true);
                GrowGo.SetActive(false);
            }
        }
    }

    public void LevelUp()
    {
        level++;

    }
}
