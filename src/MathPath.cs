/*
 * Straight-line path base; subclasses override GetPointAt, which here always returns the end
 * point.
 */
using UnityEngine;
public class MathPath
{
	protected Vector3 m_start;
	protected Vector3 m_end;
	protected float m_time;
	public virtual Vector3 GetPointAt(float sec)
	{
		return m_end;
	}
	public virtual Vector3 GetStartPoint()
	{
		return m_start;
	}
	public virtual Vector3 GetEndPoint()
	{
		return m_end;
	}
	public virtual float GetFullTime()
	{
		return m_time;
	}
	public virtual float GetCurrentPathLastSec(float z)
	{
		// Start z 0, end z 10 and time 2 give speed 5, so z = 4 leaves 1.2 seconds.
		float zSpeed = Mathf.Abs((m_end - m_start).z) / m_time;
		return Mathf.Abs(z - m_end.z) / zSpeed;
	}
	public virtual Vector3 GetPointAroundZ(float z)
	{
		float d = (z - m_start.z) / (m_end - m_start).z;
		return m_start + (m_end - m_start) * d;
	}
}
