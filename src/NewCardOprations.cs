/*
 * Construction fetches the VariableNameManager singleton and then runs InstallDelegates. None of
 * the preview form fields or the selection state are assigned within this class.
 */
using UnityEngine;
using CardGame;
using SanGuo.Common;

public class NewCardOprations
{
    long mLastSelRid = -1;
    int mRandomCardLevel = -1;

    SanGuo.Common.VariableNameManager mVarNameMgr = null;

    UIPopupRoleCardPreviewForm mRoleCardPreview;
    UIPopupEquipmentCardPreviewForm mEquipmentCardPreview;
    UIPopupMiniCardPreviewForm mMiniCardPreview;
    UIPopupPieceCardPreviewForm mPieceCardPreview;

    public NewCardOprations()
    {
        mVarNameMgr = SanGuo.Common.VariableNameManager.GetInst();
        InstallDelegates();
    }

    void InstallDelegates()
    {
   
    }
}
