/*
 * Declares a logger contract and its severity levels. The levels run from eAll at 0 to eOff at 6
 * in declaration order. A level can therefore be compared numerically with the value from
 * GetMinimumLogLevel.
 */
using UnityEngine;

public interface KGFIDebug
{
    string GetName();

    void Log(KGFDebug.KGFDebugLog theLog);

    void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage);

    void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage, string theStackTrace);

    void Log(KGFeDebugLevel theLevel, string theCategory, string theMessage, string theStackTrace, MonoBehaviour theObject);

    void SetMinimumLogLevel(KGFeDebugLevel theLevel);

    KGFeDebugLevel GetMinimumLogLevel();
}

public enum KGFeDebugLevel
{
    eAll,
    eDebug,
    eInfo,
    eWarning,
    eError,
    eFatal,
    eOff,
}
