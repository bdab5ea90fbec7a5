/*
 * Stores string records as an ordered list of key-value pairs, searched linearly by key.
 */
using System.Collections.Generic;

public class RecordInfo : BaseSaveInfo {
    public override void InitDefault() {
    }

    public List<RecordData> datas = new List<RecordData>();

    public bool HasKey(string key) {
        for(int i = 0; i < datas.Count; i++) {
            if(datas[i].m_key.Equals(key)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first match's value, or null when the key is absent.
    /// </summary>
    public string GetKey(string key) {
        for(int i = 0; i < datas.Count; i++) {
            if(datas[i].m_key.Equals(key)) {
                return datas[i].m_value;
            }
        }
        return null;
    }

    /// <summary>
    /// Updates the first matching entry or appends a new one, so keys added through this method
    /// stay unique.
    /// </summary>
    public void SetKey(string key, string value) {
        for(int i = 0; i < datas.Count; i++) {
            if(datas[i].m_key.Equals(key)) {
                datas[i].m_value = value;
                return;
            }
        }
        datas.Add(new RecordData() {
            m_key = key,
            m_value = value
        });
    }

    /// <summary>
    /// Removes only the first match; a missing key is ignored.
    /// </summary>
    public void DeleteKey(string key) {
        for(int i = 0; i < datas.Count; i++) {
            if(datas[i].m_key.Equals(key)) {
                datas.RemoveAt(i);
                return;
            }
        }
    }

}

public class RecordData {
    public string m_key;
    public string m_value;
}
