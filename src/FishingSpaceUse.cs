/*
 * Runs a fishing spot that adds one fish box to a row of slots every 8 seconds while someone
 * fishes there, up to 10 boxes. The player starts fishing by entering the trigger, and a global
 * fishing-stop event ends it. A worker can take over and is told each time a catch lands. When the
 * row is full, timing pauses until RemoveFishBox frees a slot, and the worker is only notified
 * then. Fill state and progress go out through dispatcher events.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FishingSpaceUse : UseResourse
{
	public float content = 1f;

	private bool isAdd;

	/// <summary>
	/// Starts at maxTimer, so the first catch comes 8 seconds after fishing begins.
	/// </summary>
	private float timer = 8f;

	private float maxTimer = 8f;

	private int fishIndex = 1;

	private List<Transform> fishTrans = new List<Transform>();

	public List<GameObject> FishGo = new List<GameObject>();

	private int MaxContainCount = 10;

	public Transform containRoot;

	private bool CanFish;

	private float stopBegin;

	private GameObject player;

	private bool IsFishing;

	private int FishTime;

	private bool isPlayerFish;

	private FishingWorkerCom worker;

	private bool isWorkerWorking;

	private bool isShowFishFull;

	private void Awake()
	{
		AddEvents();
		// Each child of the first child is one slot, and OnGetFish indexes the first 10, so at
		// least 10 are needed.
		containRoot = base.transform.GetChild(0);
		fishTrans.Clear();
		for (int i = 0; i < containRoot.childCount; i++)
		{
			fishTrans.Add(containRoot.GetChild(i));
		}
	}

	private void AddEvents()
	{
		EvtDispatcher.AddListener(Events.OnFishingStop, new System.Action<object[]>(FishingStop));
	}

	private void RemoveEvents()
	{
		EvtDispatcher.RemoveListener(Events.OnFishingStop, new System.Action<object[]>(FishingStop));
	}

	public override void Init()
	{
		// Spots under a parent or grandparent named from "Land09" use fish index 1; all others use
		// 2.
		if (base.transform.parent.name.StartsWith("Land09") || base.transform.parent.parent.name.StartsWith("Land09"))
		{
			fishIndex = 1;
		}
		else
		{
			fishIndex = 2;
		}
		player = GameObject.Find("Player");
		need.Clear();
		need.Add(0);
		need.Add(0);
		need.Add(0);
		FishTimeShowInfo arg = default(FishTimeShowInfo);
		arg.Target = base.transform;
		BubbleId = S1.GetNewBubbleID();
		arg.Id = BubbleId;
		Offset = new Vector3(0.1f, 4.5f, 0f);
		arg.Offset = Offset;
		arg.ChangeScale = true;
		arg.ScaleIndex = 1f;
		EvtDispatcher.Trigger(Events.OnShowFishTime, arg, isPlayerFish);
	}

	private void OnDestroy()
	{
		RemoveEvents();
	}

	public void Update()
	{
		if (IsFishFull())
		{
			return;
		}
		// Set when a catch filled the row with a worker present; the worker's completion is
		// delayed until a box is removed and Update gets past the full check.
		if (isWorkerWorking)
		{
			isWorkerWorking = false;
			worker.FishingCompelet();
		}
		if (!IsFishing)
		{
			return;
		}
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			timer = maxTimer;
			OnGetFish();
		}
		// With 2 seconds left, content is 0.25 and the reported progress is 0.75.
		content = timer / maxTimer;
		EvtDispatcher.Trigger(Events.OnFishProgress, 1f - content, isPlayerFish);
	}

	public override void FreshUI()
	{
	}

	public void OnGetFish()
	{
		GameObject gameObject = Object.Instantiate(BaseIncGameController.ins.FishBox);
		gameObject.SetActive(true);
		FishGo.Add(gameObject);
		// The box goes into the first empty slot; if none is empty it stays unparented but is
		// still counted.
		for (int i = 0; i < MaxContainCount; i++)
		{
			if (fishTrans[i].childCount < 1)
			{
				gameObject.transform.SetParent(fishTrans[i]);
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				gameObject.transform.localScale = Vector3.one;
				gameObject.GetComponent<FishBoxCom>().OnCreatEnd(this);
				break;
			}
		}
		CheckFishFull();
		if (IsFishFull())
		{
			if (worker)
			{
				isWorkerWorking = true;
			}
		}
		else if (worker)
		{
			worker.FishingCompelet();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.name.Equals("Player"))
		{
			isPlayerFish = true;
			ShowIcon(other.transform);
			EvtDispatcher.Trigger(Events.OnFishingBegin);
		}
	}

	public void SetFishWorker(FishingWorkerCom work)
	{
		worker = work;
		// A worker replacing a fishing player closes the trigger and broadcasts a stop, which
		// FishingStop handles on every spot where the player is fishing.
		if (isPlayerFish)
		{
			GetComponent<BoxCollider>().enabled = false;
			EvtDispatcher.Trigger(Events.OnFishingStop);
		}
	}

	public void ShowIcon(Transform other)
	{
		// Re-entering while fishing destroys the old bubble before Init makes a new one.
		if (IsFishing)
		{
			EvtDispatcher.Trigger(Events.OnDestroyBubble, BubbleId);
		}
		Init();
		IsFishing = true;
		other.DOMove(base.transform.position, 0.2f);
		// Level 6 turns the fisher -90 degrees about Y, and other levels turn them +90.
		if (DataStatic.player.GetLevel() == 6)
		{
			other.DOLocalRotate(transform.eulerAngles + new Vector3(0f, -90f, 0f), 0.1f);
		}
		else
		{
			other.DOLocalRotate(transform.eulerAngles + new Vector3(0f, 90f, 0f), 0.1f);
		}
		// A non-player fisher closes the trigger so the player cannot enter while it works.
		if (!other.name.Equals("Player"))
		{
			GetComponent<BoxCollider>().enabled = false;
		}
		// The full-row hint is shown once per spot, with offsets chosen by level and fish index.
		if (isShowFishFull)
		{
			return;
		}
		isShowFishFull = true;
		if (DataStatic.player.GetLevel() == 5)
		{
			if (fishIndex == 1)
			{
				EvtDispatcher.Trigger(Events.OnShowFishFull, fishIndex, base.transform, new Vector3(-3.3f, 1.5f, 0f));
			}
			else
			{
				EvtDispatcher.Trigger(Events.OnShowFishFull, fishIndex, base.transform, new Vector3(0.2f, -6f, 0f));
			}
		}
		else if (DataStatic.player.GetLevel() == 6)
		{
			EvtDispatcher.Trigger(Events.OnShowFishFull, fishIndex, base.transform, new Vector3(3f, -3f, 0f));
		}
	}

	public bool RemoveFishBox(GameObject go)
	{
		if (FishGo.Contains(go))
		{
			FishGo.Remove(go);
			CheckFishFull();
			return true;
		}
		return false;
	}

	private void FishingStop(object[] args)
	{
		if (IsFishing && isPlayerFish)
		{
			OnFinish();
			IsFishing = false;
		}
	}

	/// <summary>
	/// Only marks the spot over and removes its bubble; base.OnFinish is not called.
	/// </summary>
	public override void OnFinish()
	{
		isOver = true;
		EvtDispatcher.Trigger(Events.OnDestroyBubble, BubbleId);
	}

	public float GetMaxTime()
	{
		return maxTimer;
	}

	public bool IsFishFull()
	{
		return FishGo.Count >= MaxContainCount;
	}

	private void CheckFishFull()
	{
		EvtDispatcher.Trigger(Events.OnChangeFishFull, fishIndex, IsFishFull());
	}
}
