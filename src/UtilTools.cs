/// <summary>
/// 工具方法
/// </summary>
public class UtilTools
{
    /// <summary>
    /// Appends each argument's string form in order; a null adds nothing, so ("a", null, 3) gives
    /// "a3".
    /// </summary>
    public static string StringBuilder(params object[] args)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (object arg in args)
        {
            builder.Append(arg);
        }
        return builder.ToString();
    }

    /// <summary>
    /// 75 seconds give "01:15".
    /// </summary>
    public static string TimeFormatWithoutHour(int seconds)
    {
        // Minutes are not capped, so 3600 gives "60:00".
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    public static long LongParse(string s, long defaultValue)
    {
        long value;
        // Null, non-numeric or out-of-range input returns defaultValue.
        if (long.TryParse(s, out value))
        {
            return value;
        }
        return defaultValue;
    }
}
