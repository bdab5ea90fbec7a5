/*
 * Provides the active string dictionary, lookups by key, and a font.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地化管理器接口
/// </summary>
public interface ILocalizationManager : IMgr
{
    Dictionary<string, string> GetCurDic();

    string GetStr(string k);

    Font GetFont();
}
