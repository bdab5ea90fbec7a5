/*
 * Checks that loading a SettingInfo never saved returns a freshly defaulted SettingInfo's values
 * and leaves a stored record. The assembly attribute runs every test one at a time, as they share
 * static state such as Mgr and DataStatic.
 */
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
    public void LoadOfAnInfoNeverSavedGivesItsDefaultsAndStoresThem()
    {
        GameRun.Restart();
        GameSaveManager saveMgr = NewSaveManager();
        Assert.False(saveMgr.IsExist<SettingInfo>());
        // Reference values: a new SettingInfo after InitDefault, compared field by field with what
        // Load returns.
        SettingInfo defaults = new SettingInfo();
        defaults.InitDefault();

        SettingInfo setting = saveMgr.Load<SettingInfo>();
        Assert.Equal(defaults.music, setting.music);
        Assert.Equal(defaults.voiceAdjust, setting.voiceAdjust);
        Assert.True(saveMgr.IsExist<SettingInfo>());
        Assert.True(saveMgr.IsExist<PlayerInfo>());   // Init stores the player's defaults too
    }
}
