/*
 * Runs a garbage bin that shows an eight-entry need bubble and swings its two lid parts open to
 * -120 degrees on X when the player enters, then back to zero on exit, skipping parts that are not
 * found. Work does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class GarbageUse : UseResourse
{
	private Transform Garbage;

	private Transform GarbageT1;

	private Transform GarbageT2;

	private void Start()
	{
		// The bin model is a sibling under the same parent, and its lids are named children of it.
		Garbage = base.transform.parent.Find("Garbage");
		if (Garbage)
		{
			GarbageT1 = Garbage.Find("polySurface9150");
			GarbageT2 = Garbage.Find("polySurface9158");
		}
		need.Add(1);
		need.Add(1);
		need.Add(1);
		need.Add(1);
		need.Add(0);
		need.Add(1);
		need.Add(1);
		need.Add(1);
		Init();
	}

	public override void Init()
	{
		info.Target = base.transform;
		BubbleId = S1.GetNewBubbleID();
		Offset = new Vector3(-0.6f, 3f, 0f);
		info.Id = BubbleId;
		info.Offset = Offset;
		info.ChangeScale = true;
		info.ScaleIndex = 1f;
		EvtDispatcher.Trigger(Events.OnShowGarbageBoxNeed, info);
	}

	public override void UseForWork(int index)
	{
	}

	public override void OnPlayerEnter()
	{
		base.OnPlayerEnter();
		if (GarbageT1)
		{
			GarbageT1.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(-120f, 0f, 0f)), 0.5f).SetEase(Ease.Linear);
		}
		if (GarbageT2)
		{
			GarbageT2.DOLocalRotateQuaternion(Quaternion.Euler(new Vector3(-120f, 0f, 0f)), 0.5f).SetEase(Ease.Linear);
		}
	}

	public override void OnPlayerExit()
	{
		base.OnPlayerExit();
		if (GarbageT1)
		{
			// Killing the open tween first stops a quick exit from fighting the opening rotation.
			GarbageT1.DOKill();
			GarbageT1.DOLocalRotateQuaternion(Quaternion.Euler(Vector3.zero), 0.5f).SetEase(Ease.Linear);
		}
		if (GarbageT2)
		{
			GarbageT2.DOKill();
			GarbageT2.DOLocalRotateQuaternion(Quaternion.Euler(Vector3.zero), 0.5f).SetEase(Ease.Linear);
		}
	}

	public override void OnFinish()
	{
		base.OnFinish();
	}
}
