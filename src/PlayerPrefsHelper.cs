/*
 * Stores objects in PlayerPrefs as LitJson text, using the given file name as the key. SetData
 * serializes the object with JsonMapper, GetData maps the stored text back into T, and IsExists
 * tells whether that key has been written.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

public static class PlayerPrefsHelper {
    public static bool IsExists(string fileName) {
        return PlayerPrefs.HasKey(fileName);
    }

    /// <summary>
    /// Clears every PlayerPrefs key, not only the ones written here.
    /// </summary>
    public static void DeleteAll() {
        PlayerPrefs.DeleteAll();
    }

    public static void SetData(string fileName, object pObject) {
        // Serialization happens before the old key is deleted, so an object that fails to
        // serialize leaves the stored value intact.
        string json = PlayerPrefsHelper.SerializeObject(pObject);
        PlayerPrefs.DeleteKey(fileName);
        PlayerPrefs.SetString(fileName, json);
    }

    public static T GetData<T>(string fileName) {
        // Check IsExists first: a missing key yields PlayerPrefs' default string instead of saved
        // data.
        return PlayerPrefsHelper.DeserializeObject<T>(PlayerPrefs.GetString(fileName));
    }

    private static string RijndaelEncrypt(string pString, string pKey) {
        byte[] bytes = Encoding.UTF8.GetBytes(pKey);
        byte[] bytes2 = Encoding.UTF8.GetBytes(pString);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = bytes;
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor();
        byte[] inArray = cryptoTransform.TransformFinalBlock(bytes2, 0, bytes2.Length);
        return Convert.ToBase64String(inArray, 0, inArray.Length);
    }

    private static string RijndaelDecrypt(string pString, string pKey) {
        byte[] bytes = Encoding.UTF8.GetBytes(pKey);
        byte[] array = Convert.FromBase64String(pString);
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = bytes;
        rijndaelManaged.Mode = CipherMode.ECB;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        ICryptoTransform cryptoTransform = rijndaelManaged.CreateDecryptor();
        byte[] bytes2 = cryptoTransform.TransformFinalBlock(array, 0, array.Length);
        return Encoding.UTF8.GetString(bytes2);
    }

    private static string SerializeObject(object pObject) {
        // JsonMapper writes public fields and properties; GetData reads the text back with the
        // matching ToObject call.
        return JsonMapper.ToJson(pObject);
    }

    private static T DeserializeObject<T>(string pString) {
        return JsonMapper.ToObject<T>(pString);
    }

    private static JsonData DeserializeObject(string pString) {
        return JsonMapper.ToObject(pString);
    }
}
