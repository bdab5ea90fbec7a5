/*
 * Hierarchy helpers: GetChilds copies a transform's direct children into a list, so callers may
 * destroy or move them while walking it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extend
{
    public static List<Transform> GetChilds(Transform trans)
    {
        List<Transform> childs = new List<Transform>();
        foreach (Transform child in trans)
        {
            childs.Add(child);
        }
        return childs;
    }
}
