/// <summary>
/// Saved sound, music, vibration and shadow toggles plus a volume level; InitDefault turns all of
/// them on and sets voiceAdjust to 1.
/// </summary>
public class SettingInfo : BaseSaveInfo {
    public bool vibrate;
    public bool sound;
    public bool music;
    public bool shadow;
    public float voiceAdjust = 1;
    public override void InitDefault() {
        vibrate = true;
        sound = true;
        music = true;
        shadow = true;
		voiceAdjust = 1;
    }
}
