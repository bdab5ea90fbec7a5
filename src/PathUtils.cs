/*
 * Builds type/name resource paths, rooted either at the app's persistent data folder or at a fixed
 * server host prefix.
 */
using UnityEngine;
using System;
using System.IO;
public class PathUtils
{
	public const string WEB_SERVER = "127.0.0.1";
	public static string GetResourceResourcePath(eAssetType type, string name)
	{
		if (name.IndexOf('.') >= 0)
		{
			// Cuts only at the last dot: "a.b.png" becomes "a.b".
			name = name.Substring(0, name.LastIndexOf('.'));
		}
		return type + "/" + name;
	}
	public static string GetResourceLocalPath(eAssetType type, string name)
	{
		return GetResourceLocalPath(type + "/" + name).Trim();
	}
	public static string GetResourceLocalPath(string name)
	{
		return (Application.persistentDataPath + "/" + name).Trim();
	}
	public static string GetResourceWebPath(eAssetType type, string name)
	{
		return GetResourceWebPath(type + "/" + name).Trim();
	}
	public static string GetResourceWebPath(string name)
	{
		return ("127.0.0.1/" + name).Trim();
	}
	public static string GetFileName(string path)
	{
		string[] array = path.Split('/');
		// Without any slash the whole string comes back.
		return array[array.Length - 1];
	}
	public static void CheckPath(string path)
	{
		// Takes the parent folder of a file path and calls IOHelper.CreateDirectory when IOHelper
		// reports it missing.
		string directoryName = Path.GetDirectoryName(path);
		if (!IOHelper.IsDirectoryExists(directoryName))
		{
			IOHelper.CreateDirectory(directoryName);
		}
	}
}
