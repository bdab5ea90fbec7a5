/*
 * Holds an asset's name and type, the local path derived from both, and a bundle to load it from.
 */
using UnityEngine;

public class CachedAssetBundle
{
    public string name;
    public string path;
    public Object data;
    public eAssetType type;
    public AssetBundle ab;

    public CachedAssetBundle(string n, eAssetType t)
    {
        name = n;
        path = PathUtils.GetResourceLocalPath(t, n);
        type = t;
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// ab must be assigned before this runs; it returns the asset matching name.
    /// </summary>
    public Object GetResource()
    {
        var ss = ab.GetAllAssetNames();
        for (int i = 0; i < ss.Length; i++)
        {
            Debug.Log(ab.LoadAsset(name));
        }
        return ab.LoadAsset(name);
    }
}
