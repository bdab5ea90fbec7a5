using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheBootObjectStartsTheGameUpToTheMainPanel()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        Assert.NotNull(BaseIncGameController.ins);
        Assert.Equal("S101", BaseIncGameController.ins.gameObject.name);
        Assert.NotNull(Object.FindObjectOfType<S1>());
        Assert.Contains("SettingBtn [btn]", EngineHost.PrintScreen());
    }
}
