/*
 * Global publish-subscribe hub. Callbacks are kept per Events value in one static dictionary
 * shared by every caller, and Trigger hands its params array to each one. Listeners run last-added
 * first. A listener that throws is logged, and the rest still run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class EvtDispatcher
{
	public static Dictionary<Events, List<Action<object[]>>> evts = new Dictionary<Events, List<Action<object[]>>>();
	public static void AddListener(Events evt, Action<object[]> cb)
	{
		if (!evts.ContainsKey(evt))
		{
			evts.Add(evt, new List<Action<object[]>>());
		}
		evts[evt].Add(cb);
	}
	public static void Trigger(Events evt, params object[] param)
	{
		if (evts.ContainsKey(evt))
		{
			List<Action<object[]>> listeners = evts[evt];
			if (listeners.Count > 0)
			{
				// Walking backwards lets a listener remove itself during dispatch without shifting
				// entries not yet visited.
				for (int i = listeners.Count - 1; i > -1; i--)
				{
					if (listeners[i] != null)
					{
						try
						{
							listeners[i](param);
						}
						catch (Exception ex)
						{
							Debug.LogError("Event is Trigger:" + evt.ToString() + ":" + ex);
						}
					}
					else
					{
						Debug.LogError("evt is NULL!!");
					}
				}
			}
		}
	}
	/// <summary>
	/// Removes every registration of cb, so a callback added twice goes in one call.
	/// </summary>
	public static void RemoveListener(Events evt, Action<object[]> cb)
	{
		if (evts.ContainsKey(evt))
		{
			for (int i = evts[evt].Count - 1; i > -1; i--)
			{
				if (evts[evt][i] == cb)
				{
					evts[evt].Remove(cb);
				}
			}
		}
	}
	/// <summary>
	/// Also drops the key, so HasEvent turns false; emptying a list by single removals keeps it
	/// true.
	/// </summary>
	public static void RemoveListener(Events evt)
	{
		if (evts.ContainsKey(evt))
		{
			evts[evt].Clear();
		}
		evts.Remove(evt);
	}
	public static void RemoveAllListener()
	{
		evts.Clear();
	}
	public static bool HasEvent(Events evt)
	{
		return evts.ContainsKey(evt);
	}
}
