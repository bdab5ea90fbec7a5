/*
 * BigInteger helpers that scale floats by 10000 to keep four decimal places in integer arithmetic.
 */
using System.Numerics;
using UnityEngine;
public static class NumberUtils
{
	public static BigInteger Mutifloat(this BigInteger n, float x)
	{
		x *= 10000f;
		if (x == float.PositiveInfinity)
		{
			throw new System.Exception("float too large!");
		}
		// Digits past four decimals truncate: n 1000 and x 1.23456 give 12345 x 1000 / 10000 =
		// 1234.
		return BigInteger.Divide(new BigInteger(x) * n, new BigInteger(10000));
	}
	public static float DivideToFloat(this BigInteger d1, BigInteger d2)
	{
		d1 *= new BigInteger(10000);
		// 1 / 3 becomes 10000 / 3 = 3333, returned as 0.3333.
		BigInteger quotient = BigInteger.Divide(d1, d2);
		if (quotient >= new BigInteger(float.MaxValue))
		{
			throw new System.Exception("result float too large!");
		}
		return (float)quotient / 10000f;
	}
	public static BigInteger PowBigInt(this float n, int x)
	{
		if (Mathf.Pow(n, x) != float.PositiveInfinity)
		{
			return new BigInteger(Mathf.Pow(n, x));
		}
		int finiteExp = x;
		int peeledExp = 0;
		// Peels five off the exponent until the float power is finite, then multiplies by the
		// recursively built remainder.
		while (Mathf.Pow(n, finiteExp) == float.PositiveInfinity && finiteExp >= 1)
		{
			finiteExp -= 5;
			peeledExp += 5;
		}
		return new BigInteger(Mathf.Pow(n, finiteExp)) * PowBigInt(n, peeledExp);
	}
}
