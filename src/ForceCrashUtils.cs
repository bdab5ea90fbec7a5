/*
 * Passes the category to Unity's Utils.ForceCrash, deliberately crashing the running player.
 */
using UnityEngine;
using UnityEngine.Diagnostics;
public class ForceCrashUtils
{
	public static void Crash(ForcedCrashCategory type)
	{
		Utils.ForceCrash(type);
	}
}
