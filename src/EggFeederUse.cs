/*
 * Models a feed box whose fill level, content, runs from 0 to 1. It drains by 0.05 every 10
 * seconds and rises by 0.2 per use, capped at 1. Awake finds the two feeder meshes and calls Init,
 * which shows the need bubble. Update and AddFeedBox both end in FreshUI, which moves the meshes
 * and reports content and whether the last change was a refill.
 */
using UnityEngine;

public class EggFeederUse : UseResourse
{
	public float content = 1f;

	private bool isAdd;

	private float timer;

	private float maxTimer = 10f;

	private Transform upperFeeder;

	private float upperFeederMaxY = 1.15f;

	private float upperFeederMinY = 0.8f;

	private Transform downerFeeder;

	private float downerFeederMaxY = 0.384f;

	private float downerFeederMinY = 0.234f;

	private ChickenHouse house;

	private void Awake()
	{
		upperFeeder = base.transform.parent.Find("pCube709");
		downerFeeder = base.transform.parent.Find("pCube710");
		Init();
	}

	public override void Init()
	{
		need.Add(0);
		need.Add(0);
		need.Add(1);
		info.Target = base.transform;
		BubbleId = S1.GetNewBubbleID();
		info.Id = BubbleId;
		Offset = new Vector3(0f, 2f, 0f);
		info.Offset = Offset;
		info.ChangeScale = true;
		info.ScaleIndex = 1f;
		EvtDispatcher.Trigger(Events.OnShowFeedBoxNeed, info);
	}

	public void Update()
	{
		// The timer is not reset by refills, so a refill can be followed by a drain step almost at
		// once.
		timer += Time.deltaTime;
		if (timer >= maxTimer && content > 0f)
		{
			timer = 0f;
			content -= ((content > 0f) ? 0.05f : 0f);
			isAdd = false;
			FreshUI();
		}
	}

	public override void UseForWork(int index)
	{
		AddFeedBox();
	}

	public override void FreshUI()
	{
		// Content 1 gives upper Y 1.15 and lower Y 0.384, while content 0 gives 0.35 and 0.15.
		upperFeeder.localPosition = new Vector3(upperFeeder.localPosition.x, upperFeederMaxY - upperFeederMinY * (1f - content), upperFeeder.localPosition.z);
		downerFeeder.localPosition = new Vector3(downerFeeder.localPosition.x, downerFeederMaxY - downerFeederMinY * (1f - content), downerFeeder.localPosition.z);
		EvtDispatcher.Trigger(Events.OnChangeFeedBoxNeed, BubbleId, content, isAdd);
	}

	public void SetChickenHouse(ChickenHouse chouse)
	{
		house = chouse;
	}

	public void AddFeedBox()
	{
		content += 0.2f;
		CreatFeedGrassEffect();
		EvtDispatcher.Trigger(Events.OnShowFeedAdd, Vector3.up * 2f, base.transform);
		if (content > 1f)
		{
			content = 1f;
		}
		isAdd = true;
		FreshUI();
	}

	public bool IsNoneFeed()
	{
		return content <= 0f;
	}

	public bool CanAddFeed()
	{
		// After a refill, more feed is accepted until content reaches 1; after a drain step, only
		// once content is below 0.75, so 0.8 refuses and 0.7 accepts.
		return (content < 0.99999f || !isAdd) && (content < 0.75f || isAdd);
	}

	private void CreatFeedGrassEffect()
	{
		if (Mgr.inst.isInitGame)
		{
			Mgr.effectMgr.CreateEffect("FeedGrass", base.transform.position + Vector3.up * 2f, true, 2f);
		}
	}
}
