/*
 * Keeps every red point node in one static dictionary keyed by its slash-separated path, where the
 * parent is the path minus its last segment, so "a/b/c" has parent "a/b". Components register and
 * unregister themselves, and TriggerRed drives the state. Lighting a node marks it as lit in its
 * own right (isSelf) and lights every registered ancestor. Clearing it turns off only the node and
 * those ancestors whose own flag and whole subtree are clear. Children are found by scanning all
 * entries for a matching parentPath, so each lookup is linear in the number of nodes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 红点节点处理器
/// </summary>
public class RedPointHandler
{
    /// <summary>
    /// Being static, the dictionary is shared across scenes, and entries stay until their receiver
    /// unregisters.
    /// </summary>
    private static Dictionary<string, RedPointNode> nodeDic = new Dictionary<string, RedPointNode>();
    
    /// <summary>
    /// 注册红点节点
    /// </summary>
    /// <param name="path"></param>
    /// <param name="reciever"></param>
    public static void Register(string path, IRedPointNodeReciever reciever)
    {
        // A duplicate path is rejected with an error, and the first registration stays.
        if (nodeDic.ContainsKey(path))
        {
            Debug.LogError("Has already regiest!:" + path);
        }
        else
        {
            // A path without '/' is a root with an empty parentPath, so the ancestor walk in
            // SetNodeNParent stops there unless a node is registered under the empty path.
            if (path.Split('/').Length > 1)
            {
                var parentPath = GetParentPath(path);
                RedPointNode node = new RedPointNode(reciever, path, parentPath);

                nodeDic.Add(path, node);
            }
            else
            {
                RedPointNode node = new RedPointNode(reciever, path, "");

                nodeDic.Add(path, node);
            }

        }
    }

    /// <summary>
    /// 注销红点节点
    /// </summary>
    /// <param name="reciever"></param>
    public static void Unregister(IRedPointNodeReciever reciever)
    {
        // Only the first entry held by this receiver is removed, and returning right after Remove
        // stops the enumeration over the changed dictionary.
        foreach (var n in nodeDic)
        {
            if (n.Value.reciever == reciever)
            {
                nodeDic.Remove(n.Key);
                return;
            }
        }
    }

    /// <summary>
    /// Joins all segments but the last, so "a/b/c" gives "a/b". A single-segment path is returned
    /// unchanged, though Register only calls this with two or more segments.
    /// </summary>
    private static string GetParentPath(string path)
    {
        string[] pathArr = path.Split('/');
        string parentPath = "";
        if (pathArr.Length >= 2)
        {
            for (int i = 0; i < pathArr.Length - 1; i++)
            {
                if (i == 0)
                {
                    parentPath += pathArr[i];
                }
                else
                {
                    parentPath += "/" + pathArr[i];
                }
            }
        }
        else
        {
            return path;
        }
        return parentPath;
    }

    private static RedPointNode GetNode(string path)
    {
        if (nodeDic.ContainsKey(path))
        {
            return nodeDic[path];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 看节点是否存在
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private static bool HasNode(string key)
    {
        return nodeDic.ContainsKey(key);
    }

    /// <summary>
    /// 获取节点的所有子节点
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static List<RedPointNode> GetChildren(RedPointNode node)
    {
        List<RedPointNode> childrenNode = new List<RedPointNode>();
        foreach (var n in nodeDic)
        {
            if (n.Value.parentPath.Equals(node.path))
            {
                childrenNode.Add(n.Value);
            }
        }

        return childrenNode;
    }

    /// <summary>
    /// 对于某个节点，它其自身和它的所有子节点是否都不是红点
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static bool IsNodeAllClean(RedPointNode node)
    {
        var children = GetChildren(node);
        // The recursion checks isSelf, not currentIsRed, so a node lit only because of a
        // descendant counts as clean once nothing in its subtree is lit in its own right. Example:
        // with a/b/c lit itself, a/b and a are red but not isSelf, and IsNodeAllClean(a) is false
        // through c.
        bool isAllClean = !node.isSelf;
        if (isAllClean)
        {
            for (int i = 0; i < children.Count; i++)
            {
                if (!IsNodeAllClean(children[i]))
                {
                    isAllClean = false;
                }
            }
        }
        return isAllClean;
    }

    private static void SetNodeRed(RedPointNode node, bool isRed)
    {
        if (isRed)
        {
            SetNodeNParent(node, isRed, true);
        }
        else
        {
            // Clearing drops only the node's own flag. If a descendant is still lit in its own
            // right the node stays red; otherwise it and its clean ancestors go dark.
            node.isSelf = false;

            if (IsNodeAllClean(node))
            {
                SetNodeNParent(node, false, false);
            }

        }
    }
    /// <summary>
    /// 设置节点自身及其父节点
    /// </summary>
    /// <param name="node"></param>
    /// <param name="isRed"></param>
    /// <param name="isSelf"></param>
    private static void SetNodeNParent(RedPointNode node, bool isRed, bool isSelf)
    {
        // isSelf is set only on the node lit directly. The upward pass never touches the
        // ancestors' isSelf flags.
        node.isSelf = isRed && isSelf;
        node.SetRed(isRed);
        var parents = new List<RedPointNode>();
        var p = GetNode(node.parentPath);
        if (p != null)
        {
            parents.Add(p);
            // The walk goes up one parent at a time, so the list never holds more than two
            // entries. Trace with a, a/b and a/b/c registered: clearing a/b/c after lighting it
            // turns off a/b/c, then a/b and a while they are clean. If a/b is still isSelf, the
            // walk returns at a/b.
            while (parents.Count > 0)
            {
                if (isRed)
                {
                    parents[0].SetRed(isRed);
                }
                else
                {
                    // The walk stops at the first ancestor still lit itself or having a lit
                    // descendant, leaving everything above it unchanged.
                    if (IsNodeAllClean(parents[0]))
                    {
                        parents[0].SetRed(isRed);
                    }
                    else
                    {
                        return;
                    }
                }
                var par = GetNode(parents[0].parentPath);
                if (par != null)
                {
                    parents.Add(par);
                }
                parents.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// 触发节点是否为红点
    /// </summary>
    /// <param name="path"></param>
    /// <param name="isRed"></param>
    public static void TriggerRed(string path, bool isRed)
    {
        // An unknown path is logged and otherwise ignored.
        if (nodeDic.ContainsKey(path))
        {
            SetNodeRed(nodeDic[path], isRed);
        }
        else
        {
            Debug.LogError("No such node in path:" + path);
        }
    }
    /// <summary>
    /// 触发节点是否显示为红点
    /// </summary>
    /// <param name="reciever"></param>
    /// <param name="isRed"></param>
    public static void TriggerRed(IRedPointNodeReciever reciever, bool isRed)
    {
        foreach (var n in nodeDic)
        {
            if (n.Value.reciever == reciever)
            {
                SetNodeRed(n.Value, isRed);
                return;
            }
        }
    }
    /// <summary>
    /// 通过IRedPointNodeReciever得到节点在路径
    /// </summary>
    /// <param name="reciever"></param>
    /// <returns></returns>
    public static string GetPath(IRedPointNodeReciever reciever)
    {
        // This is a linear search by receiver; an unregistered receiver logs an error and yields
        // an empty string.
        foreach (var n in nodeDic)
        {
            if (n.Value.reciever == reciever)
            {
                return n.Key;
            }
        }
        Debug.LogError("Not right path!");
        return "";
    }
    /// <summary>
    /// 通过IRedPointNodeReciever得到节点父节点的路径
    /// </summary>
    /// <param name="reciever"></param>
    /// <returns></returns>
    public static string GetParentPath(IRedPointNodeReciever reciever)
    {
        // RedPointCom.Awake calls this right after Register, so a failed registration gives an
        // empty parent path here.
        foreach (var n in nodeDic)
        {
            if (n.Value.reciever == reciever)
            {
                return n.Value.parentPath;
            }
        }
        Debug.LogError("No right path!");
        return "";
    }
    /// <summary>
    /// 得到节点是否被点亮
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static bool IsNodeRed(string path)
    {
        // Returns the displayed state, which is also true when the node is lit only through a
        // descendant. Unknown paths give false.
        var node = GetNode(path);
        if (node != null)
        {
            return node.currentIsRed;
        }
        else
        {
            Debug.Log("Cant find node at path:" + path);
        }
        return false;
    }
}
