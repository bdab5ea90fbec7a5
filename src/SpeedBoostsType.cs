/*
 * Boost tiers are numbered 1 to 4; with no zero member, an unset field holds an unnamed value.
 */
using UnityEngine;

public enum SpeedBoostsType
{
    /// <summary>
    /// 青铜
    /// </summary>
    Bronze = 1,

    /// <summary>
    /// 白银
    /// </summary>
    Silver = 2,

    /// <summary>
    /// 金
    /// </summary>
    Gold = 3,

    /// <summary>
    /// 史诗
    /// </summary>
    Epic = 4
}
