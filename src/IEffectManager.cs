/*
 * Spawns named effects at positions, with duation defaulting to 2, and destroys them on request.
 */
using UnityEngine;

/// <summary>
/// 特效管理器接口
/// </summary>
public interface IEffectManager : IMgr
{
    GameObject CreateEffect(string name, Vector3 pos, bool autoDestroy, float duation = 2f);

    void DestroyEffect(GameObject obj);
}
