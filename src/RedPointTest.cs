/*
 * Start runs after the components' Awake, so their nodes are already registered. It hides each
 * listed component's red point object, which changes only visuals and not node state. It then
 * lights redPointCom's node, so its registered ancestors light too.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// RedPoint使用说明：
/// 1、将RedPointCom挂到按钮的物体上并设置好红点节点文字(RedPointCom的path变量)。
/// 2、将一个红点的gameobject拖到RedPointCom的redPointGo字段上。
/// 3、被挂载了RedPointCom的物体负责出发红点事件传递，请将其启用。
/// 4、代码触发红点点亮则是使用RedPointHandler的 TriggerRed类方法即可。
///    例如：点击后点亮则用RedPoinCom提供的路径 RedPointHandler.TriggerRed(redPointCom.path, true)，
///    将指定节点的父节点都点亮并设置上附属节点状态(child)。
///    使用RedPointHandler的IsNodeRed可以查看指定节点是否被点亮。
/// 
/// 5、RedPointTest是红点脚本的测试脚本，仅供参考。
/// </summary>
public class RedPointTest : MonoBehaviour
{
    public RedPointCom redPointCom;
    public List<RedPointCom> allPoints = new List<RedPointCom>();
    void Start()
    {
        for (int i = 0; i < allPoints.Count; i++)
        {
            allPoints[i].SetRed(false);
        }
        RedPointHandler.TriggerRed(redPointCom.path, true);
    }

    void Update()
    {

    }
}
