/*
 * File-system helpers for the load and update managers: folder checks and a file's MD5 as lowercase
 * hex, the form the update manifest is compared against.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public class IOHelper
{
    public static bool IsDirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    public static string md5file(string path)
    {
        using (FileStream fs = File.OpenRead(path))
        using (MD5 md5 = MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLower();
        }
    }
}
