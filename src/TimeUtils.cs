/*
 * Formats second counts as duration strings in three styles and converts between DateTime values
 * and yyyy-MM-dd HH:mm:ss text. Each duration formatter splits the seconds into days, hours,
 * minutes and seconds by successive subtraction and integer truncation.
 */
using System;
using UnityEngine;

public class TimeUtils
{
    /// <summary>
    /// 按照秒得到汉字String
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string GetTimeStrChinese(float s)
    {
        int day = (int)(s / 24 / 3600);
        int hour = (int)((s - day * 24 * 3600) / 3600);
        int min = (int)((s - day * 24 * 3600 - hour * 3600) / 60);
        int sec = (int)(s - day * 24 * 3600 - hour * 3600 - min * 60);

        // Each nonzero unit is printed as two digits with a unit suffix, and zero units are
        // dropped one by one, while seconds always appear. 3725 gives hours 01, minutes 02 and
        // seconds 05, and 3605 skips the minute part.
        return (day == 0 ? ("") : (day.ToString("00") + "天")) +
             (hour == 0 ? ("") : (hour.ToString("00") + "小时")) +
             (min == 0 ? ("") : (min.ToString("00") + "分")) +
             sec.ToString("00") + "秒";
    }
    /// <summary>
    /// 精确时间 例如24:20:13:04
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string GetTimeStrExact(float s, bool remainMS = false)
    {
        int day = (int)(s / 24 / 3600);
        int hour = (int)((s - day * 24 * 3600) / 3600);
        int min = (int)((s - day * 24 * 3600 - hour * 3600) / 60);
        float sec = (s - day * 24 * 3600 - hour * 3600 - min * 60);
        // With remainMS, the seconds are multiplied by 100 and printed through the custom format
        // 00:00, where the colon is a literal, so 5.5 s becomes 550 and prints as 05:50.
        string secStr = remainMS ? "00:00" : "00";
        // Days show only when nonzero, hours whenever days or hours are nonzero, and minutes
        // always. 125 gives 02:05, 3725 gives 01:02:05 and 90061 gives 01:01:01:01.
        bool startZeroS = (day > 0);
        bool startZeroM = startZeroS || hour > 0;
        bool startZeroH = startZeroM;

        return (startZeroS ? (day.ToString("00") + ":") : ("")) +
             ((startZeroH) ? (hour.ToString("00") + ":") : ("")) +
             (min.ToString("00") + ":") +
             ((int)(remainMS ? sec * 100 : sec)).ToString(secStr);
    }
    /// <summary>
    /// Uses the same splitting and visibility rules as GetTimeStrExact, with d, h, m and s suffixes
    /// instead of colons and no sub-second part: 125 gives 02m05s.
    /// </summary>
    public static string GetBoostsTimeStrExact(float s)
    {
        int day = (int)(s / 24 / 3600);
        int hour = (int)((s - day * 24 * 3600) / 3600);
        int min = (int)((s - day * 24 * 3600 - hour * 3600) / 60);
        float sec = (s - day * 24 * 3600 - hour * 3600 - min * 60);
        bool startZeroS = (day > 0);
        bool startZeroM = startZeroS || hour > 0;
        bool startZeroH = startZeroM;

        return (startZeroS ? (day.ToString("00") + "d") : ("")) +
             ((startZeroH) ? (hour.ToString("00") + "h") : ("")) +
             (min.ToString("00") + "m") +
             ((int)sec).ToString("00") + "s";
    }
    /// <summary>
    /// 当前具体时间 如2018-01-02 14:30:59
    /// </summary>
    /// <returns></returns>
    public static string GetDateTimeStr()
    {
        // Uses the local clock, and HH is the 24-hour clock.
        return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
    /// <summary>
    /// 添加1天的日期 如2018-01-02 14:30:59
    /// </summary>
    /// <returns></returns>
    public static string GetNextDayDateTimeStr()
    {
        DateTime time = System.DateTime.Now;
        time = time.AddDays(1);
        return time.ToString("yyyy-MM-dd HH:mm:ss");
    }
    /// <summary>
    /// 得到DateTime的String值
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public static string GetDateTimeStr(System.DateTime t)
    {
        return t.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// 根据string得到时间
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static DateTime GetDateTime(string str)
    {
        // Convert.ToDateTime parses with the current culture. It throws FormatException on text it
        // cannot read and returns DateTime.MinValue for null.
        return System.Convert.ToDateTime(str);
    }
    /// <summary>
    /// 获取当前local时间
    /// </summary>
    /// <returns></returns>
    public static DateTime GetDateTime()
    {
        return DateTime.Now;
    }
    /// <summary>
    /// 两个时间相差时间周期的 绝对值
    /// </summary>
    /// <param name="t1"></param>
    /// <param name="t2"></param>
    /// <returns></returns>
    public static TimeSpan GetTimeSub(DateTime t1, DateTime t2)
    {
        // Subtracts the tick counts and Duration drops the sign, so the result is the same
        // whichever argument is later. DateTimeKind is not taken into account.
        TimeSpan ts1 = new TimeSpan(t1.Ticks);
        TimeSpan ts2 = new TimeSpan(t2.Ticks);
        return ts1.Subtract(ts2).Duration();
    }
}
