/*
 * Random selection helpers built on UnityEngine.Random. They cover weighted picks from a
 * dictionary, uniform picks from lists and enum values, picks that exclude given values, random
 * visiting order, and random points on a segment or a flat disc.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
public class RandomUtils
{
	public static object GetRand(Dictionary<object, float> objs)
	{
		float cumulative = 0f;
		// Weights act as cumulative percentages in enumeration order: with {a:30, b:70} and a roll
		// of 45, a is skipped and b is returned. Weights summing below the roll throw.
		float roll = UnityEngine.Random.Range(0f, 100f);
		foreach (KeyValuePair<object, float> entry in objs)
		{
			if (roll < entry.Value + cumulative)
			{
				return entry.Key;
			}
			cumulative += entry.Value;
		}
		throw new Exception("NoSelect!" + roll);
	}
	public static T GetRand<T>(List<T> ts)
	{
		return ts[UnityEngine.Random.Range(0, ts.Count)];
	}
	public static T GetRandomEnum<T>()
	{
		T[] values = (T[])Enum.GetValues(typeof(T));
		return values[UnityEngine.Random.Range(0, values.Length)];
	}
	public static T GetRandEnum<T>(T t)
	{
		T[] values = (T[])Enum.GetValues(typeof(T));
		if (values.Length == 1)
		{
			throw new Exception("Can't random from null enum!");
		}
		T result;
		// Rerolls until the pick differs from t; a single-value enum throws instead.
		do
		{
			result = values[UnityEngine.Random.Range(0, values.Length)];
		}
		while (result.Equals(t));
		return result;
	}
	public static T GetRandEnum<T>(List<T> ts)
	{
		T[] values = (T[])Enum.GetValues(typeof(T));
		if (values.Length == 1)
		{
			throw new Exception("Can't random from null enum!");
		}
		T result;
		// Loops until it draws a value outside ts, so at least one enum value must be absent from
		// ts.
		do
		{
			result = values[UnityEngine.Random.Range(0, values.Length)];
		}
		while (ts.Contains(result));
		return result;
	}
	public static List<T> GetRandEnums<T>(int count, List<T> ts)
	{
		List<T> remaining = new List<T>((T[])Enum.GetValues(typeof(T)));
		remaining.RemoveAll((T t) => ts.IndexOf(t) >= 0);
		// Count is capped by what remains: 5 values minus 2 excluded with count 10 draws 3. Each
		// pick is removed, so the picks are distinct.
		count = Mathf.Clamp(count, 1, remaining.Count);
		List<T> picks = new List<T>();
		for (int i = 0; i < count; i++)
		{
			T pick = remaining[UnityEngine.Random.Range(0, remaining.Count)];
			remaining.Remove(pick);
			picks.Add(pick);
		}
		return picks;
	}
	public static T GetRandExcept<T>(List<T> list, T t)
	{
		if (list.Count <= 1)
		{
			throw new Exception("Cant get random from list which size = 0!");
		}
		T pick = list[UnityEngine.Random.Range(0, list.Count)];
		if (pick.Equals(t))
		{
			return GetRandExcept(list, t);
		}
		return pick;
	}
	public static float GetRandomSign()
	{
		// Mathf.Sign returns 1 for zero, so only +1 or -1 come out.
		return Mathf.Sign(UnityEngine.Random.Range(-1f, 1f));
	}
	public static void RandomForeach<T>(List<T> list, Func<T, bool> func)
	{
		// Works on a copy, visiting each item once in random order until func returns true.
		List<T> remaining = new List<T>(list);
		for (int i = remaining.Count - 1; i > -1; i--)
		{
			int index = UnityEngine.Random.Range(0, remaining.Count);
			bool stop = func(remaining[index]);
			remaining.RemoveAt(index);
			if (stop)
			{
				break;
			}
		}
	}
	public static UnityEngine.Vector3 GetRandomVector3InLine(UnityEngine.Vector3 p1, UnityEngine.Vector3 p2)
	{
		float fraction = UnityEngine.Random.Range(0f, 1f);
		return p1 + (p2 - p1) * fraction;
	}
	public static UnityEngine.Vector3 GetRandomVector3InCircle(UnityEngine.Vector3 pos, float radius)
	{
		Vector2 circlePoint = UnityEngine.Random.insideUnitCircle;
		// The unit-circle sample is laid on the XZ plane, so the height stays at pos.y.
		return pos + new Vector3(circlePoint.x, 0f, circlePoint.y) * radius;
	}
}
