/*
 * Displays one quest row. Init writes the localized description keyed by the quest type number,
 * dims it to 60% white once the quest is finished and shows doGo only then. OnRefreshQuestUI
 * re-runs Init for the stored quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestItemCom : MonoBehaviour {

    public Text desTxt;
    public GameObject undoGo;
    public GameObject doGo;
    public BaseQuest curQuest;
    Color hemiColor;

    void Awake () {
        AddEvts ();
        // hemiColor is set here so it is ready before Init uses it.
        hemiColor = new Color (1, 1, 1, 0.6f);
    }

    /// <summary>
    /// Flag written by SetOpen; Init always sets it to true.
    /// </summary>
    bool isNone = true;
    public void Init (BaseQuest q) {
        curQuest = q;
        desTxt.text = Mgr.localizationMgr.GetStr ("Quest_" + System.Convert.ToInt32 (curQuest.questType));
        desTxt.color = curQuest.IsFinish () ? hemiColor : Color.white;
        doGo.gameObject.SetActive (curQuest.IsFinish ());
        SetOpen (true);
    }

    void AddEvts () {

    }

    void RemoveEvts () {

    }

    public void SetOpen (bool index) {
        isNone = index;
    }

    public bool GetOpen () {
        return isNone;
    }

    private void OnRefreshQuestUI (params object[] args) {
        if (curQuest != null) {
            Init (curQuest);
        }
    }

    void OnDestroy () {
        RemoveEvts ();
    }
}
