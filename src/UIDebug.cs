/*
 * Static logging helpers that pass messages to Unity's Debug or to NGUIDebug by type, and write
 * nothing while the GM log switch is off.
 */
using UnityEngine;

//UI调试参数类
public class UIDebug 
{
    //信息
    public UIDebugLogType g_nDebugOutputLevel;

    //输出Log信息
    public static void Log(string szLogOut, UIDebugLogType type = UIDebugLogType.Debug)
    {
        // Every helper goes through this method, so the switch also applies to errors and
        // warnings.
        if (!SuperGMManager.Instance.IsOpen(SuperGMManager.OpenType.TypeLog))
        {
            return;
        }

        switch (type)
        {
            case UIDebugLogType.Error://错误类型
                Debug.LogError(szLogOut);
                break;
            case UIDebugLogType.Wanring://警告类型
                Debug.LogWarning(szLogOut);
                break;
            case UIDebugLogType.UILog://UIlog类型
                NGUIDebug.Log(szLogOut);
                break;
            // Debug and any other type end up here as a plain log.
            default:
                Debug.Log(szLogOut);
                break;
        }
    }

    public static void LogError(string szLogOut)
    {
        Log(szLogOut, UIDebugLogType.Error);
    }

    public static void LogWarning(string szLogOut)
    {
        Log(szLogOut, UIDebugLogType.Wanring);
    }

    public static void LogForce(string szLogOut)
    {
        
    }

    public static void LogUI(string szLogOut)
    {
        Log(szLogOut, UIDebugLogType.UILog);
    }

    public static void ClearUILog()
    {
       
    }
}
