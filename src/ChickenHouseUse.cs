/*
 * Feeds the chicken house stage by stage. Each UseForAddChicken call takes one unit of the current
 * stage's requirement, and every PerEggp units it shows one egg marker under the ChickenHouse's
 * first four children. A completed stage adds a chicken, clears the markers and loads the next
 * requirement, until curIndex reaches maxIndex and the bubble closes. ChickenHouseLevelUp raises
 * maxIndex and reopens the bubble for the current stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChickenHouseUse : UseResourse
{
    [SerializeField]
    private ChickenHouse Ch;
    public int EggIndex;
    /// <summary>
    /// Units per egg marker: need[0] divided by 4 and rounded up, so 10 gives 3 and 3 gives 1.
    /// </summary>
    public int PerEggp;
    /// <summary>
    /// Units left before the next marker appears.
    /// </summary>
    public int CurEggp;
    private List<List<int>> target = new List<List<int>>();

    private void Start()
    {
        CurLevel = 1;
        MaxLevel = 0;
        curIndex = 0;
        // Only the first four stages run until ChickenHouseLevelUp raises the limit.
        maxIndex = 4;
        target.Add(new List<int> { 3, 0, 0 });
        target.Add(new List<int> { 5, 0, 0 });
        target.Add(new List<int> { 7, 0, 0 });
        target.Add(new List<int> { 10, 0, 0 });
        target.Add(new List<int> { 10, 0, 0 });
        target.Add(new List<int> { 15, 0, 0 });
        target.Add(new List<int> { 20, 0, 0 });
        target.Add(new List<int> { 25, 0, 0 });
        target.Add(new List<int> { 15, 0, 0 });
        target.Add(new List<int> { 20, 0, 0 });
        target.Add(new List<int> { 25, 0, 0 });
        target.Add(new List<int> { 30, 0, 0 });
        need = target[curIndex];
        EggIndex = 0;
        PerEggp = ((need[0] / 4 * 4 == need[0]) ? (need[0] / 4) : (need[0] / 4 + 1));
        CurEggp = PerEggp;
        Init();
        Ch = FindObjectOfType<ChickenHouse>();
    }
    public override void Init()
    {
        Offset = new Vector3(0f, 4f, 0f);
        base.Init();
    }

    public override void UseForAddChicken(int index)
    {
        need[index]--;
        CurEggp--;
        if (CurEggp == 0)
        {
            // Post-increment returns the old index, so markers appear on children 0, 1, 2 and then
            // 3, and stay at 3 after that. Example: with need 10 and PerEggp 3, markers show after
            // 3, 6 and 9 units.
            Ch.transform.GetChild((EggIndex > 2) ? EggIndex : (EggIndex++)).GetChild(1).gameObject.SetActive(true);
            CurEggp = PerEggp;
        }
        FreshUI();

        //全额
        if (IsAllNeedFull())
        {
            curIndex++;
            Ch.AddChicken();
            // The stage count has reached the current limit, so the bubble closes until a level-up
            // raises maxIndex.
            if (curIndex == maxIndex)
            {
                OnFinish();
                return;
            }

            need = target[curIndex];
            PerEggp = ((need[0] / 4 * 4 == need[0]) ? (need[0] / 4) : (need[0] / 4 + 1));
            CurEggp = PerEggp;
            EggIndex = 0;
            for (int i = 0; i != 4; i++)
            {
                Ch.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            FreshUI();
        }
    }
    public override void OnFinish()
    {
        Debug.Log(BubbleId);
        base.OnFinish();
    }
    public void ChickenHouseLevelUp(int max)
    {
        maxIndex = max;
        need = target[curIndex];
        // A finished bubble only has isOver cleared; a still-open one is destroyed before Init
        // shows it again.
        if (isOver)
        {
            isOver = false;
        }
        else
        {
            EvtDispatcher.Trigger(Events.OnDestroyBubble, BubbleId);
        }
        GetComponent<BoxCollider>().enabled = true;
        Init();
    }

    public override void LevelUp()
    {
        base.LevelUp();
    }

    public override void FreshUI()
    {
        base.FreshUI();
    }

    void Update()
    {

    }
}
