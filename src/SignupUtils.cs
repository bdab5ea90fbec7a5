using UnityEngine;


/// <summary>
/// 每日签到工具类
/// </summary>
public class SignupUtils
{
    /// <summary>
    /// 得到签到天数
    /// </summary>
    /// <returns>累积签到天数</returns>
    public static int GetSignupDays()
    {
        return DataStatic.playerRecord.GetSignupDays();
    }

    /// <summary>
    /// 签到领取奖励
    /// </summary>
    /// <returns>如果不能签到，则会返回false</returns>
    public static bool Signup()
    {
        return DataStatic.playerRecord.Signup();
    }

    /// <summary>
    /// 能否签到
    /// </summary>
    /// <returns></returns>
    public static bool CanSignup()
    {
        return DataStatic.playerRecord.CanSignup();
    }


}
