// Stand-in for the KGF (Kolmans Game Framework) add-on parts that src/ does not hold: the debug
// module's log record, its on-screen logger and the validator's message list, with the members the
// scripts use.
using System;
using UnityEngine;

public class KGFDebug : MonoBehaviour
{
    /// <summary>One log entry, as KGFIDebug.Log takes it.</summary>
    public class KGFDebugLog
    {
    }
}

/// <summary>The debug module's on-screen logger: a panel that is shown or hidden.</summary>
public class KGFDebugGUI : MonoBehaviour
{
    [Serializable]
    public class KGFDataDebugGUI
    {
        public bool itsVisible = false;
    }

    public KGFDataDebugGUI itsDataModuleGUILogger = new KGFDataDebugGUI();
}

/// <summary>The messages a validation produced.</summary>
public class KGFMessageList
{
}
