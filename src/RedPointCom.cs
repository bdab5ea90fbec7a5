/*
 * Binds a Button to one node of the static red point tree. In Awake it registers under its path
 * and caches the parent path. Each click toggles that node through the handler, which calls SetRed
 * back to show or hide the red point object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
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
/// <summary>
/// 红点节点组件
/// </summary>
[RequireComponent(typeof(Button))]

public class RedPointCom : MonoBehaviour,IRedPointNodeReciever
{
    public GameObject redPointGo;
    public Button btn;

    private void Awake()
    {
        // This runs in Awake, so path must be set in the Inspector first. A duplicate path is only
        // logged, and the parent lookup below then logs again and yields an empty string.
        RedPointHandler.Register(path, this);
        parent = RedPointHandler.GetParentPath(this);
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);

    }
    private void OnDestroy()
    {
        RedPointHandler.Unregister(this);
    }
    public string path = "";
    public string parent = "";
    private void OnClick()
    {
        RedPointHandler.TriggerRed(path, !RedPointHandler.IsNodeRed(path));
    }

    public void SetRed(bool isRed)
    {
        redPointGo.SetActive(isRed);
    }
}
