/// <summary>
/// 音频管理器接口
/// </summary>
public interface IAudioManager : IMgr
{
    void PlayMusic(string name, float v);

    void StopMusic(string name);

    /// <summary>
    /// PlaySound is the only member with an optional argument: autoDestroy, which defaults to true.
    /// </summary>
    void PlaySound(string name, float v, bool autoDestroy = true);

    void SetVol(float v);

    float GetVol();

    void SetEnable(bool flag);
}
