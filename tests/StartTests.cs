/*
 * One test boots in-process up to the main panel; the other runs this assembly as a separate host
 * process without the static data and checks that it fails.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheBootObjectStartsTheGameUpToTheMainPanel()
    {
        GameRun.Restart();
        Assert.False(File.Exists(Application.streamingAssetsPath + "/cpc.json"));   // optional: the start goes on without it
        Assert.True(GameRun.Boot());
        Assert.NotNull(BaseIncGameController.ins);
        Assert.Equal("S101", BaseIncGameController.ins.gameObject.name);
        Assert.NotNull(Object.FindObjectOfType<S1>());
        Assert.Contains("SettingBtn [btn]", EngineHost.PrintScreen());
    }

    [Fact]
    public void WithoutTheStaticDataTheManagersStopWithTheirTimeoutError()
    {
        // the host program started where Assets holds the views but no StreamingAssets/Protos
        string where = GameRun.NewDataDir();
        Directory.CreateDirectory(Path.Combine(where, "Assets"));
        // The link gives the host the project's Resources folder without a copy, so only the
        // static data is absent.
        Directory.CreateSymbolicLink(Path.Combine(where, "Assets", "Resources"), Application.dataPath + "/Resources");
        // The host is this test assembly run by dotnet exec, with a new data folder as its
        // argument.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "exec " + typeof(Scenes).Assembly.Location + " " + GameRun.NewDataDir())
        {
            WorkingDirectory = where, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true
        };
        using Process host = Process.Start(start);
        // Closing standard input at once leaves the host no input, so it runs to its end.
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd() + host.StandardError.ReadToEnd();
        host.WaitForExit();
        // Exit code 1 with both messages means the static data manager's start timed out and the
        // main panel never came.
        Assert.Equal(1, host.ExitCode);
        Assert.Contains("PririTo.StaticProtoDataManager Init cost too much time", output);
        Assert.Contains("The main panel did not show", output);
    }
}
