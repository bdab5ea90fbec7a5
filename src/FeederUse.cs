/*
 * Models a feeder like the egg feeder, with one moving mesh, a 0.25 refill and a timer that
 * restarts on each refill and pauses while the milk machine flag is set. Content can be loaded
 * from and written back to a MilkFeedInfo. Under one level and quest, a drain to 0.75 spawns a
 * bobbing guide arrow. Any later feed-add event removes it.
 */
using DG.Tweening;
using UnityEngine;

public class FeederUse : UseResourse
{
	public float content = 1f;

	private bool isAdd;

	private float timer;

	private float maxTimer = 10f;

	public Transform upperFeeder;

	private float upperFeederMaxY = 0.3f;

	private float upperFeederMinY = -0.5f;

	public bool isMilkMachiemFull;

	/// <summary>
	/// Static, so across all feeders at most one arrow is made; nothing shown here sets it back to
	/// false.
	/// </summary>
	public static bool isCanCreatGuideArrow = false;

	private bool isCreatArrow;

	private GameObject guideArrow;

	private MilkFeedInfo feedInfo;

	/// <summary>
	/// Guards Init so that Awake or AddFeedInfo, whichever runs first, adds the three need entries
	/// and shows the bubble once.
	/// </summary>
	private bool isInit;

	private void Awake()
	{
		if (!isInit)
		{
			isInit = true;
			Init();
		}
	}

	public override void Init()
	{
		need.Add(0);
		need.Add(0);
		need.Add(1);
		info.Target = base.transform;
		BubbleId = S1.GetNewBubbleID();
		info.Id = BubbleId;
		Offset = new Vector3(0.6f, 0.9f, 0f);
		info.Offset = Offset;
		info.ChangeScale = true;
		info.ScaleIndex = 1f;
		EvtDispatcher.Trigger(Events.OnShowFeedBoxNeed, info);
	}

	public void Update()
	{
		if (!isMilkMachiemFull)
		{
			timer += Time.deltaTime;
		}
		if (timer >= maxTimer && content > 0f)
		{
			timer = 0f;
			content -= ((content > 0f) ? 0.05f : 0f);
			isAdd = false;
			FreshUI();
			// From full, five drain steps reach 0.75, which takes 50 seconds of unpaused time.
			if (!isCanCreatGuideArrow && content <= 0.75 && DataStatic.player.GetLevel() == 3 && DataStatic.player.GetQuestInfo().CurQuestTitle == 6)
			{
				isCanCreatGuideArrow = true;
				CreatGuideArrow();
			}
		}
	}

	public override void UseForWork(int index)
	{
		AddFeedBox();
	}

	public override void FreshUI()
	{
		RefreshInfo();
		// Content 1 puts the mesh at Y 0.3, and content 0 at -0.2.
		upperFeeder.localPosition = new Vector3(upperFeeder.localPosition.x, upperFeederMaxY + upperFeederMinY * (1f - content), upperFeeder.localPosition.z);
		EvtDispatcher.Trigger(Events.OnChangeFeedBoxNeed, BubbleId, content, isAdd);
	}

	public void SetChickenHouse(ChickenHouse chouse)
	{
	}

	public void AddFeedInfo(MilkFeedInfo milkFeedInfo)
	{
		feedInfo = milkFeedInfo;
		content = feedInfo.Content;
		if (!isInit)
		{
			isInit = true;
			Init();
		}
		FreshUI();
	}

	private void RefreshInfo()
	{
		if (feedInfo != null)
		{
			// The stored value is clamped to 0..1, while content itself may not be.
			feedInfo.Content = Mathf.Clamp01(content);
		}
	}

	public void AddFeedBox()
	{
		timer = 0f;
		content += 0.25f;
		CreatFeedGrassEffect();
		EvtDispatcher.Trigger(Events.OnShowFeedAdd, Vector3.up * 2f, base.transform);
		content = ((content > 1f) ? 1f : content);
		isAdd = true;
		FreshUI();
	}

	public bool IsNoneFeed()
	{
		return content <= 0f;
	}

	public bool CanAddFeed()
	{
		return (content < 0.99999f || !isAdd) && (content < 0.75f || isAdd);
	}

	public void ChangeMilkMachiemFull(bool index)
	{
		isMilkMachiemFull = index;
	}

	private void CreatGuideArrow()
	{
		isCreatArrow = true;
		GameObject original = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "Arrow");
		guideArrow = Object.Instantiate(original, base.transform);
		guideArrow.transform.localPosition = new Vector3(0f, 1.5f, -1f);
		// Bobs between local Y 1.5 and 0.8 in an endless yoyo until OnShowFeedAdd kills the tween.
		guideArrow.transform.DOLocalMoveY(0.8f, 1f).SetLoops(-1, LoopType.Yoyo);
		AddEvts();
	}

	private void CreatFeedGrassEffect()
	{
		if (Mgr.inst.isInitGame)
		{
			Mgr.effectMgr.CreateEffect("FeedGrass", base.transform.position + Vector3.up * 2f, true, 2f);
		}
	}

	private void AddEvts()
	{
		EvtDispatcher.AddListener(Events.OnShowFeedAdd, new System.Action<object[]>(OnShowFeedAdd));
	}

	/// <summary>
	/// Reacts to the feed-add event from any sender, since the dispatcher event carries no feeder
	/// filter here.
	/// </summary>
	private void OnShowFeedAdd(object[] args)
	{
		if (guideArrow)
		{
			guideArrow.transform.DOKill();
			Object.Destroy(guideArrow);
			guideArrow = null;
		}
	}

	private void RemoveEvts()
	{
		// The listener was added only when an arrow was created, so it is removed only in that
		// case.
		if (isCreatArrow)
		{
			EvtDispatcher.RemoveListener(Events.OnShowFeedAdd, new System.Action<object[]>(OnShowFeedAdd));
		}
	}

	private void OnDestroy()
	{
		RemoveEvts();
	}
}
