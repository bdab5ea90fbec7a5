/*
 * Has the same fields as CakeMachiemEggNeedInfo: Target, Offset, scaling settings, and an egg flag
 * with first and second counts.
 */
using UnityEngine;

public struct CakeMachiemMilkNeedInfo
{
    public Transform Target;//面板的跟随目标
    public Vector3 Offset;//面板的坐标默认偏移量
    public int Id;//Id标记
    public bool ChangeScale;//是否需要改变大小来适应镜头变化
    public float ScaleIndex;//大小变化的比例值
    public bool Egg;//需要鸡蛋箱
    public int EggCount;//鸡蛋的数量
    public int EggMaxCount; //第2次需要鸡蛋的数量
}
