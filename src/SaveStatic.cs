/*
 * Static front for saved data. Init loads PlayerInfo and SettingInfo through Mgr.saveMgr into two
 * cached objects, and the getters and setters work on those caches. Each setter changes its field
 * and then writes the whole object back, so player and setting data are saved separately. Init
 * must run before any getter or setter, because until then both caches are null.
 */
using System.Collections.Generic;
using UnityEngine;

//xd:持久化储存数据：关卡、金币钻石 震动设置...
public class SaveStatic
{
    //xd:封装后的数据类型
    private static PlayerInfo playerinfo;
    private static SettingInfo settinginfo;


    //xd：读取文件  玩家
    public static void LoadPlayerInfo()
    {
        playerinfo = Mgr.saveMgr.Load<PlayerInfo>();
    }

    public static void Save()
    {
        Mgr.saveMgr.Save(playerinfo);
    }


    //xd：读取文件  设置
    public static void LoadSettingInfo()
    {
        settinginfo = Mgr.saveMgr.Load<SettingInfo>();
    }

    //ys：修改后保存  更新数据：echo（）： 更新是全部数据更新就是会保存
    public static void SaveSettingInfo()
    {
        Mgr.saveMgr.Save(settinginfo);
    }


    public static void Init()
    {
        //打开游戏后执行
        LoadPlayerInfo();
        LoadSettingInfo();
        // These two calls only write the just-loaded player info back through Save.
        SaveDigStoneMachineCount(1);
        SaveDigSandMachineCount(1);
    }

    #region 基本信息
    /// <summary>
    /// 认证生成的数据字符串
    /// </summary>
    public static string GetPlayerinfoCreateDataStr()
    { return playerinfo.createDataStr; }
    /// <summary>
    /// 保存认证生成的数据字符串
    /// </summary>
    public static void SavePlayerinfoCreateDataStr(string createDataStr)
    {
        playerinfo.createDataStr = createDataStr;
        Save();
    }
    public static int GetPlayerinfoGem()
    { return playerinfo.gem; }

    public static void SavePlayerinfoGem(int gem)
    {
        playerinfo.gem = gem;
        Save();
    }
    public static int GetPlayerinfoKeyWord()
    { return 0; }

    /// <summary>
    /// Only saves the cached player info; the keyword value is not stored, and GetPlayerinfoKeyWord
    /// returns 0.
    /// </summary>
    public static void SavePlayerinfoKeyWord(int keyWord)
    {
        Save();
    }
    #endregion


    #region 设受信息
    public static bool GetSettinginfoVibrate()
    { return settinginfo.vibrate; } //ys：设置后会刷新  修改数据

    public static void SaveSettinginfoVibrate(bool vibrate)
    {
        settinginfo.vibrate = vibrate;
        SaveSettingInfo();
    }

    public static bool GetSettinginfoSound()
    { return settinginfo.sound; }//ys:读取数据

    public static void SaveSettinginfoSound(bool sound)
    {
        settinginfo.sound = sound;
        SaveSettingInfo();
    }

    public static bool GetSettinginfoBgm()
    { return settinginfo.music; }

    public static void SaveSettinginfoBgm(bool bgm)
    {
        settinginfo.music = bgm;
        SaveSettingInfo();
    }
    #endregion

    #region 两个关卡科技树
    //沙矿机
    public static int GetDigSandMachineCount()
    { return 0; }

    /// <summary>
    /// Like the other machine-count and progress setters here, this only writes the cached player
    /// info. Their getters return a fixed 0 or an empty list.
    /// </summary>
    public static void SaveDigSandMachineCount(int count)
    {
        Save();
    }

    //石矿机
    public static int GetDigStoneMachineCount()
    { return 0; }

    public static void SaveDigStoneMachineCount(int count)
    {
        Save();
    }


    #endregion
    #region 货船的位置信息
    //货船
    public static void SaveShipPos(Vector3 pos, Vector3 bodyPos)
    {
        // Logs the position and saves the player info; neither position is stored.
        string postStr = "pos = ";
        Debug.Log(postStr + pos);
        Save();
    }

    public static System.Collections.Generic.List<Vector3> GetShipPos()
    {
        return new List<Vector3>();
    }

    #endregion

    #region 挖矿进度
    public static void SaveStoneProgress(float progress)
    {
        Save();
    }

    public static float GetStoneProgress()
    {
        return 0;
    }

    #endregion
}
