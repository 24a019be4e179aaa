using UnityEngine;

/// <summary>
/// A button with an id: a click sends ChildButtonClicked(id) to its own and its parents' scripts.
/// The BUTTON ids are the fight screen's test buttons.
/// </summary>
public class UIButtonInfo : MonoBehaviour
{
    public const int BUTTON900001 = 900001;
    public const int BUTTON900002 = 900002;
    public const int BUTTON900003 = 900003;
    public const int BUTTON900004 = 900004;
    public const int BUTTON900005 = 900005;
    public const int BUTTON900006 = 900006;
    public const int BUTTON900007 = 900007;
    public const int BUTTON900008 = 900008;
    public const int BUTTON900009 = 900009;
    public const int BUTTON900010 = 900010;
    public const int BUTTON900012 = 900012;
    public const int BUTTON900013 = 900013;
    public const int BUTTON900060 = 900060;
    public const int BUTTON900070 = 900070;
    public const int BUTTON910000 = 910000;
    public const int BUTTON910030 = 910030;
    public const int BUTTON910040 = 910040;
    public const int BUTTON910050 = 910050;

    public int m_iButtonID;

    void OnClick()
    {
        SendMessageUpwards("ChildButtonClicked", m_iButtonID, SendMessageOptions.DontRequireReceiver);
    }
}
