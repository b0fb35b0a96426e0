/*
 * Vibrates only while the saved vibrate switch is on, and formats seconds as mm:ss.
 */
using UnityEngine;

public class Utils
{
    /// <summary>
    /// 震动，设置中关闭时不震动
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        if (Manager.Get<ConfigManager>().Get<UserConfig>().GetData().vibrateSwitch)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// 时间显示为 mm:ss
    /// </summary>
    public static string DisplayTime(float seconds)
    {
        // Seconds are rounded up, so 59.2 gives 01:00 and 125 gives 02:05.
        int time = Mathf.CeilToInt(seconds);
        return string.Format("{0:00}:{1:00}", time / 60, time % 60);
    }
}
