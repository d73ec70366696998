/*
 * Routes messages to the Unity console at three levels. Every overload ends in Log(string, Level),
 * whose switch picks the Debug call; any value that is not WARNING or ERROR goes to Debug.Log.
 */
using UnityEngine;

/// <summary>
/// Log lines through UnityEngine.Debug; ERROR goes to Debug.LogError.
/// </summary>
public static class Logger
{
    public enum Level
    {
        INFO = 0,
        WARNING = 1,
        ERROR = 2,
    }

    public static void Log(string _msg)
    {
        Log(_msg, Level.INFO);
    }

    public static void Log(string _msg, int _level)
    {
        // The int is cast without a range check, so a value outside 0 to 2, such as 5, reaches the
        // default case and is logged as INFO.
        Log(_msg, (Level)_level);
    }

    public static void Log(string _msg, Level _level)
    {
        switch (_level)
        {
            case Level.ERROR:
                Debug.LogError(_msg);
                break;
            case Level.WARNING:
                Debug.LogWarning(_msg);
                break;
            default:
                Debug.Log(_msg);
                break;
        }
    }

    public static void LogFormat(int _level, string _format, params object[] _args)
    {
        // string.Format runs before the level is looked at, so a format with more placeholders
        // than arguments throws even at INFO.
        Log(string.Format(_format, _args), _level);
    }
}
