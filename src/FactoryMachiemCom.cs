/*
 * Turns packed goods into coins on a timer. Each FactoryMachiemPathCom reports finished box types
 * through AddContain, and after transTime seconds Update sends the car to CarEnd, waits 1 s, pays
 * the summed goods prices and drives back. isCanTrans stays false for the whole outbound trip, so
 * boxes arriving meanwhile are still included in that payout. GetFactoryMachiemPathCom hands out
 * the lane with the fewest queued boxes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FactoryMachiemCom : MonoBehaviour
{
    private FactoryMachiemModel factoryMachiemModel;
    private WorldGoodsModel goodsModel;
    public float CarMoveTime = 5;

    public List<FactoryMachiemPathCom> factoryMachiemPathComs = new List<FactoryMachiemPathCom>();

    /// <summary>
    /// Box type values of goods delivered since the last payout, possibly repeated.
    /// </summary>
    public List<int> curContainGo = new List<int>();

    //运输时间
    private float transTime = 60;

    private bool isCanTrans = true;

    private Transform Car;
    private Transform CarStart;
    private Transform CarEnd;
    private float curTime;
    void Start()
    {
        AppStatic.isOpenFactory = true;
        Car = transform.Find("car01");
        CarStart = transform.Find("CarStart");
        CarEnd = transform.Find("CarEnd");

        factoryMachiemModel = DataStatic.player.GetCurrentWorld().factoryMachiemModel;
        factoryMachiemPathComs = new List<FactoryMachiemPathCom>(GetComponentsInChildren<FactoryMachiemPathCom>());
        goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;
    }

    // Update is called once per frame
    void Update()
    {
        if (isCanTrans)
        {
            curTime += Time.deltaTime;
            if (curTime >= transTime)
            {
                curTime = 0;
                isCanTrans = false;
                OnTranslateGoods();
            }
        }
    }

    public void AddContain(int index)
    {
        curContainGo.Add(index);
    }

    //运输物品
    private void OnTranslateGoods()
    {
        Car.DOLocalMove(CarEnd.localPosition, CarMoveTime).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            SupportBehavior.inst.AddCbAfter(1f, () =>
            {
                OnGetReward();
                Car.DOLocalMove(CarStart.localPosition, CarMoveTime).SetEase(Ease.InOutSine);
            });
        });
       
    }

    //得到对应的奖励
    private void OnGetReward()
    {
        // Sums the price of each delivered entry, e.g. three goods priced 40 pay 120 and trigger a
        // second coin effect because the total exceeds 100.
        int reward = 0;
        for (int i = 0; i < curContainGo.Count; i++)
        {
            reward += goodsModel.GetGoodsPrice(curContainGo[i]);
        }

        if (reward > 0)
        {
            EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, transform.position + new Vector3(4, 5, -8));
            if (reward > 100)
            {
                EvtDispatcher.Trigger(Events.OnCreatMultiCoinEffect, transform.position + new Vector3(Random.Range(3f, 5f), 5, Random.Range(-7f, -9f)));
            }
            DataStatic.player.SetCoin(DataStatic.player.GetCoin() + reward);
        }
        // Clearing and re-enabling here restarts the 60 s timer while the car is still driving
        // back.
        curContainGo.Clear();
        isCanTrans = true;
    }

    //得到对应的打包路径
    public FactoryMachiemPathCom GetFactoryMachiemPathCom()
    {
        // Sorts ascending by queue length in place; tied lanes compare equal, so any of them may
        // come first.
        factoryMachiemPathComs.Sort(CompPath);
        return factoryMachiemPathComs[0];
    }

    private int CompPath(FactoryMachiemPathCom a, FactoryMachiemPathCom b)
    {
        if (a.ContainGo.Count.CompareTo(b.ContainGo.Count) != 0)
        {
            return a.ContainGo.Count.CompareTo(b.ContainGo.Count);
        }
        else
        {
            return 0;
        }
    }
}
