/*
 * Shows a sale bubble that follows a world target and lets the player sell eggs, cake and cheese
 * for coins or watch a rewarded ad for 150 coins. SetProgress or SetPosAndDuration must run first
 * to set the target and camera; after that, Update moves the bubble by projecting the target
 * through the main camera into the UI camera. Dispatcher events tagged with a matching id open or
 * close the bubble. The enter and exit coroutines move the shared scaleAddIndex between 0 and 1,
 * and ResetScale reads it each frame. Other events keep button visibility, prices and the ad icon
 * up to date.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SaleTwoResourcesShowCom : MonoBehaviour
{
	public Transform SaleTip;

	public Transform ResourcesTrans;

	public LongPressButton CheeseBtn;

	public LongPressButton EggBtn;

	public LongPressButton CakeBtn;

	public Button RewardBtn;

	public CanvasGroup canvasGroup;

	public Text CheesePriceTxt;

	public Text EggPriceTxt;

	public Text CakePriceTxt;

	public GameObject videoIcon;

	/// <summary>
	/// World position being tracked; Update re-projects only while this is non-zero, so it stays
	/// still until a target or position is set.
	/// </summary>
	public Vector3 realPos;

	private Vector3 cameraPos;

	private float startTime;

	public Transform targetTrans;

	public Vector3 offset;

	private bool isFinish;

	private Camera cameraMain;

	public int id;

	/// <summary>
	/// Cached by Refresh and read by the click handlers, so they reflect counts as of the last
	/// Refresh.
	/// </summary>
	private bool eggEnough = true;

	private bool cakeEnough = true;

	private bool cheeseEnough = true;

	private Coroutine enterCoroutine;

	private Coroutine exitCoroutine;

	private float scaleIndex = 1f;

	private float originScaleIndex = 1f;

	public bool changeScale = true;

	private float scaleSpeed = 5f;

	private float maxCameraZoom = 30f;

	private float minCameraZoom = 8f;

	/// <summary>
	/// Price text colour when at least one unit is held; the next colour is used when none is.
	/// </summary>
	private Color enoughColor = new Color(0f, 0.30588236f, 0.7607843f);

	private Color notEnoughColor = new Color(1f, 0.23529412f, 0.23921569f);

	/// <summary>
	/// 0 means collapsed (tip at full size, buttons hidden) and 1 means expanded. For example, at
	/// 0.4 the tip is scaled 0.6 and the buttons 0.4.
	/// </summary>
	private float scaleAddIndex;

	/// <summary>
	/// True while OpenGroup runs, so repeated failed clicks do not stack hint flashes.
	/// </summary>
	private bool openGroupCoroutine;

	private Coroutine groupCoroutine;

	private WorldGoodsModel goodsModel;

	private BasePlayerCtrl playerCtrl;

	public void Awake()
	{
		playerCtrl = FindObjectOfType<BasePlayerCtrl>();
		goodsModel = DataStatic.player.GetCurrentWorld().worldGoodsModel;
		// Starts collapsed with the hint invisible, so nothing shows until the player enters and
		// ResetScale runs.
		for (int i = 0; i < ResourcesTrans.childCount; i++)
		{
			ResourcesTrans.GetChild(i).localScale = Vector3.zero;
		}
		RewardBtn.transform.localScale = Vector3.zero;
		canvasGroup.alpha = 0f;
		// These lookups by hierarchy path replace any assigned references; renaming those children
		// makes GetComponent fail here.
		CheesePriceTxt = base.transform.Find("Root/ResourcesCount/Cheese/ContentTxt").GetComponent<Text>();
		EggPriceTxt = base.transform.Find("Root/ResourcesCount/Egg/ContentTxt").GetComponent<Text>();
		CakePriceTxt = base.transform.Find("Root/ResourcesCount/Cake/ContentTxt").GetComponent<Text>();
		CheesePriceTxt.text = goodsModel.GetGoodsPrice(3).ToString();
		EggPriceTxt.text = goodsModel.GetGoodsPrice(5).ToString();
		CakePriceTxt.text = goodsModel.GetGoodsPrice(6).ToString();
		// The same unlock checks run again in the event handlers below, so visibility follows
		// later unlocks.
		CheeseBtn.gameObject.SetActive(DataStatic.player.GetCurrentWorld().GetCheeseMachiemUnlock());
		EggBtn.gameObject.SetActive(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(6));
		CakeBtn.gameObject.SetActive(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(7));
		EggBtn.onClick.AddListener(OnClickEgg);
		CakeBtn.onClick.AddListener(OnClickCake);
		CheeseBtn.onClick.AddListener(OnClickCheese);
		RewardBtn.onClick.AddListener(OnClickReward);
		Refresh();
		// Passing null is fine because the handler ignores its args.
		OnNoAdStateChange(null);
		// Each listener here has a matching removal in OnDestroy; keep the two lists in step.
		EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
		EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
		EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
		EvtDispatcher.AddListener(Events.OnShowCheeseFull, OnShowCheeseFull);
		EvtDispatcher.AddListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
		EvtDispatcher.AddListener(Events.OnOpenCheeseMachiem, OnOpenCheeseMachiem);
		EvtDispatcher.AddListener(Events.OnUnlockLand, OnUnlockLand);
		EvtDispatcher.AddListener(Events.OnNoAdStateChange, OnNoAdStateChange);
	}

	private void OnDestroy()
	{
		EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
		EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
		EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
		EvtDispatcher.RemoveListener(Events.OnShowCheeseFull, OnShowCheeseFull);
		EvtDispatcher.RemoveListener(Events.OnUnlockLevelUp, OnUnlockLevelUp);
		EvtDispatcher.RemoveListener(Events.OnOpenCheeseMachiem, OnOpenCheeseMachiem);
		EvtDispatcher.RemoveListener(Events.OnUnlockLand, OnUnlockLand);
		EvtDispatcher.RemoveListener(Events.OnNoAdStateChange, OnNoAdStateChange);
	}

	/// <summary>
	/// Sells one egg, adds its current price to the coins at the button position, then refreshes.
	/// For example, holding 1 egg, a click leaves 0, so eggEnough becomes false and the next click
	/// flashes the hint instead.
	/// </summary>
	private void OnClickEgg()
	{
		if (eggEnough)
		{
			playerCtrl.SaleResorucesForMoney(BoxType.Egg, 1);
			EvtDispatcher.Trigger(Events.OnCreatSingleCoinEffect, playerCtrl.transform.position);
			DataStatic.player.SetCoin((DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(5)), false, EggBtn.transform.position);
			Refresh();
		}
		else if (!openGroupCoroutine)
		{
			openGroupCoroutine = true;
			groupCoroutine = StartCoroutine(OpenGroup());
		}
	}

	/// <summary>
	/// Same flow as OnClickEgg for cake, priced with id 6.
	/// </summary>
	private void OnClickCake()
	{
		if (cakeEnough)
		{
			playerCtrl.SaleResorucesForMoney(BoxType.Cake, 1);
			EvtDispatcher.Trigger(Events.OnCreatSingleCoinEffect, playerCtrl.transform.position);
			DataStatic.player.SetCoin((DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(6)), false, CakeBtn.transform.position);
			Refresh();
		}
		else if (!openGroupCoroutine)
		{
			openGroupCoroutine = true;
			groupCoroutine = StartCoroutine(OpenGroup());
		}
	}

	/// <summary>
	/// Same flow as OnClickEgg for cheese, priced with id 3.
	/// </summary>
	private void OnClickCheese()
	{
		if (cheeseEnough)
		{
			playerCtrl.SaleResorucesForMoney(BoxType.Cheese, 1);
			EvtDispatcher.Trigger(Events.OnCreatSingleCoinEffect, playerCtrl.transform.position);
			DataStatic.player.SetCoin((DataStatic.player.GetCoin() + goodsModel.GetGoodsPrice(3)), false, CheeseBtn.transform.position);
			Refresh();
		}
		else if (!openGroupCoroutine)
		{
			openGroupCoroutine = true;
			groupCoroutine = StartCoroutine(OpenGroup());
		}
	}

	private void Refresh()
	{
		eggEnough = (playerCtrl.GetBoxCount(BoxType.Egg) >= 1);
		cakeEnough = (playerCtrl.GetBoxCount(BoxType.Cake) >= 1);
		cheeseEnough = (playerCtrl.GetBoxCount(BoxType.Cheese) >= 1);
		EggBtn.transform.Find("PriceTxt").GetComponent<Text>().color = (eggEnough ? enoughColor : notEnoughColor);
		CakeBtn.transform.Find("PriceTxt").GetComponent<Text>().color = (cakeEnough ? enoughColor : notEnoughColor);
		CheeseBtn.transform.Find("PriceTxt").GetComponent<Text>().color = (cheeseEnough ? enoughColor : notEnoughColor);
	}

	/// <summary>
	/// The 1.5 s wait starts together with the 0.3 s fade-in, so the hint is fully visible for
	/// about 1.2 s before fading out. DOKill stops any earlier fade from fighting this one.
	/// </summary>
	private IEnumerator OpenGroup()
	{
		canvasGroup.DOKill();
		canvasGroup.DOFade(1f, 0.3f);
		yield return new WaitForSeconds(1.5f);
		canvasGroup.DOFade(0f, 0.3f);
		// The flag is cleared as the fade-out starts, so a click during the fade-out restarts the
		// flash.
		openGroupCoroutine = false;
	}

	private void OnClickReward()
	{
		// Coins are granted only when the callback reports the ad was watched.
		Mgr.adMgr.ShowRewardAD("adsalemoney", "get150money", delegate(bool isWatched)
		{
			if (isWatched)
			{
				DataStatic.player.SetCoin((DataStatic.player.GetCoin() + 150), true, RewardBtn.transform.position);
				// With no-ads owned, the button is hidden and LateOpenRewardBtn shows it again 180
				// seconds later.
				if (DataStatic.shop.HasNoad())
				{
					RewardBtn.gameObject.SetActive(false);
					StartCoroutine(LateOpenRewardBtn());
				}
			}
		});
	}

	private IEnumerator LateOpenRewardBtn()
	{
		yield return new WaitForSeconds(180f);
		// Unity's null check returns false if the bubble was destroyed during the wait.
		if (RewardBtn)
		{
			RewardBtn.gameObject.SetActive(true);
		}
	}

	private void OnDestroyInfluence(object[] args)
	{
		// isFinish stops Update from rescaling a bubble that is being destroyed.
		if ((int)args[0] == id && base.gameObject)
		{
			isFinish = true;
			if (base.gameObject)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	private void OnPlayerEnter(object[] args)
	{
		if ((int)args[0] == id)
		{
			Refresh();
			// The opposite coroutine is stopped so only one changes scaleAddIndex; the new one
			// resumes from the current value, so a quick exit and re-enter reverses smoothly.
			if (exitCoroutine != null)
			{
				StopCoroutine(exitCoroutine);
			}
			enterCoroutine = StartCoroutine(AddScaleAddIndex());
		}
	}

	private void OnPlayerExit(object[] args)
	{
		if ((int)args[0] == id)
		{
			if (enterCoroutine != null)
			{
				StopCoroutine(enterCoroutine);
			}
			exitCoroutine = StartCoroutine(RemoveScaleAddIndex());
			// Leaving cancels a running hint at once and resets its alpha.
			if (openGroupCoroutine)
			{
				StopCoroutine(groupCoroutine);
				canvasGroup.DOKill();
				canvasGroup.alpha = 0f;
				openGroupCoroutine = false;
			}
		}
	}

	private void OnShowCheeseFull(object[] args)
	{
		CheeseBtn.gameObject.SetActive(DataStatic.player.GetCurrentWorld().GetCheeseMachiemUnlock());
	}

	private void OnUnlockLevelUp(object[] args)
	{
		CheesePriceTxt.text = goodsModel.GetGoodsPrice(3).ToString();
		EggPriceTxt.text = goodsModel.GetGoodsPrice(5).ToString();
		CakePriceTxt.text = goodsModel.GetGoodsPrice(6).ToString();
	}

	private void OnOpenCheeseMachiem(object[] args)
	{
		CheeseBtn.gameObject.SetActive(true);
	}

	private void OnUnlockLand(object[] args)
	{
		EggBtn.gameObject.SetActive(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(6));
		CakeBtn.gameObject.SetActive(DataStatic.player.GetCurrentWorld().landExpandModel.GetIsLandUnlock(7));
	}

	private void OnNoAdStateChange(object[] args)
	{
		videoIcon.gameObject.SetActive(!DataStatic.shop.HasNoad());
	}

	/// <summary>
	/// With scaleSpeed 5, going from 0 to 1 takes about 0.2 s. At 60 fps each step is about 0.083,
	/// so about 12 frames. The clamp stops overshoot.
	/// </summary>
	private IEnumerator AddScaleAddIndex()
	{
		while (scaleAddIndex < 1f)
		{
			scaleAddIndex += Time.deltaTime * scaleSpeed;
			if (scaleAddIndex > 1f)
			{
				scaleAddIndex = 1f;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator RemoveScaleAddIndex()
	{
		while (scaleAddIndex > 0f)
		{
			scaleAddIndex -= Time.deltaTime * scaleSpeed;
			if (scaleAddIndex < 0f)
			{
				scaleAddIndex = 0f;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Stores the bubble id that filters every dispatcher event, then places the bubble.
	/// </summary>
	public void SetProgress(Transform trans, Vector3 ost, int bubbleId)
	{
		id = bubbleId;
		changeScale = true;
		originScaleIndex = scaleIndex;
		SetPosAndDuration(trans, ost);
	}

	public void SetPosAndDuration(Transform trans, Vector3 ost)
	{
		targetTrans = trans;
		offset = ost;
		base.gameObject.SetActive(true);
		ResetPos();
		// ResetScale does nothing until cameraMain is set here.
		cameraMain = Camera.main;
		ResetScale();
	}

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

	private void ResetScale()
	{
		if (base.gameObject && cameraMain)
		{
			// The tip shrinks as the buttons grow, so exactly one side is fully visible at either
			// end.
			SaleTip.localScale = Vector3.one * (1f - scaleAddIndex);
			for (int i = 0; i < ResourcesTrans.childCount; i++)
			{
				ResourcesTrans.GetChild(i).localScale = Vector3.one * scaleAddIndex;
			}
			RewardBtn.transform.localScale = Vector3.one * scaleAddIndex;
		}
	}

	/// <summary>
	/// Converts the world point to a screen point with the main camera, then back into world space
	/// with the UI camera. The screen point's z (its depth from the main camera) becomes the
	/// distance from the UI camera.
	/// </summary>
	private void ResetPos()
	{
		// Without a target, the last realPos is reused.
		if (targetTrans != null)
		{
			realPos = (targetTrans.position + offset);
		}
		cameraPos = Camera.main.WorldToScreenPoint(realPos);
		cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
		base.transform.position = cameraPos;
	}
}
