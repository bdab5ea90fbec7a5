/*
 * Adds string records, keyed by eRecord names, on top of the base save manager, holding one
 * RecordInfo that is loaded during Init before the base initialization runs.
 */
using PririTo;
using UnityEngine;

public class GameSaveManager : PririTo.SaveManager {
    private RecordInfo recordData;

    public GameSaveManager(ILoadManager _loadMgr, SaveFactory _saveFty) : base(_loadMgr, _saveFty) {

    }

    public override void Init() {
        this.InitData<RecordInfo>();
        this.recordData = this.Load<RecordInfo>();

        base.Init();
    }

    /// <summary>
    /// Calling any record method before Init throws, since recordData is still null.
    /// </summary>
    public bool HasRecord(eRecord key) {
        return recordData.HasKey(key.ToString());
    }

    public void SetRecord(eRecord key, string value) {
        this.recordData.SetKey(key.ToString(), value);
        this.Save<RecordInfo>(this.recordData);
    }

    public string GetValue(eRecord key) {
        return this.recordData.GetKey(key.ToString());
    }

    /// <summary>
    /// Unlike SetRecord, this does not call Save, so the removal stays in memory until the next
    /// Save of RecordInfo.
    /// </summary>
    public void DeleteKey(eRecord key) {
        this.recordData.DeleteKey(key.ToString());
    }

}
