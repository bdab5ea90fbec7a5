/*
 * Gives eggs to the hens placed under this object. Start gathers every child Hen and registers
 * this controller with each one. Update then hands one random hen an egg every second while
 * curEggCount is below MaxEggCount.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChickenLandCtrl : MonoBehaviour
{
    public List<Hen> allHens=new List<Hen>();
    

    public int curEggCount;

    public int MaxEggCount=20;
    
    public FeederUse Feeder; 
    void Start()
    {
        allHens = new List<Hen>(GetComponentsInChildren<Hen>());

        for (int i = 0; i < allHens.Count; i++)
        {
            allHens[i].SetLandCtrl(this);
        }

    }

    private float timer;


    void Update()
    {
        timer += Time.deltaTime;
        // With no hens the egg step is skipped, since there is no index to pick.
        if (allHens.Count>0&&timer>=GetCreatEggSpeed()&&curEggCount<MaxEggCount)
        {
            timer = 0;
            CreatEgg();
        }
    }
    
    void CreatEgg()
    {
        var ran=Random.Range(0, allHens.Count);
        allHens[ran].AddEgg();
        AddEggCount();
    }

    public bool CanAddEgg()
    {
        return curEggCount < MaxEggCount;
    }

    public void AddEggCount()
    {
        curEggCount++;
    }

    public void RemoveEggCount()
    {
        curEggCount--;
    }

    float GetCreatEggSpeed()
    {
        return 1.0f;
    }
}
