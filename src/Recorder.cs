using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 记录器
/// </summary>
public class Recorder{

    public static bool isRecording = false;                                 //是否正在记录
    public static float startTime = 0f;                                     //开始记录的时间
    public static List<Recorder> allRecords = new List<Recorder>();         //记录器集合，一一对应需要记录的GameObject
    public static Dictionary<float,string> allEvents = new Dictionary<float,string>();    //时间参数集合
    public static List<float> playedEvents = new List<float>();             //已经触发的参数
    public static string lastEventStr = "";             //最后添加的事件

    /// <summary>
    /// 遍历GameObject下的全部子物体并加入到RecordStateList中
    /// </summary>
    public Dictionary<GameObject, RecordStateList> records = new Dictionary<GameObject, RecordStateList>();
    GameObject root;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="go"></param>
    public Recorder(GameObject go)
    {
        root = go;
        Clear();
    }
    /// <summary>
    /// 清空记录键值对
    /// </summary>
    public void Clear()
    {
        records.Clear();
        root.IterateGameObject(g =>
        {
            records.Add(g, new RecordStateList(g));
        });
    }
    /// <summary>
    /// 开始记录
    /// </summary>
    public void StartRecord()
    {
        Clear();
        foreach (var kvp in records)
        {
            kvp.Value.Start();
        }
    }
    /// <summary>
    /// 设置速度比值
    /// </summary>
    /// <param name="spd"></param>
    public void SetSpeed(float spd)
    {
        foreach (var kvp in records)
        {
            kvp.Value.SetSpeed(spd);
        }
    }
    /// <summary>
    /// 停止记录
    /// </summary>
    public void Stop()
    {
        foreach (var kvp in records)
        {
            kvp.Value.Stop();
        }
    }
    /// <summary>
    /// 释放
    /// </summary>
    public void Dispose()
    {
        foreach (var kvp in records)
        {
            kvp.Value.Dispose();
        }
        records.Clear();
        root = null;
    }
    /// <summary>
    /// 记录回放
    /// </summary>
    /// <param name="spd">速度比</param>
    public void Play(float spd, System.Action cb)
    {
        int cbNum = 0;

        var keys = new List<GameObject>(records.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (keys[i] == null)
            {
                records.Remove(keys[i]);
            }
        }

        var comps = root.GetComponents<Behaviour>();
        for (int i = 0; i < comps.Length; i++)
        {
            comps[i].enabled = false;
        }
        foreach (var kvp in records)
        {
            kvp.Value.Play(()=> {
                cbNum++;
                if (cbNum >= records.Count)
                {
                    for (int i = 0; i < comps.Length; i++)
                    {
                        comps[i].enabled = true;
                    }
                    foreach (var kvp2 in records)
                    {
                        kvp2.Value.Reset();
                    }
                    cb();
                }
            }, spd);
        }
    }
    /// <summary>
    /// 记录
    /// </summary>
    /// <param name="objs">需要记录的gameobject</param>
    public static void Record(List<GameObject> objs)
    {
        ClearAllRecords();
        isRecording = true;
        startTime = Time.time;
        for (int i = 0; i < objs.Count; i++)
        {
            Recorder rec = new Recorder(objs[i]);
            allRecords.Add(rec);
            rec.StartRecord();
        }
    }
    /// <summary>
    /// 停止记录
    /// </summary>
    public static void StopRecord()
    {
        isRecording = false;
        startTime = 0;
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].Stop();
        }
    }
    /// <summary>
    /// 添加事件，参数为事件内容字符串
    /// </summary>
    /// <param name="evt">添加事件，参数为事件内容字符串</param>
    public static void AddEvent(string evt)
    {
        lastEventStr = evt;
    }
    /// <summary>
    /// 设置速度的间接入口
    /// </summary>
    /// <param name="spd">按比值设置速度</param>
    public static void SetSpd(float spd)
    {
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].SetSpeed(spd);
        }
    }
    /// <summary>
    /// 开始回放
    /// </summary>
    /// <param name="spd">按比值设置速度</param>
    public static void ReplayRecord(float spd, Action cb)
    {
        isRecording = false;
        startTime = 0;
        lastEventStr = "";
        playedEvents.Clear();
        int id = 0;
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].Play(spd, () =>
            {
                id++;
                if(id == allRecords.Count)
                {
                    cb();
                }
            });
        }
    }
    /// <summary>
    /// 静态参数释放
    /// </summary>
    private static void StaticDispose()
    {
        allEvents.Clear();
        allRecords.Clear();
        playedEvents.Clear();
        lastEventStr = "";
    }
    /// <summary>
    /// 清空记录
    /// </summary>
    public static void ClearAllRecords()
    {
        isRecording = false;
        for (int i = 0; i < allRecords.Count; i++)
        {
            allRecords[i].Dispose();
        }
        StaticDispose();
    }
}
