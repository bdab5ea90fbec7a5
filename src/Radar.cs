/*
 * Ballistic arc under gravity G that reaches the end point exactly at the given time. The query
 * methods convert between time and position, height or depth along the arc.
 */
using DG.Tweening;
using UnityEngine;
using LitJson;
public class Radar : MathPath
{
	public const float GRAVITY = 10f;
	public float G = 10f;
	public float m_yspeed;
	public float m_xspeed;
	public float m_zspeed;
	public Radar(Vector3 start, Vector3 end, float time, float g = 10f)
	{
		m_start = start;
		m_end = end;
		m_time = time;
		G = g;
		Vector3 delta = end - start;
		if (m_time != 0f)
		{
			m_xspeed = delta.x / m_time;
			m_zspeed = delta.z / m_time;
			// Solves y(T) = vy T - G T²/2 = dy; dy 0, T 2 and G 10 give vy 10 and an apex of
			// height 5 at t 1.
			m_yspeed = delta.y / m_time + G * m_time / 2f;
		}
		else
		{
			m_xspeed = 0f;
			m_zspeed = 0f;
			m_yspeed = 0f;
			Debug.LogError("Time is 0");
		}
	}
	public override Vector3 GetPointAt(float sec)
	{
		Vector3 point = m_start + new Vector3(m_xspeed * sec, m_yspeed * sec - G * sec * sec * 0.5f, m_zspeed * sec);
		if (!float.IsNaN(point.x) && !float.IsInfinity(point.x) && !float.IsNaN(point.y) && !float.IsInfinity(point.y) && !float.IsNaN(point.z) && !float.IsInfinity(point.z))
		{
			return point;
		}
		// Any NaN or infinite component collapses the whole result to the origin.
		return Vector3.zero;
	}
	public Vector3 GetSpeedAt(float sec, float cell = 0.05f)
	{
		// Backward difference over cell; at sec 0 it becomes forward, sampling times 0 and 0.05.
		float second = sec - cell;
		if (sec == 0f)
		{
			second = sec;
			sec += cell;
		}
		return (GetPointAt(sec) - GetPointAt(second)) / cell;
	}
	public override Vector3 GetStartPoint()
	{
		return m_start;
	}
	public override Vector3 GetEndPoint()
	{
		return m_end;
	}
	public override float GetFullTime()
	{
		return m_time;
	}
	public override Vector3 GetPointAroundZ(float z)
	{
		z -= m_start.z;
		return GetPointAt(z / m_zspeed);
	}
	public Vector3 GetPointAroundY(float p)
	{
		p -= m_start.y;
		if (m_yspeed * m_yspeed - 2f * G * p > 0f)
		{
			// Takes the later root of G/2 t² - vy t + p = 0, the descending crossing: vy 10, G 10
			// and height 0 give t 2. At the apex itself the strict check fails and the origin is
			// returned.
			float sec = (m_yspeed + Mathf.Sqrt(m_yspeed * m_yspeed - 2f * G * p)) / G;
			return GetPointAt(sec);
		}
		return Vector3.zero;
	}
	public float GetSecAroundY(float p)
	{
		p -= m_start.y;
		if (m_yspeed * m_yspeed - 2f * G * p > 0f)
		{
			return (m_yspeed + Mathf.Sqrt(m_yspeed * m_yspeed - 2f * G * p)) / G;
		}
		return -1f;
	}
	public Vector3 GetVertex()
	{
		return GetPointAt(m_yspeed / G);
	}
}
