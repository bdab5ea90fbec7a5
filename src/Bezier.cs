/*
 * Quadratic Bezier from start, through the middle control point, to end, timed in seconds over
 * m_time.
 */
using UnityEngine;
public class Bezier
{
	private Vector3 m_middle;
	private Vector3 m_start;
	private Vector3 m_end;
	private float m_time;
	public Bezier(Vector3 s, Vector3 e, Vector3 m, float t)
	{
		m_start = s;
		m_end = e;
		m_middle = m;
		m_time = t;
	}
	public Vector3 GetPointAt(float sec)
	{
		// Clamped fraction of the duration; at sec = m_time/2 the result is 0.25 start + 0.5
		// middle + 0.25 end.
		float lerp = Mathf.Clamp(sec / m_time, 0f, 1f);
		Vector3 startToMiddle = m_start + (m_middle - m_start) * lerp;
		Vector3 middleToEnd = m_middle + (m_end - m_middle) * lerp;
		return (middleToEnd - startToMiddle) * lerp + startToMiddle;
	}
}
