/*
 * Builds stacks of reward boxes from two counts, base boxes and package boxes. GetLastSave or
 * InitPrefab must run before Init or Save, because only they fetch adRewardModel from the current
 * world. The entry points set the counts, and InitPrefabPos packs them into rows of twelve slot
 * codes; InitPrefabReward then reads those rows and layersCount and spawns one box per filled
 * slot, each row stacked above the last.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class ADReward : MonoBehaviour
{
    //flow：base->package base->package

    //已观看广告次数
    public int times;
    public int currentLevel;
    public int baseBoxCount;
    public int packageBoxCount;
    public int curBaseBoxCount;
    public int curPackageBoxCount;
    /// <summary>
    /// Number of twelve-slot rows built by InitPrefabPos; InitPrefabReward walks exactly this many.
    /// </summary>
    private int layersCount = 0;
     
    public List<List<int>> rewardList;
    public GameObject BaseBox;
    public GameObject PackageBox;
    private GameObject reward;
    private ADRewardModel adRewardModel;
    /// <summary>
    /// Rows of exactly twelve codes: 0 is empty, 1 is a base box, 2 is a package box.
    /// </summary>
    private List<List<int>> allRewardList;



    void Start()
    {
        allRewardList = new List<List<int>>();
        rewardList = new List<List<int>>();
        layersCount = 0;
        currentLevel = DataStatic.player.GetLevel();
    }

    void Update()
    {

    }

    public void Save()
    {
        adRewardModel.SetBaseBoxCount(baseBoxCount);
        adRewardModel.SetPackageBoxCount(packageBoxCount);
        adRewardModel.SetWatchTimes(times);
    }

    public void GetLastSave()
    {
        adRewardModel = DataStatic.player.GetCurrentWorld().adRewardModel;
        times = adRewardModel.GetWatchTimes();
        curBaseBoxCount = adRewardModel.GetBaseBoxCount();
        curPackageBoxCount = adRewardModel.GetPackageBoxCount();
        currentLevel = DataStatic.player.GetLevel();

        // The loaded counts become both the saved snapshot and the working counts.
        baseBoxCount = curBaseBoxCount;
        packageBoxCount = curPackageBoxCount;
        InitPos();
    }

    
    public void Init()
    {
        times = adRewardModel.GetWatchTimes();
        baseBoxCount = adRewardModel.GetBaseBoxCount();
        packageBoxCount = adRewardModel.GetPackageBoxCount();
        GetRemainReward();
        InitPos();
    }
    public void InitNoAdResourcesPrefab(List<int> list)
    {
        baseBoxCount = list[0];
        packageBoxCount = list[1];
         
        InitPrefabPos();
    }
    public void InitNoAdResources(List<int> list)
    {

        baseBoxCount = list[0];
        packageBoxCount = list[1];
        GetRemainReward();
         
        InitPos();
    }

    public void InitPrefab()
    {
        adRewardModel = DataStatic.player.GetCurrentWorld().adRewardModel;
        times = adRewardModel.GetWatchTimes();
        // The snapshot counts are zeroed while the working counts come from the model's video
        // values.
        curBaseBoxCount = 0;
        curPackageBoxCount = 0;

        baseBoxCount = adRewardModel.GetVideoBaseBoxCount();
        packageBoxCount = adRewardModel.GetVideoPackageBoxCount();
        InitPrefabPos();
    }
    public void InitPos()
    {
    }

    public void InitPrefabPos()
    {
        layersCount = 0;
        List<int> tempList = new List<int>();
        allRewardList = new List<List<int>>();
        int tempCount = 0;
        // At most 100 of each kind are laid out, so at most 200 boxes over 17 rows; zero or
        // negative counts add nothing.
        int tempBaseCount = baseBoxCount > 100 ? 100: baseBoxCount;
        int tempPackCount = packageBoxCount > 100 ? 100 : packageBoxCount;
        for (int j = tempBaseCount - 1; j >= 0; j--)
        {
            // A full row is stored only when another box arrives, so the last row stays open for
            // the padding step below.
            if (tempCount == 12)
            {
                layersCount = layersCount + 1;
                tempCount = 0;
                allRewardList.Add(tempList);
                tempList = new List<int>();
                tempCount = tempCount + 1;
                tempList.Add(1);
            }
            else
            {
                tempCount = tempCount + 1;
                tempList.Add(1);
            }
        }
        // Package boxes continue in the row the base boxes left open, so one row can hold both
        // kinds.
        for (int j = tempPackCount - 1; j >= 0; j--)
        {
            if (tempCount == 12)
            {
                layersCount = layersCount + 1;
                tempCount = 0;
                allRewardList.Add(tempList);
                tempList = new List<int>();
                tempCount = tempCount + 1;
                tempList.Add(2);
            }
            else
            {
                tempCount = tempCount + 1;
                tempList.Add(2);
            }
        }
        // Pads the open row with zeros up to twelve. Example: 15 base and 5 package give row 0 of
        // twelve 1s and row 1 of three 1s, five 2s and four 0s, so layersCount is 2; with no boxes
        // at all, no row is added and layersCount stays 0.
        if (tempCount != 0)
        {
            layersCount = layersCount + 1;
            for(int i = tempCount; i <= 11; i++)
            {
                tempList.Add(0);
            }
            allRewardList.Add(tempList);
        }
    }

    public void GetRemainReward()
    {
    }
    public void InitReward()
    {
    }

    public void InitPrefabReward()
    {
        // Needs at least twelve children on this transform; spawned boxes are added after them, so
        // GetChild(0..11) keeps returning the original slots.
        for (int j = 0; j <= layersCount - 1; j++)
        { 
            for (int i = 0; i <= 11; i++)
            {
                if(allRewardList[j][i] == 1)
                {
                    reward = Instantiate(BaseBox, transform);
                    reward.transform.localEulerAngles = new Vector3(0, 0, 0);
                    // Each layer sits 0.7 units above the one below, over the slot's world
                    // position.
                    reward.transform.position = new Vector3(transform.GetChild(i).transform.position.x, transform.GetChild(i).transform.position.y + 0.7f * j, transform.GetChild(i).transform.position.z);
                    reward.SetActive(true);
                }
                else if (allRewardList[j][i] == 2)
                {
                    reward = Instantiate(PackageBox, transform);
                    reward.transform.localEulerAngles = new Vector3(0, 0, 0);
                    reward.transform.position = new Vector3(transform.GetChild(i).transform.position.x, transform.GetChild(i).transform.position.y + 0.7f * j, transform.GetChild(i).transform.position.z);
                    reward.SetActive(true);
                }
                // Clearing the slot means a second call spawns nothing until InitPrefabPos
                // rebuilds the rows.
                allRewardList[j][i] = 0;



            }
        }
    }

    public void RefreshReward()
    {

    }
}
