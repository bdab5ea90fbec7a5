/*
 * Records a GameObject's local position, rotation and scale from SupportBehavior's late-update
 * list into a dictionary keyed by elapsed time, together with any pending Recorder event string,
 * and then replays it. Play stops recording and copies the keys. Each fixed update advances a
 * speed-scaled clock and lets RefreshFrame interpolate between the two keys around it, firing each
 * stored event once. Past the last key the object snaps to the final frame and the end callback
 * runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public struct RecordFrame
{
	public float sec;
	public Vector3 pos;
	public Quaternion rot;
	public Vector3 scale;
	public string evtData;
	public RecordFrame(float t, Vector3 p, Quaternion r, Vector3 s, string e = "")
	{
		sec = t;
		pos = p;
		rot = r;
		scale = s;
		evtData = e;
	}
}
public class RecordStateList
{
	public Dictionary<float, RecordFrame> frames = new Dictionary<float, RecordFrame>();
	/// <summary>
	/// Copied by Play; RefreshFrame expects ascending keys, which is the order Record adds them.
	/// </summary>
	public List<float> frameKeys = new List<float>();
	public bool isDispose;
	private GameObject go;
	private float playSpd = 1f;
	private float startRecordTime;
	private float startPlayTime;
	private bool stoped;
	private Action endCb;
	private RecordFrame lastFrame;
	private float currentTime;
	public RecordStateList(GameObject g)
	{
		go = g;
	}
	public void Start()
	{
		// Stop and Reset overwrite lastFrame; playback shows it once it passes the last key.
		lastFrame = new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale, "");
		startRecordTime = Time.unscaledTime;
		Record();
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.m_onLateUpdate.Add(Record);
		}
	}
	public void Record()
	{
		if (go == null)
		{
			// Flagging disposal makes a later Play report its end at once instead of moving a
			// destroyed object.
			Stop();
			isDispose = true;
		}
		else if (!frames.ContainsKey(Time.unscaledTime - startRecordTime))
		{
			// Two calls at the same unscaled timestamp share one key, so only the first is stored.
			frames.Add(Time.unscaledTime - startRecordTime, new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale));
			// A pending event is tied to this frame's time and then cleared, so each event is
			// stored only once.
			if (!string.IsNullOrEmpty(Recorder.lastEventStr))
			{
				Recorder.allEvents.Add(Time.unscaledTime - startRecordTime, Recorder.lastEventStr);
				Recorder.lastEventStr = "";
			}
		}
	}
	public void Stop()
	{
		if (go != null)
		{
			lastFrame = new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale);
		}
		stoped = true;
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.m_onLateUpdate.Remove(Record);
		}
	}
	public void Play(Action playEndCb, float spd = 1f)
	{
		if (!stoped)
		{
			Stop();
		}
		endCb = playEndCb;
		playSpd = spd;
		startPlayTime = Time.time;
		frameKeys = new List<float>(frames.Keys);
		// Starting the clock at startPlayTime makes t the plain sum of playSpd x deltaTime: speed
		// 0.5 over one second of updates gives t 0.5.
		currentTime = startPlayTime;
		PlayPreframe();
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.m_onFixedUpdate.Add(PlayPreframe);
		}
	}
	public void SetSpeed(float spd)
	{
		// Clamped to 0..1 here, while Play takes its speed unclamped.
		playSpd = Mathf.Clamp(spd, 0f, 1f);
	}
	public void PlayPreframe()
	{
		try
		{
			if (!isDispose)
			{
				currentTime += playSpd * Time.deltaTime;
				float t = currentTime - startPlayTime;
				bool hasCb = false;
				Action cb = delegate
				{
					if (!hasCb)
					{
						hasCb = true;
						if (SupportBehavior.inst != null)
						{
							SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
						}
						endCb();
					}
				};
				if (go != null)
				{
					RefreshFrame(t, frames, delegate
					{
						cb();
					});
				}
				else
				{
					cb();
				}
			}
			else
			{
				if (SupportBehavior.inst != null)
				{
					SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
				}
				endCb();
			}
		}
		catch (Exception ex)
		{
			// On an exception, playback is unhooked and logged, but endCb is not called.
			if (SupportBehavior.inst != null)
			{
				SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
			}
			Debug.LogError("!Error!" + ex);
		}
	}
	public void Reset()
	{
		if (go != null)
		{
			lastFrame = new RecordFrame(Time.unscaledTime - startRecordTime, go.transform.localPosition, go.transform.localRotation, go.transform.localScale);
		}
	}
	public void Dispose()
	{
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.m_onFixedUpdate.Remove(PlayPreframe);
			SupportBehavior.inst.m_onLateUpdate.Remove(Record);
		}
		frames.Clear();
		lastFrame = default(RecordFrame);
		isDispose = true;
	}
	private void RefreshFrame(float t, Dictionary<float, RecordFrame> dic, Action cb)
	{
		// With keys 0, 0.02, 0.05 and t 0.03, index 0 passes through and index 1 brackets t with
		// fraction (0.03 - 0.02) / 0.03 ≈ 0.33. An exact key match snaps to that key.
		for (int i = 0; i < frameKeys.Count; i++)
		{
			string keyEvt;
			if (frameKeys[i] <= t && Recorder.allEvents.TryGetValue(frameKeys[i], out keyEvt) && !string.IsNullOrEmpty(keyEvt) && !Recorder.playedEvents.Contains(frameKeys[i]))
			{
				EvtDispatcher.Trigger(Events.RecordEvent, keyEvt);
				Recorder.playedEvents.Add(frameKeys[i]);
			}
			if (i + 1 < frameKeys.Count)
			{
				if (t == frameKeys[i])
				{
					go.transform.localPosition = dic[frameKeys[i]].pos;
					go.transform.localRotation = dic[frameKeys[i]].rot;
					go.transform.localScale = dic[frameKeys[i]].scale;
					return;
				}
				if (frameKeys[i] < t && frameKeys[i + 1] > t)
				{
					float fromKey = frameKeys[i];
					float toKey = frameKeys[i + 1];
					RecordFrame fromFrame = dic[fromKey];
					RecordFrame toFrame = dic[toKey];
					float lerp = (t - fromKey) / (toKey - fromKey);
					go.transform.localPosition = fromFrame.pos + (toFrame.pos - fromFrame.pos) * lerp;
					go.transform.localRotation = Quaternion.Lerp(fromFrame.rot, toFrame.rot, lerp);
					go.transform.localScale = fromFrame.scale + (toFrame.scale - fromFrame.scale) * lerp;
					string fromKeyEvt;
					// playedEvents limits each key's event to one trigger across fixed updates.
					if (Recorder.allEvents.TryGetValue(fromKey, out fromKeyEvt) && !string.IsNullOrEmpty(fromKeyEvt) && !Recorder.playedEvents.Contains(fromKey))
					{
						EvtDispatcher.Trigger(Events.RecordEvent, fromKeyEvt);
						Recorder.playedEvents.Add(fromKey);
					}
					return;
				}
				if (t <= frameKeys[0])
				{
					go.transform.localPosition = dic[frameKeys[0]].pos;
					go.transform.localRotation = dic[frameKeys[0]].rot;
					go.transform.localScale = dic[frameKeys[0]].scale;
					return;
				}
				continue;
			}
			// Reaching the last index, when t equals or passes the last key, snaps to lastFrame
			// and ends playback.
			go.transform.localPosition = lastFrame.pos;
			go.transform.localRotation = lastFrame.rot;
			go.transform.localScale = lastFrame.scale;
			cb();
			return;
		}
		// With no keys the loop never runs, so the object snaps to lastFrame without calling cb.
		go.transform.localPosition = lastFrame.pos;
		go.transform.localRotation = lastFrame.rot;
		go.transform.localScale = lastFrame.scale;
	}
}
