/*
 * Combination popup that shows a page label, the gold needed and the gold owned, and fetches a
 * formula grid control. On its first call only, UpdateData finds the three labels by name among
 * the child UILabels. It then writes the values and looks up the grid through the active client,
 * using a name from VariableNameManager. Labels that are not found stay null and are skipped.
 */
using System;
using UnityEngine;

public class UIPopupCombin : IgnoreTimeScale
{
    UILabel labelPage;
    UILabel labelNeedGold;
    UILabel labelOwnGold;

    string labelName_Page = String.Empty;
    string labelName_NeedGold = String.Empty;
    string labelName_OwnGold = String.Empty;

    private bool mInit = false;

    OGrid mGridFormula;

    SanGuo.Common.VariableNameManager mVarNameMgr;
    // Use this for initialization
    void Start()
    {
        mVarNameMgr = SanGuo.Common.VariableNameManager.GetInst();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A label whose name equals several of the target names is stored in each matching field; if
    /// two children share a name, the later one in GetComponentsInChildren order wins.
    /// </summary>
    private void InitControl()
    {
        UILabel[] labelCtrls = this.GetComponentsInChildren<UILabel>();

        foreach (UILabel lbl in labelCtrls)
        {
            if (lbl != null && lbl.name.CompareTo(labelName_Page) == 0)
            {
                labelPage = lbl;
            }

            if (lbl != null && lbl.name.CompareTo(labelName_NeedGold) == 0)
            {
                labelNeedGold = lbl;
            }

            if (lbl != null && lbl.name.CompareTo(labelName_OwnGold) == 0)
            {
                labelOwnGold = lbl;
            }
        }
    }

    public void UpdateData(String page, int needGold, int ownGold)
    {
        // The flag is set after the lookup, so later calls reuse the cached labels even if the
        // child hierarchy changes.
        if (!mInit)
        {
            InitControl();
            mInit = true;
        }

        if (labelPage != null)
        {
            labelPage.text = page;
        }

        if (labelNeedGold != null)
        {
            labelNeedGold.text = Convert.ToString(needGold);
        }

        if (labelOwnGold != null)
        {
            labelOwnGold.text = Convert.ToString(ownGold);
        }
        // mVarNameMgr is set in Start, or here when this is called before Start has run.
        if (mVarNameMgr == null)
        {
            mVarNameMgr = SanGuo.Common.VariableNameManager.GetInst();
        }
        // The grid reference is fetched again on every call, replacing the previous one.
        mGridFormula = SanGuoClient.GetActiveInst().GetGridControl(
                    mVarNameMgr.GetVarName(SanGuo.Common.VariableNameManager.VerNameType.GridControl_CombinFormula));
    }

    public void SetFormulaItem()
    {
       
    }
}
