// The debug and tool parts: the localization key list, the red-point test driver and the
// mesh merge, opened through UIManager from the start or built as a scene holds them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ToolTests
{
    static Transform UI(string path) => GameObject.Find("UIRoot").transform.Find(path);

    // One row per localization key, key and text (line breaks shown as \n), under the hidden
    // template; the list scrolls back to its top once laid out; Exit closes it.
    [Fact]
    public void TheLocalizationTestPanelListsEveryKey()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        TestLocalizationPanel panel = Mgr.uiMgr.Add<TestLocalizationPanel>();
        panel.m_panel.scrollRect.verticalNormalizedPosition = 0;
        EngineHost.Run(10);
        var rows = panel.m_panel.layoutGroup.GetComponentsInChildren<TestLocalizationItemCom>().Where(r => r.gameObject != panel.m_panel.SelectItem).ToList();
        Dictionary<string, string> texts = Mgr.localizationMgr.GetCurDic();
        int keys = System.IO.File.ReadLines(Application.dataPath + "/Resources/Localization/zh.txt").Count(l => l.Contains('='));
        Assert.Equal(keys, rows.Count);
        Assert.Equal(texts.Keys, rows.Select(r => r.TitleTxt.text));
        Assert.Equal(texts.Values.Select(v => v.Replace("\n", "\\n")), rows.Select(r => r.ContentTxt.text));
        Assert.Contains(rows, r => r.TitleTxt.text == "Common_Continue" && r.ContentTxt.text == "继续");
        Assert.False(panel.m_panel.SelectItem.activeSelf);
        Assert.Equal(1, panel.m_panel.scrollRect.verticalNormalizedPosition);
        Assert.True(EngineHost.TapUI("TestLocalizationPanel/Root/ExitBtn"));
        EngineHost.Run(1);
        Assert.Null(Mgr.uiMgr.Get<TestLocalizationPanel>());
        Assert.Null(UI("TestLocalizationPanel"));
    }

    // RedPointTest at its start clears every point it is given, then lights its own one: that
    // point and its parent show their dots, the others not.
    [Fact]
    public void TheRedPointTestLightsItsPointAfterClearingAll()
    {
        GameRun.Restart();
        Assert.True(GameRun.Boot());
        var points = new List<RedPointCom>();
        Transform parent = UI("MainGamePanel/Root");
        foreach (string path in new[] { "mail", "mail/friend", "shop" })
        {
            GameObject go = new GameObject(path.Split('/').Last(), typeof(RectTransform));
            go.SetActive(false);
            go.transform.SetParent(path == "mail/friend" ? points[0].transform : parent, false);
            go.AddComponent<UnityEngine.UI.Image>();
            RedPointCom com = go.AddComponent<RedPointCom>();
            com.path = path;
            com.redPointGo = new GameObject("redPoint", typeof(RectTransform));   // shown in the scene
            com.redPointGo.transform.SetParent(go.transform, false);
            points.Add(com);
        }
        GameObject driver = new GameObject("RedPointTest");
        driver.SetActive(false);
        RedPointTest test = driver.AddComponent<RedPointTest>();
        test.allPoints = points;
        test.redPointCom = points[1];
        foreach (RedPointCom p in points) p.gameObject.SetActive(true);
        driver.SetActive(true);
        EngineHost.Run(1);
        Assert.Equal(new[] { true, true, false }, points.Select(p => p.redPointGo.activeSelf));
        Assert.True(RedPointHandler.IsNodeRed("mail") && !RedPointHandler.IsNodeRed("shop"));
    }

    // ExportMesh's merge (an editor tool; nothing in the game calls it): the meshes of a model's
    // parts combined, in world space, into one mesh on the model, drawn with the Koala material.
    [Fact]
    public void ExportMeshMergesAModelsMeshes()
    {
        GameRun.Restart();
        GameObject model = new GameObject("Koala");
        model.AddComponent<ExportMesh>();
        foreach (float x in new[] { 1f, 3f })
        {
            GameObject part = new GameObject("Part");
            part.transform.SetParent(model.transform, false);
            part.transform.localPosition = new Vector3(x, 0, 0);
            part.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up } };
        }
        EngineHost.Run(1);
        typeof(ExportMesh).GetMethod("MergeMesh", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { model });
        Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(3, 0, 0), new Vector3(3, 1, 0) },
            model.GetComponent<MeshFilter>().sharedMesh.vertices);
        Assert.Equal("Koala", model.GetComponent<MeshRenderer>().sharedMaterial.name);
    }
}
