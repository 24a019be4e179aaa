using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The award dialog (DialogType.Award of UIPopupErrorManager): the title, text and buttons of a
/// dialog over the awards it is given, laid out as the award list (UIHelper.SetDialogAward, view
/// DialogAwardList) under its award root.
/// </summary>
public class UIDialogAward : UIDialogBase
{
    public GameObject mAwardRoot;

    public override void SetParam(object objectParam)
    {
        List<DialogAwardInfo> awards = objectParam as List<DialogAwardInfo>;
        if (awards != null)
        {
            UIHelper.SetDialogAward(mAwardRoot, awards);
        }
    }
}
