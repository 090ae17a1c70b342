/*
 * Thin static wrappers over Unity's Debug: an exception goes to Debug.LogError, and the two Format
 * methods run string.Format before logging a warning or an error.
 */
using UnityEngine;

/// <summary>
/// 日志
/// </summary>
public class LogSystem
{
    public static void LogError(System.Exception e)
    {
        Debug.LogError(e);
    }

    public static void LogWarningFormat(string format, params object[] args)
    {
        Debug.LogWarning(string.Format(format, args));
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        Debug.LogError(string.Format(format, args));
    }
}
