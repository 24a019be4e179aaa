/*
 * Runs the same mask-and-label tutorial overlay as NewIntro, but on its own panel and child names,
 * with masks at z 3. Steps also open and end through UIPopupLogin events. Only mServerAgree 1 and
 * 2 record progress. CheckCanEndStep and OnGoStep give steps 9 and 10 no special handling.
 * ServetOKNextStep only ends the step. Child button flags reopen step 0.
 */
using UnityEngine;
using System;
using Assets.Script;

public class NewIntroScene0 : IgnoreTimeScale 
{
	/// <summary>
	/// 背景放置框精灵
	/// </summary>
    protected UISprite spBack1;
    protected UISprite spBack2;
    protected UISprite spBack3;
    protected UISprite spBack4;

	/// <summary>
    /// 聊天内容滚动文字
    /// </summary>
    protected UILabel labTxt;
    /// <summary>
    /// Found by name anywhere in the scene; Start hides it and each display path reactivates it.
    /// </summary>
    protected GameObject myPanel;
    /// <summary>
    /// Set by InitCtrl, but the lookup still reruns while spBack1 is null.
    /// </summary>
    protected bool mInit = false;

    /// <summary>
    /// Exact child names InitCtrl matches; a renamed child leaves its field null.
    /// </summary>
    protected string spriteName_Back1 = "Sprite (NIBack01)";
    protected string spriteName_Back2 = "Sprite (NIBack02)";
    protected string spriteName_Back3 = "Sprite (NIBack03)";
    protected string spriteName_Back4 = "Sprite (NIBack04)";

    protected string spriteName_Lab = "Label (Content0)";
    protected string spriteName_Panal = "Panel_NewIntro0";

	public Vector3 StartPos = 	Vector3.zero;
	public Vector3 EndPos = 	Vector3.zero;
	// Use this for initialization
	void Start () 
	{
        NewIntroStep.EvnNewIntroStep += EndOneStep;
        // Registration success from UIPopupLogin opens a step and its message event ends one, next
        // to the shared step and manager events.
        UIPopupLogin.EvnNewsRegOK += OnGoStep;
        NewIntroMgr.EvnNewIntroEnd += ServetOKNextStep;
        UIPopupLogin.EvnNewsMsgOK += EndOneStep;
		// Must run before the next line, because myPanel is null until InitCtrl finds it.
		InitCtrl();
        myPanel.SetActive(false);
	}

    void OnDestroy()
    {
        NewIntroStep.EvnNewIntroStep -= EndOneStep;
        UIPopupLogin.EvnNewsRegOK -= OnGoStep;
        NewIntroMgr.EvnNewIntroEnd -= ServetOKNextStep;
        UIPopupLogin.EvnNewsMsgOK -= EndOneStep;
    }

    void InitCtrl()
    {
        // Lookup repeats on every call until spBack1 is found; when names repeat, the last
        // matching child wins.
        if (!mInit || (spBack1 == null))
        {
            myPanel = GameObject.Find(spriteName_Panal);
            UISprite[] TmpSprite = GetComponentsInChildren<UISprite>();
            foreach (UISprite iSprite in TmpSprite)
            {
                if (iSprite != null)
                {
                    if (iSprite.name.CompareTo(spriteName_Back1) == 0)
                    {
                        spBack1 = iSprite;
                    }
                    if (iSprite.name.CompareTo(spriteName_Back2) == 0)
                    {
                        spBack2 = iSprite;
                    }
                    if (iSprite.name.CompareTo(spriteName_Back3) == 0)
                    {
                        spBack3 = iSprite;
                    }
                    if (iSprite.name.CompareTo(spriteName_Back4) == 0)
                    {
                        spBack4 = iSprite;
                    }
                }
            }

            UILabel[] TmpLable = GetComponentsInChildren<UILabel>();
            foreach (UILabel iLabel in TmpLable)
            {
                if (iLabel != null)
                {
                    if (iLabel.name.CompareTo(spriteName_Lab) == 0)
                    {
                        labTxt = iLabel;
                    }
                }
            }

            mInit = true;
        }   
    }

    public void ServetOKNextStep(int niStep)
    {
        // Only ends niStep, with niBef 0 so the follow-up entry is shown without a type match.
        EndOneStep(niStep, 0);
    }

    /// <summary>
    /// Decides whether niStep may finish and returns the entry to show next, or null; it may record
    /// and save progress as a side effect.
    /// </summary>
    public NewIntroInfo CheckCanEndStep(int niStep)
    {
        NIOneArea mArea = NewIntroMgr.GetInst().GetOneArea(niStep);
        if (mArea == null)
        {
            return null;
        }

        // This is the last finished step: mBeginID 5 with mValue 3 gives 7, and mValue 0 gives 4,
        // one before the area's first step.
        int idAreaEnd = mArea.mValue + mArea.mBeginID - 1;
        if (idAreaEnd > niStep)
        {
            // A step behind the recorded progress cannot finish again.
            return null;
        }

        NewIntroInfo mNow = NewIntroMgr.GetInst().GetIntroTbl(niStep);
        if (mNow == null)
        {
            return null;
        }

        NewIntroInfo mNext = NewIntroMgr.GetInst().GetIntroTbl(idAreaEnd);
        // The step is the recorded one, so the code only forwards to its jump target and leaves
        // progress unchanged.
        if (idAreaEnd == niStep)
        {
            if (mNext != null)
            {
                //已经走到引导结束, 打完新手的黑幕
                if (mNext.mJumpID != 0)
                {
                    return NewIntroMgr.GetInst().GetIntroTbl(mNext.mJumpID);
                }

            }

            return null;
        }

        // Continues only at an area's first step while nothing is recorded, or at the step the
        // recorded one jumps to.
        if (((mArea.mValue == 0) && (niStep == mArea.mBeginID)) ||
            ((mNext != null) && (mNext.mJumpID == niStep)))
        {
            //开始，显示黑幕
            if (mNow.mServerAgree == 0)
            {
                // Full-screen mask with a 1x1 hole at the top-left; no progress is saved.
                SetBackPos(1, 1, 1, 1);
                SetHeadTxt(0, 0, 0, string.Empty, string.Empty);
                myPanel.SetActive(true);
                return null;
            }
            // Records niStep: with mBeginID 5 and niStep 7, mValue becomes 3, so the area's last
            // finished step reads 7.
            if (mNow.mServerAgree == 1)
            {
                //完成本步，挑转下一个区域的引导步骤
                mArea.mValue = niStep - mArea.mBeginID + 1;
                NewIntroMgr.GetInst().FormatNewIntro();
                return NewIntroMgr.GetInst().GetIntroTbl(mNow.mJumpID);
            }
            if (mNow.mServerAgree == 2)
            {
                //完成本步，挑转下一个区域的引导步骤, 发送给服务器
                mArea.mValue = niStep - mArea.mBeginID + 1;
                NewIntroMgr.GetInst().FormatNewIntro();
                // Value 2 also reports the step through RequestNewIntro after the local save.
                NewIntroMgr.GetInst().RequestNewIntro(niStep);
                return NewIntroMgr.GetInst().GetIntroTbl(mNow.mJumpID);
            }
		}
		return null;
	}

    /// <summary>
    /// Hides the overlay, then shows the entry CheckCanEndStep returns when niBef is 0 or matches
    /// its mDoType; a negative niBef only records progress.
    /// </summary>
    public void EndOneStep(int niStep, int niBef)
    {

        InitCtrl();

        myPanel.SetActive(false);

        NewIntroInfo mNow = CheckCanEndStep(niStep);
        // Step 9 returns before mCurID is cleared.
        if (niStep == 9)
        {
            return;
        }
        NewIntroMgr.GetInst().mCurID = 0;
        if (mNow == null)
        {
			
            //打完新手的黑幕
            return;
        }

        if (niBef < 0)
        {
            return;
        }

        //满足条件
        if ((niBef == 0) || (niBef == mNow.mDoType))
        {

            SetBackPos(mNow.mhotX, mNow.mhotY, mNow.mhotW, mNow.mhotH);
            SetHeadTxt(mNow.mHeadID, mNow.mHeadX, mNow.mHeadY, mNow.mSayName, mNow.mSayContent);
            myPanel.SetActive(true);

            NewIntroMgr.GetInst().mCurID = mNow.mID;
        }
	}

    /// <summary>
    /// Shows niStep's hole and text if its area has not passed it and table entries exist for both
    /// niStep and the recorded step.
    /// </summary>
    public void OnGoStep(int niStep)
    {
        NIOneArea mArea = NewIntroMgr.GetInst().GetOneArea(niStep);
        if (mArea == null)
        {
            return;
        }

        // Same last-finished-step formula as CheckCanEndStep.
        int idAreaEnd = mArea.mValue + mArea.mBeginID - 1;
        if (idAreaEnd > niStep)
        {
            return;
        }

        NewIntroInfo mNext = NewIntroMgr.GetInst().GetIntroTbl(idAreaEnd);
        if (mNext == null)
        {
            return ;
        }

        NewIntroInfo mNow = NewIntroMgr.GetInst().GetIntroTbl(niStep);
        if (mNow == null)
        {
            return;
        }

        SetBackPos(mNow.mhotX, mNow.mhotY, mNow.mhotW, mNow.mhotH);
        SetHeadTxt(mNow.mHeadID, mNow.mHeadX, mNow.mHeadY, mNow.mSayName, mNow.mSayContent);
        myPanel.SetActive(true);

        NewIntroMgr.GetInst().mCurID = mNow.mID;

        // When the recorded step has mDoType 0 and niStep needs no server agreement, the recorded
        // step is ended at once.
        if (mNext.mDoType == 0 && mNow.mServerAgree == 0)
        {
			EndOneStep(idAreaEnd,0);
        }

    }

	/// <summary>
	/// 设置遮挡框的几个区域
	/// </summary>
	public void SetBackPos(int nx, int ny, int nw, int nh)
	{
        // x and y must be at least 1, while width and height may be 0; a rejected call keeps the
        // previous mask.
        if ((nx <= 0) || (ny <= 0) || (nw < 0) || (nh < 0))
        {
             return;
        }

        // Same strip layout as NewIntro.SetBackPos, but placed at z 3.
        Vector3 mScaleBack1 = new Vector3(SanGuo.Common.Global.ScrW, ny, 1);
        Vector3 mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + mScaleBack1.x / 2, SanGuo.Common.Global.ScrHHalf - mScaleBack1.y / 2, 3);
        spBack1.transform.localPosition = mPosItem;
        spBack1.transform.localScale = mScaleBack1;

        Vector3 mScaleBack2 = new Vector3(nx, nh, 1);
        mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + mScaleBack2.x / 2, SanGuo.Common.Global.ScrHHalf - ny - mScaleBack2.y / 2, 3);
        spBack2.transform.localPosition = mPosItem;
        spBack2.transform.localScale = mScaleBack2;


        Vector3 mScaleBack3 = new Vector3(SanGuo.Common.Global.ScrW, SanGuo.Common.Global.ScrH - nh - ny, 1);
        mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + mScaleBack3.x / 2, SanGuo.Common.Global.ScrHHalf - ny - nh - mScaleBack3.y / 2, 3);
        spBack3.transform.localPosition = mPosItem;
        spBack3.transform.localScale = mScaleBack3;

        Vector3 mScaleBack4 = new Vector3(SanGuo.Common.Global.ScrW - nx - nw, nh, 1);
        mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + (nx + nw) + mScaleBack4.x / 2, SanGuo.Common.Global.ScrHHalf - ny - mScaleBack4.y / 2, 3);
        spBack4.transform.localPosition = mPosItem;
        spBack4.transform.localScale = mScaleBack4;
	}

    public void SetHeadTxt(int headID, int nx, int ny, string sname, string sinfo)
    {
        Vector3 mPosItem = new Vector3(0, 0, 0);
        labTxt.transform.localPosition = mPosItem;
        labTxt.text = sinfo;
        labTxt.lineWidth = 10;
    }


    private void ChildButtonClicked(int iFlag)
    {
        switch (iFlag)
        {

            case 98761:
            case 98762:
            case 98763:
            case 98764:
                NewIntroInfo mNew = NewIntroMgr.GetInst().GetIntroTbl(NewIntroMgr.GetInst().mCurID);
                // For a current step that needs no server agreement, these four flags reopen step
                // 0 through OnGoStep.
                if ((mNew != null) && (mNew.mServerAgree == 0))
                {
                    OnGoStep(0);
                }

                break;

            default:
                break;
        }
    }
}
