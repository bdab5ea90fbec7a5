/*
 * Holds one node's paths and two flags: currentIsRed mirrors the last shown state, and isSelf
 * marks a node lit directly. SetRed forwards to the receiver.
 */
using UnityEngine;

/// <summary>
/// 红点节点
/// </summary>
public class RedPointNode
{
    public IRedPointNodeReciever reciever;
    public string parentPath;
    public string path;
    public bool currentIsRed;
    public bool isSelf;

    public RedPointNode(IRedPointNodeReciever rvr, string pth, string pntpth)
    {
        reciever = rvr;
        path = pth;
        parentPath = pntpth;
    }
    public void SetRed(bool isRed)
    {
        currentIsRed = isRed;
        reciever.SetRed(isRed);
        currentIsRed = isRed;
    }
}
