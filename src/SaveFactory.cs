/*
 * Maps a save type to its file under Application.persistentDataPath.
 */
using System;
using PririTo;
using UnityEngine;

public class SaveFactory {
    public virtual string GetPath<T>() {
        if(typeof(T) == typeof(PlayerInfo)) {
            return Application.persistentDataPath + "/playerinfo.sav";
        }else if(typeof(T) == typeof(SettingInfo)) {
            return Application.persistentDataPath + "/setting.sav";
        }else if(typeof(T) == typeof(PlayerRecordInfo)) {
            return Application.persistentDataPath + "/playerrecord.sav";
        } else {
            // Only PlayerInfo, SettingInfo and PlayerRecordInfo have a path; any other type
            // throws. GetPath is virtual, so a subclass can add mappings.
            throw new Exception("No path for this type:" + typeof(T));
        }
    }
}
