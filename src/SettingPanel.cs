/*
 * Runs the settings panel. Init loads the saved SettingInfo, applies vibration, sound, music and
 * shadow settings to the buttons, the audio manager and QualitySettings, copies them into static
 * flags and then wires the buttons. Each toggle flips its static flag, writes it into the
 * settings, saves them and reapplies them. In cheat builds, repeated taps on the title open a
 * debug section with time-scale, coin, box, ad and UI-hiding tools. Close removes the per-frame
 * corner-tap hook and the mask that Init added.
 */
using PririTo;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;

public class SettingPanel : UIObject
{
	public SettingPanelCom m_panel;

	private SettingInfo settingInfo;

	/// <summary>
	/// Static copies of the saved settings that outlive the panel; toggles flip these, so InitData
	/// must set them from the save first.
	/// </summary>
	public static bool vibrate;

	public static bool sound;

	public static bool music;

	public static bool shadow;

	public static bool spdx10 = false;

	/// <summary>
	/// Static so a hidden UI stays hidden after the panel closes and reopens.
	/// </summary>
	public static bool showUI = true;

	/// <summary>
	/// Countdown of title taps. Starting at 5, taps one to five bring it to 0, and the sixth makes
	/// it -1, which opens the cheat section.
	/// </summary>
	public int tryCheat = 5;

	/// <summary>
	/// When false, the privacy button is hidden and the grid is resized to 800 by 760.
	/// </summary>
	private bool isPrivacy = true;

	public override void Init()
	{
		base.Init();
		m_panel = m_go.GetComponent<SettingPanelCom>();
		// Paired with CloseMask in Close.
		Mgr.uiMgr.AddMask(this);
		InitData();
		InitCheat();
		AddListener();
	}

	private void InitData()
	{
		settingInfo = Mgr.saveMgr.Load<SettingInfo>();
		// These read settingInfo rather than the statics, so the saved state is applied before the
		// statics are copied.
		SetVibration();
		SetSound();
		SetMusic();
		SetShadow();
		vibrate = settingInfo.vibrate;
		sound = settingInfo.sound;
		music = settingInfo.music;
		shadow = settingInfo.shadow;
		// Set before AddListener runs, so this does not call OnSliderValueChange.
		m_panel.slider.normalizedValue = settingInfo.voiceAdjust;
		m_panel.PrivacyBtn.gameObject.SetActive(isPrivacy);
		if (!isPrivacy)
		{
			m_panel.GridImg.rectTransform.sizeDelta = new Vector2(800f, 760f);
		}
	}

	private void InitCheat()
	{
		m_panel.CheatRootGo.SetActive(false);
		m_panel.ShowUI.SetEnable(showUI);
	}

	private void SetVibration()
	{
		m_panel.VibrationOffBtn.gameObject.SetActive(!settingInfo.vibrate);
		m_panel.VibrationOnBtn.gameObject.SetActive(settingInfo.vibrate);
	}

	private void SetSound()
	{
		m_panel.SoundOffBtn.gameObject.SetActive(!settingInfo.sound);
		m_panel.SoundOnBtn.gameObject.SetActive(settingInfo.sound);
		Mgr.audioMgr.EnableSound(settingInfo.sound);
	}

	private void SetMusic()
	{
		m_panel.MusicOffBtn.gameObject.SetActive(!settingInfo.music);
		m_panel.MusicOnBtn.gameObject.SetActive(settingInfo.music);
		Mgr.audioMgr.EnableMusic(settingInfo.music);
	}

	private void SetShadow()
	{
		m_panel.ShadowOffBtn.gameObject.SetActive(!settingInfo.shadow);
		m_panel.ShadowOnBtn.gameObject.SetActive(settingInfo.shadow);
		// Switches only between Disable and All; any other shadow quality is left as it is in both
		// directions.
		if (settingInfo.shadow)
		{
			if (QualitySettings.shadows == ShadowQuality.Disable)
			{
				QualitySettings.shadows = ShadowQuality.All;
			}
		}
		else if (QualitySettings.shadows == ShadowQuality.All)
		{
			QualitySettings.shadows = ShadowQuality.Disable;
		}
	}

	private void AddListener()
	{
		m_panel.slider.onValueChanged.AddListener(OnSliderValueChange);
		m_panel.CloseBtn.onClick.AddListener(OnClickCloseBtn);
		m_panel.PrivacyBtn.onClick.AddListener(OnClickPrivacyBtn);
		m_panel.EmailBtn.onClick.AddListener(OnClickEmailBtn);
		// The title button only takes clicks in cheat builds.
		if (AppStatic.isCheat)
		{
			m_panel.TitleTxtBtn.enabled = true;
			m_panel.TitleTxtBtn.onClick.AddListener(OnClickTitleBtn);
		}
		m_panel.VibrationOffBtn.onClick.AddListener(OnClickVibration);
		m_panel.VibrationOnBtn.onClick.AddListener(OnClickVibration);
		m_panel.ShadowOffBtn.onClick.AddListener(OnClickShadow);
		m_panel.ShadowOnBtn.onClick.AddListener(OnClickShadow);
		m_panel.SoundOffBtn.onClick.AddListener(OnClickSound);
		m_panel.SoundOnBtn.onClick.AddListener(OnClickSound);
		m_panel.MusicOffBtn.onClick.AddListener(OnClickMusic);
		m_panel.MusicOnBtn.onClick.AddListener(OnClickMusic);
		m_panel.RestoreBtn.onClick.AddListener(OnClickRestore);
		m_panel.MoreMoneyBtn.onClick.AddListener(OnClickMoreMoneyBtn);
		m_panel.CheatCloseBtn.onClick.AddListener(OnClickCheatCloseBtn);
		m_panel.Spd1Btn.onClick.AddListener(OnClickSpd1);
		m_panel.Spd2Btn.onClick.AddListener(OnClickSpd2);
		m_panel.Spd3Btn.onClick.AddListener(OnClickSpd3);
		m_panel.Spd5Btn.onClick.AddListener(OnClickSpd5);
		m_panel.Spd10Btn.onClick.AddListener(OnClickSpd10);
		m_panel.MaxDebuggerBtn.onClick.AddListener(OnClickMaxDebugger);
		m_panel.VideoBtn.onClick.AddListener(OnClickVideo);
		m_panel.IntersitialBtn.onClick.AddListener(OnClickIntersitial);
		m_panel.ToggleUIBtn.onClick.AddListener(OnClickToggleUIBtn);
		m_panel.AddMilkBtn.onClick.AddListener(OnClickAddMilk);
		m_panel.AddPackageBtn.onClick.AddListener(OnClickAddPackage);
		m_panel.AddCheeseBtn.onClick.AddListener(OnClickAddCheese);
	}

	private void OnSliderValueChange(float value)
	{
		Mgr.audioMgr.SetVoiceAdjust(value);
	}

	private void OnClickVibration()
	{
		OnClickButton();
		vibrate = !vibrate;
		// Reloads before editing so the save keeps any fields written since Init.
		settingInfo = Mgr.saveMgr.Load<SettingInfo>();
		settingInfo.vibrate = vibrate;
		Mgr.saveMgr.Save(settingInfo);
		VibrationUtils.vibrate = vibrate;
		SetVibration();
	}

	private void OnClickShadow()
	{
		OnClickButton();
		shadow = !shadow;
		settingInfo.shadow = shadow;
		Mgr.saveMgr.Save(settingInfo);
		SetShadow();
	}

	private void OnClickSound()
	{
		OnClickButton();
		sound = !sound;
		settingInfo = Mgr.saveMgr.Load<SettingInfo>();
		settingInfo.sound = sound;
		Mgr.saveMgr.Save(settingInfo);
		SetSound();
	}

	private void OnClickMusic()
	{
		OnClickButton();
		music = !music;
		settingInfo = Mgr.saveMgr.Load<SettingInfo>();
		settingInfo.music = music;
		Mgr.saveMgr.Save(settingInfo);
		SetMusic();
	}

	private void OnClickRestore()
	{
		OnClickButton();
		// Restore runs only if the listener instance exists; its result is ignored.
		if (IAPListenerCom.inst != null)
		{
			IAPListenerCom.inst.Restore(delegate(bool success)
			{
			});
		}
	}

	private void OnClickTitleBtn()
	{
		tryCheat--;
		if (tryCheat < 0)
		{
			m_panel.CheatRootGo.SetActive(true);
			// Shows whether each ad type is loaded at the moment the section opens.
			m_panel.VideoStatusTxt.text = (Mgr.adMgr.IsRewardADReady(Const.RV_ID) ? "Ready" : "Not ready");
			m_panel.IntersitialTxt.text = (Mgr.adMgr.IsInterstitialADReady(Const.INT_ID) ? "Ready" : "Not ready");
		}
	}

	private void OnClickMoreMoneyBtn()
	{
		// Vector3.zero is passed as the coin effect position.
		DataStatic.player.SetCoin((DataStatic.player.GetCoin() + 1000), true, Vector3.zero);
	}

	private void OnClickToggleUIBtn()
	{
		showUI = !showUI;
		Mgr.uiMgr.GetUIRoot().SetActive(showUI);
		if (!showUI)
		{
			// Removing before adding keeps the per-frame hook from being registered twice.
			SupportBehavior.inst.m_onUpdate.Remove(OnOpenUITest);
			SupportBehavior.inst.m_onUpdate.Add(OnOpenUITest);
		}
	}

	private void OnClickAddMilk()
	{
		BasePlayerCtrl basePlayerCtrl = UnityEngine.Object.FindObjectOfType<BasePlayerCtrl>();
		if (basePlayerCtrl)
		{
			basePlayerCtrl.AddBaseBox();
		}
	}

	private void OnClickAddPackage()
	{
		BasePlayerCtrl basePlayerCtrl = UnityEngine.Object.FindObjectOfType<BasePlayerCtrl>();
		if (basePlayerCtrl)
		{
			basePlayerCtrl.AddPackageBox();
		}
	}

	private void OnClickAddCheese()
	{
		// Cheese boxes are added only from level 3 up.
		if (DataStatic.player.GetLevel() < 3)
		{
			return;
		}
		BasePlayerCtrl basePlayerCtrl = UnityEngine.Object.FindObjectOfType<BasePlayerCtrl>();
		if (basePlayerCtrl)
		{
			basePlayerCtrl.AddCheeseBox();
		}
	}

	private void OnOpenUITest()
	{
		// Input origin is bottom-left, so this is a click in the top-right 200 by 200 pixel
		// corner. For example, on a 1080 by 1920 screen it needs x above 880 and y above 1720.
		if (Input.GetMouseButtonDown(0) && Input.mousePosition.x > (float)(Screen.width - 200) && Input.mousePosition.y > (float)(Screen.height - 200))
		{
			OnClickToggleUIBtn();
		}
	}

	private void OnClickCheatCloseBtn()
	{
		m_panel.CheatRootGo.SetActive(false);
	}

	private void OnClickSpd1()
	{
		AppStatic.GameTimeScale = 1f;
		// Time.timeScale also scales WaitForSeconds delays and deltaTime-driven motion.
		Time.timeScale = AppStatic.GameTimeScale;
	}

	private void OnClickSpd2()
	{
		AppStatic.GameTimeScale = 2f;
		Time.timeScale = AppStatic.GameTimeScale;
	}

	private void OnClickSpd3()
	{
		AppStatic.GameTimeScale = 3f;
		Time.timeScale = AppStatic.GameTimeScale;
	}

	private void OnClickSpd5()
	{
		AppStatic.GameTimeScale = 5f;
		Time.timeScale = AppStatic.GameTimeScale;
	}

	private void OnClickSpd10()
	{
		AppStatic.GameTimeScale = 10f;
		Time.timeScale = AppStatic.GameTimeScale;
	}

	private void OnClickMaxDebugger()
	{
	}

	private void OnClickVideo()
	{
		if (Mgr.adMgr.IsRewardADReady(Const.RV_ID))
		{
			Mgr.adMgr.ShowRewardAD("VIP", "", delegate(bool watched)
			{
				// Shows True or False depending on whether the ad was watched.
				m_panel.VideoStatusTxt.text = watched.ToString();
			});
		}
		else
		{
			m_panel.VideoStatusTxt.text = "not ready";
		}
	}

	private void OnClickIntersitial()
	{
		if (Mgr.adMgr.IsInterstitialADReady(Const.INT_ID))
		{
			Mgr.adMgr.ShowInterstitialAD(Const.INT_ID);
		}
		else
		{
			m_panel.IntersitialTxt.text = "not ready";
		}
	}

	private void RemoveListener()
	{
		m_panel.slider.onValueChanged.RemoveListener(OnSliderValueChange);
		m_panel.CloseBtn.onClick.RemoveListener(OnClickCloseBtn);
		m_panel.PrivacyBtn.onClick.RemoveListener(OnClickPrivacyBtn);
		m_panel.VibrationOffBtn.onClick.RemoveListener(OnClickVibration);
		m_panel.VibrationOnBtn.onClick.RemoveListener(OnClickVibration);
		m_panel.SoundOffBtn.onClick.RemoveListener(OnClickSound);
		m_panel.SoundOnBtn.onClick.RemoveListener(OnClickSound);
		m_panel.MusicOffBtn.onClick.RemoveListener(OnClickMusic);
		m_panel.MusicOnBtn.onClick.RemoveListener(OnClickMusic);
		m_panel.EmailBtn.onClick.RemoveListener(OnClickEmailBtn);
	}

	private void OnClickPrivacyBtn()
	{
		// Asks the native Android side to show the privacy page; nothing happens if no receiver
		// component is in the scene.
		OppoMessageReceiverCom oppoMessageReceiverCom = UnityEngine.Object.FindObjectOfType<OppoMessageReceiverCom>();
		if (oppoMessageReceiverCom != null)
		{
			oppoMessageReceiverCom.SendMessageToAndroid("ShowPrivacy", "");
		}
	}

	private void OnClickEmailBtn()
	{
		// Opens the device mail client through a mailto link.
		Application.OpenURL("mailto:support@mail.example");
	}

	private void OnClickCloseBtn()
	{
		OnClickButton();
		Mgr.uiMgr.Close<SettingPanel>(true, false);
	}

	private void OnClickButton()
	{
		VibrationUtils.Vibrate(0.1f);
		Mgr.audioMgr.PlayTap();
	}

	/// <summary>
	/// After this the corner tap no longer toggles the UI root, whatever state it was left in.
	/// </summary>
	public override void Close()
	{
		SupportBehavior.inst.m_onUpdate.Remove(OnOpenUITest);
		Mgr.uiMgr.CloseMask(this);
		base.Close();
	}
}
