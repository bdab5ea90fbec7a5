using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;
using static LevelScene;

// The quest list on the main panel, its titles and the quest gift, from the start.
public class QuestTests
{
    const string Left = "UIRoot/MainGamePanel/Root/Top/Left/";

    static GameObject Ui(string path) => GameObject.Find("UIRoot").transform.Find(path.Substring(7)).gameObject;

    // The quest list as shown: its title, then each shown row's text, "+" where ticked done.
    static string Shown()
    {
        Transform bg = Ui(Left + "Quest/Bg").transform;
        if (!bg.gameObject.activeInHierarchy) return "";
        string s = bg.Find("Title/Txt").GetComponent<UnityEngine.UI.Text>().text;
        for (int i = 0; i < bg.childCount; i++)
            if (bg.GetChild(i).GetComponent<QuestItemCom>() is QuestItemCom q && q.gameObject.activeSelf)
                s += "|" + q.desTxt.text + (q.doGo.activeSelf ? "+" : "");
        return s;
    }

    static string Expect(int title, params string[] rows) => Mgr.localizationMgr.GetStr("QuestTitle_" + title)
        + string.Concat(rows.Select(r => "|" + Mgr.localizationMgr.GetStr("Quest_" + r.TrimEnd('+')) + (r.EndsWith("+") ? "+" : "")));

    // The game started over a save at this level, quest title and gift count.
    static string BootWith(int level, int title, int gifts = 0)
    {
        return BootSaved(p =>
        {
            p.SetLevel(level);
            p.ChangeWorld();
            p.GetQuestInfo().CurQuestTitle = title;
            p.SetUnlockQuestPlayerIndex(gifts);
        });
    }

    // ---- quests ----

    [Fact]
    public void TheFirstTitlesQuestsTickOffInTheLevelOpenTheNextTitleAndComeBackAfterARestart()
    {
        string dir = GameRun.Restart();
        Assert.True(GameRun.Boot());
        Assert.Equal("农场起步|开始收集牛奶|解锁牛奶机", Shown());

        Transform pile = GameObject.Find("StartMilkBox").transform;
        for (int i = 0; i < 8; i++) MilkBox(new Vector3(0, 0, 2), pile);
        GameObject machine = new GameObject("MilkMachiem");
        machine.SetActive(false);
        GameObject station = new GameObject("StartOpenMilkUse");
        station.transform.position = new Vector3(0, 0, 6);
        station.AddComponent<BoxCollider>().isTrigger = true;
        station.AddComponent<StartOpenMilkUse>().MilkMachiem = machine;
        EngineHost.Run(10);

        WalkTo(new Vector3(0, 0, 2));   // picking up milk: "start collecting milk" done
        EngineHost.Run(30);
        Assert.Equal(Expect(0, "1+", "2"), Shown());
        WalkTo(new Vector3(0, 0, 6));   // the milk opens the milk machine: the title is done
        EngineHost.Run(120);
        Assert.True(machine.activeSelf);
        Assert.Equal(Expect(1, "3", "4"), Shown());
        Assert.Equal(1, DataStatic.player.GetQuestInfo().CurQuestTitle);
        EvtDispatcher.Trigger(Events.OnTruckUseFinish);   // the truck quest done, the cows' not yet

        EngineHost.RaiseApplicationFocus(false);   // the game saves PlayerInfo, its quests inside
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.Equal(Expect(1, "3", "4+"), Shown());   // a done quest stays done
        EvtDispatcher.Trigger(Events.OnAddCow, new Vector3(1, 0, 1));
        Assert.Equal(2, DataStatic.player.GetQuestInfo().CurQuestTitle);
    }

    [Fact]
    public void AQuestCountsOnlyItsOwnEventOrStateAndTheTitlesStopAtTheLevelsCap()
    {
        BootWith(1, 1);
        Assert.Equal(Expect(1, "3", "4"), Shown());
        EvtDispatcher.Trigger(Events.OnGetBaseBox);   // no quest of this title
        EvtDispatcher.Trigger(Events.OnOpenMilkMachiem);
        Assert.Equal(Expect(1, "3", "4"), Shown());
        EvtDispatcher.Trigger(Events.OnAddCow, new Vector3(1, 0, 1));   // as a stall opening raises it
        Assert.Equal(Expect(1, "3+", "4"), Shown());
        EvtDispatcher.Trigger(Events.OnTruckUseFinish);
        Assert.Equal(2, DataStatic.player.GetQuestInfo().CurQuestTitle);   // AppStatic.QuestLimitIndex[1]
        Assert.False(Ui(Left + "Quest").activeSelf);
        Assert.True(QuestHandler.GetAllTaskFinish());

        BootWith(2, 3);   // "unlock the packager" needs tech level 2, not any tech level-up
        Assert.Equal(Expect(3, "7", "8"), Shown());
        DataStatic.player.SetUnlockLevel(1);
        Assert.Equal(Expect(3, "7", "8"), Shown());
        DataStatic.player.SetUnlockLevel(2);
        Assert.Equal(Expect(3, "7+", "8"), Shown());
    }

    [Fact]
    public void TheListFoldsAfterFiveSecondsFromLevelFourAndATapOpensIt()
    {
        BootWith(4, 9, 1);
        float shown = Time.time;   // the panel started before, under the loading screen
        Wait(4.9f - shown);
        Assert.Equal(Expect(9, "19", "20"), Shown());
        Wait(shown + 5.1f - Time.time);
        Assert.Equal(Mgr.localizationMgr.GetStr("QuestTitle_9"), Shown());
        Assert.True(Ui(Left + "Quest/downArrow").activeSelf);
        Assert.False(Ui(Left + "Quest/upArrow").activeSelf);
        Tap(Left + "Quest/Bg");
        Assert.Equal(Expect(9, "19", "20"), Shown());
        Assert.True(Ui(Left + "Quest/upArrow").activeSelf);

        BootWith(3, 7);   // up to level 3 it stays open, without arrows, and a tap does nothing
        Wait(6);
        Assert.Equal(Expect(7, "15", "16", "17"), Shown());
        Assert.False(Ui(Left + "Quest/upArrow").activeSelf || Ui(Left + "Quest/downArrow").activeSelf);
        Assert.False(EngineHost.TapUI(Left + "Quest/Bg"));
    }

    // ---- the quest gift ----

    [Fact]
    public void TheQuestGiftGivesRole18FromLevelFourAndRole19FromLevelFive()
    {
        string dir = BootWith(4, 9);
        Assert.True(Ui(Left + "GiftBtn").activeSelf);
        Assert.Equal("", Shown());
        Tap(Left + "GiftBtn");
        Assert.Contains(18, DataStatic.player.GetUnlockRoleList());
        Assert.Equal(Mgr.localizationMgr.GetStr("Worker_Role18"), Mgr.uiMgr.Get<GetCharacterPanel>().m_panel.NameTxt.text);
        Assert.False(Ui(Left + "GiftBtn").activeSelf);
        Assert.Equal(Expect(9, "19", "20"), Shown());
        EngineHost.RaiseApplicationFocus(false);
        GameRun.Restart(dir);
        Assert.True(GameRun.Boot());
        Assert.False(Ui(Left + "GiftBtn").activeSelf);
        Assert.Equal(Expect(9, "19", "20"), Shown());
        Assert.Contains(18, DataStatic.player.GetUnlockRoleList());

        BootWith(4, 11, 1);   // the second gift waits for level 5
        Assert.False(Ui(Left + "GiftBtn").activeSelf);
        BootWith(5, 11, 1);
        Tap(Left + "GiftBtn");
        Assert.Equal(Mgr.localizationMgr.GetStr("Worker_Role19"), Mgr.uiMgr.Get<GetCharacterPanel>().m_panel.NameTxt.text);
        Assert.Contains(19, DataStatic.player.GetUnlockRoleList());
        Assert.False(Ui(Left + "GiftBtn").activeSelf);
        Assert.Equal(Expect(11, "23", "24", "25"), Shown());
    }
}
