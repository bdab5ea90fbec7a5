/*
 * Time-ordered callback list. Tasks stay sorted by their second offset, Start records the begin
 * time and points at the first task, and each Update fires every task whose offset has elapsed.
 * Once the cursor runs off the end, the list marks itself finished and calls the finish callback.
 * Start must run before Update, because a zero start time never finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FLMTask
{
	public float second;
	public Action callback;
	public FLMTask(float sec, Action cb)
	{
		second = sec;
		callback = cb;
	}
}
public class FLM : LinkedList<FLMTask>
{
	public bool finished;
	private Action onFinishCb;
	private float startTime;
	private LinkedListNode<FLMTask> currentTask;
	private LinkedListNode<FLMTask> lastTask;
	public FLM()
	{
	}
	public void Add(float sec, Action cb)
	{
		// Inserts before the first task with a strictly larger offset, so equal offsets keep their
		// adding order: offsets 1,3 plus a new 3 gives 1,3,3new; then adding 2 gives 1,2,3,3new.
		LinkedListNode<FLMTask> linkedListNode = base.First;
		if (linkedListNode != null)
		{
			while (linkedListNode != null)
			{
				if (linkedListNode.Value.second > sec)
				{
					base.AddBefore(linkedListNode, new FLMTask(sec, cb));
					return;
				}
				linkedListNode = linkedListNode.Next;
			}
			base.AddLast(new FLMTask(sec, cb));
		}
		else
		{
			base.AddFirst(new FLMTask(sec, cb));
		}
	}
	public void Remove(Action cb)
	{
		for (LinkedListNode<FLMTask> linkedListNode = base.First; linkedListNode != null; linkedListNode = linkedListNode.Next)
		{
			if (linkedListNode.Value.callback == cb)
			{
				base.Remove(linkedListNode.Value);
				return;
			}
		}
	}
	public void SetFinishCb(Action cb)
	{
		onFinishCb = cb;
	}
	public void ModifySec(Action cb, float sec)
	{
		LinkedListNode<FLMTask> first = base.First;
		while (first != null)
		{
			if (first.Value.callback == cb)
			{
				base.Remove(first.Value);
				Add(sec, cb);
				return;
			}
			first = first.Next;
		}
		Remove(cb);
		Add(sec, cb);
	}
	public void Start()
	{
		startTime = Time.time;
		currentTask = base.First;
	}
	public void Update()
	{
		if (!finished)
		{
			if (currentTask != null)
			{
				// Several tasks can fire in one Update when a single frame spans their offsets.
				while (currentTask != null && Time.time - startTime >= currentTask.Value.second)
				{
					currentTask.Value.callback();
					lastTask = currentTask;
					currentTask = currentTask.Next;
				}
			}
			else if (startTime != 0f)
			{
				// With an empty list both nodes are null, so it finishes on the first Update after
				// Start.
				if (lastTask == base.Last)
				{
					finished = true;
					if (onFinishCb != null)
					{
						onFinishCb();
					}
				}
				Debug.Log("FLM finish!");
				currentTask = (lastTask != null) ? lastTask.Next : base.First;
			}
		}
	}
	public void Dispose()
	{
		base.Clear();
	}
}
