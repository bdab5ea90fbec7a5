using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    static GameSaveManager NewSaveManager()
    {
        // as Mgr.Init builds it
        GameSaveManager saveMgr = new GameSaveManager(new PririTo.LoadManager(), new SaveFactory());
        saveMgr.Init();
        return saveMgr;
    }

    [Fact]
    public void ASavedInfoComesBackInTheNextRun()
    {
        string dir = GameRun.Restart();
        GameSaveManager saveMgr = NewSaveManager();
        SettingInfo setting = saveMgr.Load<SettingInfo>();
        setting.music = false;
        setting.voiceAdjust = 0.25f;
        saveMgr.Save(setting);
        saveMgr.SetRecord(eRecord.None, "kept");

        GameRun.Restart(dir);
        saveMgr = NewSaveManager();
        SettingInfo loaded = saveMgr.Load<SettingInfo>();
        Assert.False(loaded.music);
        Assert.Equal(0.25f, loaded.voiceAdjust);
        Assert.Equal("kept", saveMgr.GetValue(eRecord.None));
    }

    [Fact]
    public void LoadOfAnInfoNeverSavedGivesItsDefaultsAndStoresThem()
    {
        GameRun.Restart();
        GameSaveManager saveMgr = NewSaveManager();
        Assert.False(saveMgr.IsExist<SettingInfo>());
        SettingInfo defaults = new SettingInfo();
        defaults.InitDefault();

        SettingInfo setting = saveMgr.Load<SettingInfo>();
        Assert.Equal(defaults.music, setting.music);
        Assert.Equal(defaults.voiceAdjust, setting.voiceAdjust);
        Assert.True(saveMgr.IsExist<SettingInfo>());
        Assert.True(saveMgr.IsExist<PlayerInfo>());   // Init stores the player's defaults too
    }

    [Fact]
    public void ARecordBeforeInitThrows()
    {
        GameRun.Restart();
        GameSaveManager saveMgr = new GameSaveManager(new PririTo.LoadManager(), new SaveFactory());
        Assert.Throws<System.NullReferenceException>(() => saveMgr.HasRecord(eRecord.None));
    }
}
