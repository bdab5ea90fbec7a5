/*
 * Sets up a need bubble with eight need entries at a fixed offset, but sends no show event, and
 * its work, UI, player and finish hooks do nothing.
 */
using UnityEngine;

public class FactoryMachiemPathUse : UseResourse
{
	private void Start()
	{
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
	}

	public override void UseForWork(int index)
	{
	}

	public override void FreshUI()
	{
	}

	public override void OnPlayerEnter()
	{
	}

	public override void OnPlayerExit()
	{
	}

	public override void OnFinish()
	{
	}
}
