/*
 * The game's sounds and background music on top of the base audio manager, switched and set by the
 * saved settings. The base's switch (SetEnable) is the sound switch; music has its own, and the
 * base's switch is lifted while a track starts, so music still plays with sounds off. One track
 * plays at a time: a new one stops the last, also when a new level's scene starts its own. Clips
 * load from Resources/Audio by name.
 */
public class GameAudioManager : PririTo.AudioManager
{
    private GameSaveManager saveMgr;
    private bool musicOn = true;
    private float volume = 1f;
    private string curMusic;

    public GameAudioManager(IAssetManager _assetMgr, GameSaveManager _saveMgr) : base(_assetMgr, _saveMgr)
    {
        saveMgr = _saveMgr;
    }

    public void InitSoundNMusic()
    {
        SettingInfo info = saveMgr.Load<SettingInfo>();
        volume = info.voiceAdjust;
        EnableSound(info.sound);
        EnableMusic(info.music);
    }

    public void EnableSound(bool flag)
    {
        SetEnable(flag);
    }

    public void EnableMusic(bool flag)
    {
        musicOn = flag;
        if (curMusic == null)
        {
            return;
        }
        if (flag)
        {
            PlayBGM(curMusic);
        }
        else
        {
            StopMusic(curMusic);
        }
    }

    public void SetVoiceAdjust(float v)
    {
        SettingInfo info = saveMgr.Load<SettingInfo>();
        info.voiceAdjust = v;
        saveMgr.Save(info);
        volume = v;
        SetVol(v);
    }

    public void PlayTap()
    {
        PlaySound("tap", volume);
    }

    public void PlayClick()
    {
        PlaySound("click", volume);
    }

    public void PlayCow()
    {
        PlaySound("cow", volume);
    }

    public void PlayBGM01()
    {
        PlayBGM("bgm_level1_1");
    }

    public void PlayBGM02()
    {
        PlayBGM("bgm_level2_1");
    }

    public void PlayBGM03()
    {
        PlayBGM("bgm_level3_1");
    }

    private void PlayBGM(string name)
    {
        if (curMusic != null && curMusic != name)
        {
            StopMusic(curMusic);
        }
        curMusic = name;
        if (!musicOn)
        {
            return;
        }
        bool soundOn = playSound;
        SetEnable(true);
        PlayMusic(name, volume);
        SetEnable(soundOn);
    }
}
