/*
 * Kinds of work an item can be under, with fixed values 0 to 11; None = 0 means no work.
 */
using UnityEngine;

/// <summary>
/// 物品工作状态
/// </summary>
public enum WorkItemState
{
    None = 0,
    Floor = 1,//铺地板
    Cockroach = 2,//杀蟑
    Pipe = 3,//铺管道
    Wallpaper = 4,//贴墙纸
    FurnitureRecycle = 5,//分解家具
    FurnitureSmash = 6,//砸碎家具
    CeramicTile = 7,//铺瓷砖
    Garbage = 8,//垃圾打扫
    FurnitureInstall = 9,//安装家具
    FurniturePlace = 10,//放置家具
    Grass = 11 //割草
}
