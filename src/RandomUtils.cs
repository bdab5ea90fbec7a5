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
		float num = 0f;
		// Weights act as cumulative percentages in enumeration order: with {a:30, b:70} and a roll
		// of 45, a is skipped and b is returned. Weights summing below the roll throw.
		float num2 = UnityEngine.Random.Range(0f, 100f);
		foreach (KeyValuePair<object, float> obj in objs)
		{
			if (num2 < obj.Value + num)
			{
				return obj.Key;
			}
			num += obj.Value;
		}
		throw new Exception("NoSelect!" + num2);
	}
	public static T GetRand<T>(List<T> ts)
	{
		return ts[UnityEngine.Random.Range(0, ts.Count)];
	}
	public static T GetRandomEnum<T>()
	{
		T[] array = (T[])Enum.GetValues(typeof(T));
		return array[UnityEngine.Random.Range(0, array.Length)];
	}
	public static T GetRandEnum<T>(T t)
	{
		T[] array = (T[])Enum.GetValues(typeof(T));
		if (array.Length == 1)
		{
			throw new Exception("Can't random from null enum!");
		}
		T result;
		// Rerolls until the pick differs from t; a single-value enum throws instead.
		do
		{
			result = array[UnityEngine.Random.Range(0, array.Length)];
		}
		while (result.Equals(t));
		return result;
	}
	public static T GetRandEnum<T>(List<T> ts)
	{
		T[] array = (T[])Enum.GetValues(typeof(T));
		if (array.Length == 1)
		{
			throw new Exception("Can't random from null enum!");
		}
		T result;
		// Loops until it draws a value outside ts, so at least one enum value must be absent from
		// ts.
		do
		{
			result = array[UnityEngine.Random.Range(0, array.Length)];
		}
		while (ts.Contains(result));
		return result;
	}
	public static List<T> GetRandEnums<T>(int count, List<T> ts)
	{
		List<T> list = new List<T>((T[])Enum.GetValues(typeof(T)));
		list.RemoveAll((T t) => ts.IndexOf(t) >= 0);
		// Count is capped by what remains: 5 values minus 2 excluded with count 10 draws 3. Each
		// pick is removed, so the picks are distinct.
		count = Mathf.Clamp(count, 1, list.Count);
		List<T> list2 = new List<T>();
		for (int i = 0; i < count; i++)
		{
			T val = list[UnityEngine.Random.Range(0, list.Count)];
			list.Remove(val);
			list2.Add(val);
		}
		return list2;
	}
	public static T GetRandExcept<T>(List<T> list, T t)
	{
		if (list.Count <= 1)
		{
			throw new Exception("Cant get random from list which size = 0!");
		}
		T val = list[UnityEngine.Random.Range(0, list.Count)];
		if (val.Equals(t))
		{
			return GetRandExcept(list, t);
		}
		return val;
	}
	public static float GetRandomSign()
	{
		// Mathf.Sign returns 1 for zero, so only +1 or -1 come out.
		return (float)Mathf.Sign(UnityEngine.Random.Range(-1f, 1f));
	}
	public static void RandomForeach<T>(List<T> list, Func<T, bool> func)
	{
		// Works on a copy, visiting each item once in random order until func returns true.
		List<T> list2 = new List<T>(list);
		for (int num = list2.Count - 1; num > -1; num--)
		{
			int index = UnityEngine.Random.Range(0, list2.Count);
			bool flag = func(list2[index]);
			list2.RemoveAt(index);
			if (flag)
			{
				break;
			}
		}
	}
	public static UnityEngine.Vector3 GetRandomVector3InLine(UnityEngine.Vector3 p1, UnityEngine.Vector3 p2)
	{
		float num = UnityEngine.Random.Range(0f, 1f);
		return p1 + (p2 - p1) * num;
	}
	public static UnityEngine.Vector3 GetRandomVector3InCircle(UnityEngine.Vector3 pos, float radius)
	{
		Vector2 vector = UnityEngine.Random.insideUnitCircle;
		// The unit-circle sample is laid on the XZ plane, so the height stays at pos.y.
		return pos + new Vector3(vector.x, 0f, vector.y) * radius;
	}
}
