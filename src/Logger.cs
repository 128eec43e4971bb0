using UnityEngine;

/// <summary>
/// Forwards error messages to Unity's error log.
/// </summary>
public static class Logger
{
    public static void Error(string msg)
    {
        Debug.LogError(msg);
    }
}
