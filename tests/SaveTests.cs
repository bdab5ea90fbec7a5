using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "farm-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dir;
        return dir;
    }

    [Fact]
    public void SavedSettingsComeBackFromThePlayerPrefsFileInANewRun()
    {
        string dir = NewDataDir();
        SettingInfo info = new SettingInfo();
        info.InitDefault();
        info.music = false;
        info.voiceAdjust = 0.25f;
        PlayerPrefsHelper.SetData(typeof(SettingInfo).ToString(), info);

        EngineHost.PersistentDataPath = NewDataDir();   // another run elsewhere,
        EngineHost.PersistentDataPath = dir;            // then back: PlayerPrefs reads its file again
        SettingInfo loaded = new SettingInfo();
        loaded.Fill(PlayerPrefsHelper.GetData<SettingInfo>(typeof(SettingInfo).ToString()));
        Assert.False(loaded.music);
        Assert.Equal(0.25f, loaded.voiceAdjust);
    }

    [Fact]
    public void ADataKeyNeverSavedIsNotThere()
    {
        NewDataDir();
        Assert.False(PlayerPrefsHelper.IsExists(typeof(ShopInfo).ToString()));
    }
}
