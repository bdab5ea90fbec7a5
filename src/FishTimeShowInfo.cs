/*
 * Holds only the follow target, offset, id and scale settings for a panel.
 */
using UnityEngine;

public struct FishTimeShowInfo
{
    public Transform Target;//面板的跟随目标
    public Vector3 Offset;//面板的坐标默认偏移量
    public int Id;//Id标记
    public bool ChangeScale;//是否需要改变大小来适应镜头变化
    public float ScaleIndex;//大小变化的比例值
}
