using UnityEngine;

/// <summary>
/// A tab inside a screen's view (UIParent); shown through UIManager by its own GameUIType.
/// </summary>
public class UIChildPopup : UIPopupBase
{
    /// <summary>When this tab is enabled as the current UI, its parent screen updates its tabs.</summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        UIPopupBase parent = UIParent;
        if (parent != null && UIManager.GetIns() != null && UIManager.GetIns().CurShowUI == UIType)
        {
            parent.ChangeChild(this);
        }
    }
}
