/*
 * Priority-gated state machine. ChangeState accepts a request only when its priority is at least
 * the running state's. StopCurrentState then exits the current state, fires the exit listeners,
 * and enters the queued state, or the default state when nothing is queued. SetNextState only
 * queues; the next StopCurrentState applies it. Entry times are kept per state class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FSM
{
	public const int DEFAULT_PRIORITY = 1;
	private int m_currentPriority = 1;
	private int m_nextPriority = 1;
	private BaseState m_defaultState;
	private BaseState m_currentState;
	private BaseState m_nextState;
	public Dictionary<Type, float> lastStateTime = new Dictionary<Type, float>();
	public List<Action<BaseState>> stateExits;
	public List<Action<BaseState>> stateEnters;
	/// <summary>
	/// With a state running at priority 3, ChangeState(s, 2) is ignored while ChangeState(s, 3)
	/// replaces it.
	/// </summary>
	public void ChangeState(BaseState _state, int _priority)
	{
		if (_priority >= m_currentPriority)
		{
			m_nextPriority = _priority;
			m_nextState = _state;
			StopCurrentState();
		}
	}
	public void ChangeState(BaseState _state)
	{
		ChangeState(_state, 1);
	}
	public void StopCurrentState()
	{
		if (m_currentState != null)
		{
			m_currentState.Exit();
			if (stateExits != null && stateExits.Count > 0)
			{
				for (int i = 0; i < stateExits.Count; i++)
				{
					try
					{
						stateExits[i](m_currentState);
					}
					catch (Exception arg)
					{
						Debug.LogError(arg);
					}
				}
			}
			m_currentState = null;
		}
		// Priority falls back to the default even when nothing follows, so any request can then
		// take over.
		m_currentPriority = 1;
		if (m_nextState == null && m_defaultState != null)
		{
			m_nextState = m_defaultState;
			m_nextPriority = 1;
		}
		if (m_nextState != null)
		{
			m_currentState = m_nextState;
			m_currentPriority = m_nextPriority;
			// Cleared before Enter, so a state that queues its successor from Enter keeps it for
			// the next stop.
			ClearNextState();
			m_currentState.Enter();
			RecordStateTime(m_currentState, Time.time);
			if (stateEnters != null && stateEnters.Count > 0)
			{
				for (int j = 0; j < stateEnters.Count; j++)
				{
					try
					{
						stateEnters[j](m_currentState);
					}
					catch (Exception arg2)
					{
						Debug.LogError(arg2);
					}
				}
			}
		}
	}
	public void Update()
	{
		if (m_currentState != null)
		{
			m_currentState.Execute();
		}
		else if (m_defaultState != null)
		{
			// A default state picked up here is entered without the enter listeners or a recorded
			// entry time.
			m_currentState = m_defaultState;
			m_currentState.Enter();
		}
	}
	public void SetNextState(BaseState state, int priority)
	{
		m_nextState = state;
		m_nextPriority = priority;
	}
	public bool IsPriEqualOrThanCurrent(int p)
	{
		return p >= m_currentPriority;
	}
	public void SetNextState(BaseState state)
	{
		SetNextState(state, 1);
	}
	public void SetDefaultState(BaseState state)
	{
		m_defaultState = state;
	}
	public BaseState GetDefaultState()
	{
		return m_defaultState;
	}
	public BaseState GetCurrentState()
	{
		return m_currentState;
	}
	public BaseState GetNextState()
	{
		return m_nextState;
	}
	private void ClearNextState()
	{
		SetNextState(null, 1);
	}
	/// <summary>
	/// Keyed by the state's Type, so two instances of one class share a single entry.
	/// </summary>
	public void RecordStateTime(BaseState s, float t)
	{
		if (!lastStateTime.ContainsKey(s.GetType()))
		{
			lastStateTime.Add(s.GetType(), Time.time);
		}
		lastStateTime[s.GetType()] = t;
	}
	public float GetLastStateEnterTime(BaseState s)
	{
		if (!lastStateTime.ContainsKey(s.GetType()))
		{
			// -1 means this state class has never been entered through StopCurrentState.
			return -1f;
		}
		return lastStateTime[s.GetType()];
	}
}
