/*
 * Drives a floating UI bubble, pinned to a target transform, that lists what an object still needs
 * (milk, package, feed, cheese, money, egg, cake, fish). SetProgress takes a BoxNeedInfo, stores
 * its id, scale settings and target, places the bubble and calls OpenBox. OpenBox runs again
 * whenever an OnChangeBoxNeed event carries the same Id. Player enter and exit events for this id
 * animate scaleAddIndex between 0.6 and 1 and, once the rewarded tech button is enabled, scale
 * that button in and out. Update follows the target every frame until an OnDestroyBubble event
 * with this id destroys the object.
 */
using System.Collections;
using PririTo;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoxNeedCom : MonoBehaviour
{
	private BoxNeedInfo info;

	public GameObject MilkBox;

	public Text MilkText;

	public GameObject MilkFinishImg;

	public GameObject PackageBox;

	public Text PackageText;

	public GameObject PackageFinishImg;

	public GameObject PackageDoubtImg;

	public GameObject FeedBox;

	public Text FeedText;

	public GameObject CheeseBox;

	public Text CheeseText;

	public GameObject CheeseFinishImg;

	public GameObject CheeseDoubtImg;

	public GameObject MoneyBox;

	public Text MoneyText;

	public GameObject MoneyFinishImg;

	public GameObject EggBox;

	public Text EggText;

	public GameObject EggFinishImg;

	public GameObject CakeBox;

	public Text CakeText;

	public GameObject CakeFinishImg;

	public GameObject FishBox;

	public Text FishText;

	public GameObject FishFinishImg;

	public GameObject MachiemRoot;

	public Transform TechLevelUpToot;

	public Button TechLevelUpButton;

	public Vector3 realPos;

	private Vector3 cameraPos;

	private float startTime;

	public Transform targetTrans;

	public Vector3 offset;

	private float scaleIndex = 1f;

	private float originScaleIndex = 1f;

	public bool changeScale = true;

	private bool isFinish;

	private Camera cameraMain;

	private float maxCameraZoom = 30f;

	private float minCameraZoom = 8f;

	public int id;

	/// <summary>
	/// Proximity multiplier on the bubble scale. It starts shrunk at 0.6, rises toward 1 while the
	/// player is inside and falls back to 0.6 on exit. With scaleIndex 1.5 the scale runs from 0.9
	/// to 1.5.
	/// </summary>
	private float scaleAddIndex = 0.6f;

	/// <summary>
	/// Text colour for a package or cheese row whose producing machine is not found in the scene.
	/// </summary>
	private Color redColor = new Color(0.8392157f, 0.14509805f, 0.14509805f);

	/// <summary>
	/// Latches true the first time OpenBox sees RVToLevelUp. It gates the tech button scale
	/// animations and makes CloseAllMachiemIcon leave the last MachiemRoot child alone.
	/// </summary>
	private bool isStartOpenMachime;

	private Coroutine enterCoroutine;

	private Coroutine exitCoroutine;

	private Coroutine enterTechCoroutine;

	private Coroutine exitTechCoroutine;

	/// <summary>
	/// Current scale of TechLevelUpToot, clamped to 0..1 when applied. It starts at 0, so the
	/// button stays invisible until the player enters.
	/// </summary>
	private float techLevelButtonAddIndex;

	/// <summary>
	/// Each subscription here is paired with a RemoveListener in OnDestroy; a handler added here
	/// must be removed there too.
	/// </summary>
	public void Awake()
	{
		EvtDispatcher.AddListener(Events.OnChangeBoxNeed, OnChangeBoxNeed);
		EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
		EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
		EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
		EvtDispatcher.AddListener(Events.OnTurnBlack, OnTurnBlack);
		EvtDispatcher.AddListener(Events.OnNoAdStateChange, OnNoAdStateChange);
	}

	private void OnDestroy()
	{
		EvtDispatcher.RemoveListener(Events.OnChangeBoxNeed, OnChangeBoxNeed);
		EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
		EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
		EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
		EvtDispatcher.RemoveListener(Events.OnTurnBlack, OnTurnBlack);
		EvtDispatcher.RemoveListener(Events.OnNoAdStateChange, OnNoAdStateChange);
	}

	/// <summary>
	/// args[0] must be a BoxNeedInfo. Only updates whose Id matches this bubble redraw it.
	/// </summary>
	private void OnChangeBoxNeed(object[] args)
	{
		BoxNeedInfo boxNeedInfo = (BoxNeedInfo)args[0];
		if (boxNeedInfo.Id == id)
		{
			OpenBox(boxNeedInfo);
		}
	}

	/// <summary>
	/// args[0] is a machine name. For "PackageMachiem" or "CheeseMachine" it applies the normal
	/// look OpenBox uses when that machine exists: black count, doubt image hidden and sibling
	/// "icon" shown.
	/// </summary>
	private void OnTurnBlack(object[] args)
	{
		string machineName = (string)args[0];
		if (machineName == "PackageMachiem")
		{
			PackageText.color = Color.black;
			PackageDoubtImg.SetActive(false);
			PackageFinishImg.transform.parent.Find("icon").gameObject.SetActive(true);
		}
		if (machineName == "CheeseMachine")
		{
			CheeseText.color = Color.black;
			CheeseDoubtImg.SetActive(false);
			CheeseFinishImg.transform.parent.Find("icon").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Repeats the layout change SetProgress makes at setup when the shop reports HasNoad. It hides
	/// the first child under the button's first child and moves the second child to anchored
	/// position (0, 7.8).
	/// </summary>
	private void OnNoAdStateChange(object[] args)
	{
		if (DataStatic.shop.HasNoad())
		{
			TechLevelUpButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			TechLevelUpButton.transform.GetChild(0).GetChild(1).GetComponent<RectTransform>()
				.anchoredPosition = new Vector2(0f, 7.8f);
		}
	}

	/// <summary>
	/// args[0] is the id to remove. isFinish stops Update from rescaling in the frame left before
	/// Unity carries out the deferred Destroy.
	/// </summary>
	private void OnDestroyInfluence(object[] args)
	{
		if ((int)args[0] == id && base.gameObject)
		{
			isFinish = true;
			if (base.gameObject)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}

	/// <summary>
	/// Stops any running shrink before starting the grow, so the two do not both change
	/// scaleAddIndex. The tech button animates too, but only after RVToLevelUp has been seen.
	/// </summary>
	private void OnPlayerEnter(object[] args)
	{
		if ((int)args[0] != id)
		{
			return;
		}
		if (exitCoroutine != null)
		{
			StopCoroutine(exitCoroutine);
		}
		enterCoroutine = StartCoroutine(AddScaleAddIndex());
		if (isStartOpenMachime)
		{
			if (exitTechCoroutine != null)
			{
				StopCoroutine(exitTechCoroutine);
			}
			enterTechCoroutine = StartCoroutine(AddTechScaleAddIndex());
		}
	}

	private void OnPlayerExit(object[] args)
	{
		if ((int)args[0] != id)
		{
			return;
		}
		if (enterCoroutine != null)
		{
			StopCoroutine(enterCoroutine);
		}
		exitCoroutine = StartCoroutine(RemoveScaleAddIndex());
		if (isStartOpenMachime)
		{
			if (enterTechCoroutine != null)
			{
				StopCoroutine(enterTechCoroutine);
			}
			exitTechCoroutine = StartCoroutine(RemoveTechScaleAddIndex());
		}
	}

	/// <summary>
	/// Raises scaleAddIndex by elapsed time each frame, so from 0.6 it reaches 1 in about 0.4
	/// seconds. The last step can land slightly above 1, since nothing clamps it.
	/// </summary>
	private IEnumerator AddScaleAddIndex()
	{
		while (scaleAddIndex < 1f)
		{
			scaleAddIndex += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Mirror of AddScaleAddIndex, lowering the value toward 0.6 at the same rate.
	/// </summary>
	private IEnumerator RemoveScaleAddIndex()
	{
		while (scaleAddIndex > 0.6f)
		{
			scaleAddIndex -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Grows the tech button at twice real time, so 0 to 1 takes about 0.5 seconds. Clamp01 keeps
	/// the applied scale within 0..1 even when the counter overshoots.
	/// </summary>
	private IEnumerator AddTechScaleAddIndex()
	{
		while (techLevelButtonAddIndex < 1f)
		{
			techLevelButtonAddIndex += Time.deltaTime * 2f;
			TechLevelUpToot.localScale = Vector3.one * Mathf.Clamp01(techLevelButtonAddIndex);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Shrinks the button back to zero at the same doubled rate.
	/// </summary>
	private IEnumerator RemoveTechScaleAddIndex()
	{
		while (techLevelButtonAddIndex > 0f)
		{
			techLevelButtonAddIndex -= Time.deltaTime * 2f;
			TechLevelUpToot.localScale = Vector3.one * Mathf.Clamp01(techLevelButtonAddIndex);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Setup entry point. id and the scale settings are set before SetPosAndDuration runs
	/// ResetScale, and OpenBox runs last. The click listener is added on every call.
	/// </summary>
	public void SetProgress(BoxNeedInfo minfo)
	{
		info = minfo;
		id = info.Id;
		changeScale = info.ChangeScale;
		scaleIndex = info.ScaleIndex;
		originScaleIndex = scaleIndex;
		if (DataStatic.shop.HasNoad())
		{
			TechLevelUpButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			TechLevelUpButton.transform.GetChild(0).GetChild(1).GetComponent<RectTransform>()
				.anchoredPosition = new Vector2(0f, 7.8f);
		}
		TechLevelUpButton.onClick.AddListener(OnClickTechLevel);
		SetPosAndDuration(info.Target, info.Offset);
		OpenBox(info);
	}

	/// <summary>
	/// Shows the object and places it at once. cameraMain is assigned before ResetScale because
	/// ResetScale does nothing while it is unset; ResetPos reads Camera.main directly.
	/// </summary>
	public void SetPosAndDuration(Transform trans, Vector3 ost)
	{
		targetTrans = trans;
		offset = ost;
		base.gameObject.SetActive(true);
		ResetPos();
		cameraMain = Camera.main;
		ResetScale();
	}

	/// <summary>
	/// Shows a rewarded ad. Only when the ad reports watched does this force a tech level-up, hide
	/// the button and schedule its return. A declined or failed ad changes nothing.
	/// </summary>
	private void OnClickTechLevel()
	{
		Mgr.adMgr.ShowRewardAD("adunlocktech", "unlocktech", delegate(bool isWatched)
		{
			if (isWatched)
			{
				EvtDispatcher.Trigger(Events.OnForceTechLevelUp);
				TechLevelUpButton.gameObject.SetActive(false);
				StartCoroutine(LateOpenTechButton());
			}
		});
	}

	/// <summary>
	/// Re-shows the button after 180 seconds of scaled game time. The coroutine belongs to this
	/// component, so it ends if the bubble is destroyed first.
	/// </summary>
	private IEnumerator LateOpenTechButton()
	{
		yield return new WaitForSeconds(180f);
		TechLevelUpButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each resource row follows one rule: the row shows when its flag is set and its count is at
	/// least 0. A positive count shows the number, zero swaps it for the finish image, and a
	/// negative count or cleared flag hides the row and its finish image. For example, PackageCount
	/// 3 shows "3", 0 shows the finish mark and -1 hides the row.
	/// </summary>
	public void OpenBox(BoxNeedInfo info)
	{
		if (info.Base && info.BaseCount >= 0)
		{
			if (!MilkBox.activeSelf)
			{
				MilkText.gameObject.SetActive(true);
				MilkBox.SetActive(true);
			}
			MilkText.text = info.BaseCount.ToString();
			MilkText.gameObject.SetActive(info.BaseCount > 0);
			MilkFinishImg.SetActive(info.BaseCount == 0);
		}
		else if (MilkBox.activeSelf)
		{
			MilkFinishImg.SetActive(false);
			MilkBox.SetActive(false);
		}
		if (info.Package && info.PackageCount >= 0)
		{
			if (!PackageBox.activeSelf)
			{
				PackageText.gameObject.SetActive(true);
				PackageBox.SetActive(true);
			}
			PackageText.text = info.PackageCount.ToString();
			PackageText.gameObject.SetActive(info.PackageCount > 0);
			PackageFinishImg.SetActive(info.PackageCount == 0);
			// While no PackageMachiemCom exists in the scene, the package row turns red, shows its
			// doubt image and hides its icon. OnTurnBlack applies the normal look without a full
			// redraw.
			if (Object.FindObjectOfType<PackageMachiemCom>() == null)
			{
				PackageText.color = redColor;
				PackageDoubtImg.SetActive(true);
				PackageFinishImg.transform.parent.Find("icon").gameObject.SetActive(false);
			}
			else
			{
				PackageText.color = Color.black;
				PackageDoubtImg.SetActive(false);
				PackageFinishImg.transform.parent.Find("icon").gameObject.SetActive(true);
			}
		}
		else if (PackageBox.activeSelf)
		{
			PackageFinishImg.SetActive(false);
			PackageBox.SetActive(false);
		}
		// Feed differs from the other rows: it needs a count above 0, has no finish image, and a
		// count of 0 hides the whole row.
		if (info.Feed && info.FeedCount > 0)
		{
			if (!FeedBox.activeSelf)
			{
				FeedBox.SetActive(true);
			}
			FeedText.text = info.FeedCount.ToString();
		}
		else if (FeedBox.activeSelf)
		{
			FeedBox.SetActive(false);
		}
		if (info.Cheese && info.CheeseCount >= 0)
		{
			if (!CheeseBox.activeSelf)
			{
				CheeseText.gameObject.SetActive(true);
				CheeseBox.SetActive(true);
			}
			CheeseText.text = info.CheeseCount.ToString();
			CheeseText.gameObject.SetActive(info.CheeseCount > 0);
			CheeseFinishImg.SetActive(info.CheeseCount == 0);
			// Cheese finds its machine by the exact object name "CheeseMachine", not by component
			// type as package does.
			if (GameObject.Find("CheeseMachine") == null)
			{
				CheeseText.color = redColor;
				CheeseDoubtImg.SetActive(true);
				CheeseFinishImg.transform.parent.Find("icon").gameObject.SetActive(false);
			}
			else
			{
				CheeseText.color = Color.black;
				CheeseDoubtImg.SetActive(false);
				CheeseFinishImg.transform.parent.Find("icon").gameObject.SetActive(true);
			}
		}
		else if (CheeseBox.activeSelf)
		{
			CheeseFinishImg.SetActive(false);
			CheeseBox.SetActive(false);
		}
		if (info.Money && info.MoneyCount >= 0)
		{
			if (!MoneyBox.activeSelf)
			{
				MoneyText.gameObject.SetActive(true);
				MoneyBox.SetActive(true);
			}
			// Money is formatted by StringUtils.GetNumStr instead of plain ToString.
			MoneyText.text = StringUtils.GetNumStr(info.MoneyCount);
			MoneyText.gameObject.SetActive(info.MoneyCount > 0);
			MoneyFinishImg.SetActive(info.MoneyCount == 0);
		}
		else if (MoneyBox.activeSelf)
		{
			MoneyFinishImg.SetActive(false);
			MoneyBox.SetActive(false);
		}
		if (info.Egg && info.EggCount >= 0)
		{
			if (!EggBox.activeSelf)
			{
				EggText.gameObject.SetActive(true);
				EggBox.SetActive(true);
			}
			EggText.text = info.EggCount.ToString();
			EggText.gameObject.SetActive(info.EggCount > 0);
			EggFinishImg.SetActive(info.EggCount == 0);
		}
		else if (EggBox.activeSelf)
		{
			EggFinishImg.SetActive(false);
			EggBox.SetActive(false);
		}
		if (info.Cake && info.CakeCount >= 0)
		{
			if (!CakeBox.activeSelf)
			{
				CakeText.gameObject.SetActive(true);
				CakeBox.SetActive(true);
			}
			CakeText.text = info.CakeCount.ToString();
			CakeText.gameObject.SetActive(info.CakeCount > 0);
			CakeFinishImg.SetActive(info.CakeCount == 0);
		}
		else if (CakeBox.activeSelf)
		{
			CakeFinishImg.SetActive(false);
			CakeBox.SetActive(false);
		}
		if (info.Fish && info.FishCount >= 0)
		{
			if (!FishBox.activeSelf)
			{
				FishText.gameObject.SetActive(true);
				FishBox.SetActive(true);
			}
			FishText.text = info.FishCount.ToString();
			FishText.gameObject.SetActive(info.FishCount > 0);
			FishFinishImg.SetActive(info.FishCount == 0);
		}
		else if (FishBox.activeSelf)
		{
			FishFinishImg.SetActive(false);
			FishBox.SetActive(false);
		}
		// MachiemIndex is 1-based. 0 only clears the icons; 2 clears them and shows child 1.
		MachiemRoot.SetActive(info.HaveMachiem);
		if (info.MachiemIndex > 0)
		{
			CloseAllMachiemIcon();
			MachiemRoot.transform.GetChild(info.MachiemIndex - 1).gameObject.SetActive(true);
		}
		else
		{
			CloseAllMachiemIcon();
		}
		// Runs once per bubble, and the root starts at scale 0 so it grows only when the player
		// enters. isStartOpenMachime is set after CloseAllMachiemIcon above, so this first call
		// still hides the last MachiemRoot child; later calls skip that child.
		if (info.RVToLevelUp && !isStartOpenMachime)
		{
			isStartOpenMachime = true;
			TechLevelUpToot.gameObject.SetActive(true);
			TechLevelUpButton.gameObject.SetActive(true);
			TechLevelUpToot.localScale = Vector3.zero;
		}
		// Without levels, only the offset is refreshed.
		if (!info.HaveLevel)
		{
			offset = info.Offset;
			return;
		}
		// The "Lv." badge goes on the first active row in the order milk, package, feed, cheese,
		// money, egg, cake, fish. Each row needs a "Level" child with its Text two levels down.
		// The chosen branch also hides badges a previous call may have left on some other rows.
		// Example: milk and package hidden, feed hidden, cheese active, LevelIndex 4 shows "Lv.4"
		// on cheese and hides any milk or package badge.
		if (MilkBox.activeSelf)
		{
			MilkBox.transform.Find("Level").gameObject.SetActive(true);
			MilkBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
			if (PackageBox.transform.Find("Level").gameObject.activeSelf)
			{
				PackageBox.transform.Find("Level").gameObject.SetActive(false);
			}
		}
		else if (PackageBox.activeSelf)
		{
			PackageBox.transform.Find("Level").gameObject.SetActive(true);
			PackageBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
			if (MilkBox.transform.Find("Level").gameObject.activeSelf)
			{
				MilkBox.transform.Find("Level").gameObject.SetActive(false);
			}
		}
		else if (FeedBox.activeSelf)
		{
			FeedBox.transform.Find("Level").gameObject.SetActive(true);
			FeedBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
		}
		else if (CheeseBox.activeSelf)
		{
			CheeseBox.transform.Find("Level").gameObject.SetActive(true);
			CheeseBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
			if (MilkBox.transform.Find("Level").gameObject.activeSelf)
			{
				MilkBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (PackageBox.transform.Find("Level").gameObject.activeSelf)
			{
				PackageBox.transform.Find("Level").gameObject.SetActive(false);
			}
		}
		else if (MoneyBox.activeSelf)
		{
			MoneyBox.transform.Find("Level").gameObject.SetActive(true);
			MoneyBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
			if (MilkBox.transform.Find("Level").gameObject.activeSelf)
			{
				MilkBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (PackageBox.transform.Find("Level").gameObject.activeSelf)
			{
				PackageBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (CheeseBox.transform.Find("Level").gameObject.activeSelf)
			{
				CheeseBox.transform.Find("Level").gameObject.SetActive(false);
			}
		}
		else if (EggBox.activeSelf)
		{
			EggBox.transform.Find("Level").gameObject.SetActive(true);
			EggBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
			if (MilkBox.transform.Find("Level").gameObject.activeSelf)
			{
				MilkBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (PackageBox.transform.Find("Level").gameObject.activeSelf)
			{
				PackageBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (CheeseBox.transform.Find("Level").gameObject.activeSelf)
			{
				CheeseBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (MoneyBox.transform.Find("Level").gameObject.activeSelf)
			{
				MoneyBox.transform.Find("Level").gameObject.SetActive(false);
			}
		}
		else if (CakeBox.activeSelf)
		{
			CakeBox.transform.Find("Level").gameObject.SetActive(true);
			CakeBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
			if (MilkBox.transform.Find("Level").gameObject.activeSelf)
			{
				MilkBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (PackageBox.transform.Find("Level").gameObject.activeSelf)
			{
				PackageBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (CheeseBox.transform.Find("Level").gameObject.activeSelf)
			{
				CheeseBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (MoneyBox.transform.Find("Level").gameObject.activeSelf)
			{
				MoneyBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (EggBox.transform.Find("Level").gameObject.activeSelf)
			{
				EggBox.transform.Find("Level").gameObject.SetActive(false);
			}
		}
		else if (FishBox.activeSelf)
		{
			FishBox.transform.Find("Level").gameObject.SetActive(true);
			FishBox.transform.Find("Level").GetChild(0).GetChild(0)
				.GetComponent<Text>()
				.text = "Lv." + info.LevelIndex;
			if (MilkBox.transform.Find("Level").gameObject.activeSelf)
			{
				MilkBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (PackageBox.transform.Find("Level").gameObject.activeSelf)
			{
				PackageBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (CheeseBox.transform.Find("Level").gameObject.activeSelf)
			{
				CheeseBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (MoneyBox.transform.Find("Level").gameObject.activeSelf)
			{
				MoneyBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (EggBox.transform.Find("Level").gameObject.activeSelf)
			{
				EggBox.transform.Find("Level").gameObject.SetActive(false);
			}
			if (CakeBox.transform.Find("Level").gameObject.activeSelf)
			{
				CakeBox.transform.Find("Level").gameObject.SetActive(false);
			}
		}
		// Stored last, so ResetPos uses the latest offset from the next frame on.
		offset = info.Offset;
	}

	/// <summary>
	/// Hides each active child of MachiemRoot. Once the tech button is enabled, the loop stops
	/// before the last child and leaves it as it is.
	/// </summary>
	private void CloseAllMachiemIcon()
	{
		for (int i = 0; i < MachiemRoot.transform.childCount; i++)
		{
			if (isStartOpenMachime && i == MachiemRoot.transform.childCount - 1)
			{
				break;
			}
			if (MachiemRoot.transform.GetChild(i).gameObject.activeSelf)
			{
				MachiemRoot.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Scale is recomputed every frame unless info cleared changeScale or the bubble is finishing.
	/// Position is recomputed only while realPos is non-zero.
	/// </summary>
	private void Update()
	{
		if (!isFinish && changeScale)
		{
			ResetScale();
		}
		if (realPos != Vector3.zero)
		{
			ResetPos();
		}
	}

	/// <summary>
	/// Scale is scaleIndex times scaleAddIndex, e.g. 1.2 × 0.6 = 0.72 while the player is away.
	/// </summary>
	private void ResetScale()
	{
		if (base.gameObject && cameraMain)
		{
			base.transform.localScale = Vector3.one * scaleIndex * scaleAddIndex;
		}
	}

	/// <summary>
	/// Projects the world point to screen pixels with the main camera, then back into world space
	/// through the UI camera, so the bubble sits over the target. Without a target, the last
	/// realPos is reused.
	/// </summary>
	private void ResetPos()
	{
		if (targetTrans != null)
		{
			realPos = targetTrans.position + offset;
		}
		cameraPos = Camera.main.WorldToScreenPoint(realPos);
		cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
		base.transform.position = cameraPos;
	}
}
