/*
 * Drives a tutorial overlay in which four sprites mask the screen around a rectangular hole while
 * a label shows the step's text. Static events from step buttons, go buttons and NewIntroMgr feed
 * step ids into EndOneStep, OnGoStep and ServetOKNextStep. These read progress from NewIntroMgr
 * areas, where an area's last finished step is mBeginID + mValue - 1. CheckCanEndStep decides
 * whether a step may finish, records it and returns the table entry that EndOneStep then displays.
 * NewIntroMgr.mCurID holds the id of the step on screen, which ChildButtonClicked reads.
 */
using UnityEngine;
using System;
using Assets.Script;

public class NewIntro : IgnoreTimeScale 
{
	/// <summary>
	/// 背景放置框精灵
	/// </summary>
    protected UISprite spBack1;
    /// <summary>
    /// With spBack1 these form the top, left, bottom and right strips around the hole, in the order
    /// SetBackPos places them.
    /// </summary>
    protected UISprite spBack2;
    protected UISprite spBack3;
    protected UISprite spBack4;

	/// <summary>
    /// 聊天内容滚动文字
    /// </summary>
    protected UILabel labTxt;
    /// <summary>
    /// Found by name anywhere in the scene, not only among children; Start hides it and each
    /// display path reactivates it.
    /// </summary>
    protected GameObject myPanel;
    /// <summary>
    /// Set by InitCtrl, but the lookup still reruns while spBack1 is null.
    /// </summary>
    protected bool mInit = false;

    /// <summary>
    /// Exact child names InitCtrl matches; a child renamed in the scene leaves its field null.
    /// </summary>
    protected string spriteName_Back1 = "Sprite (NIBack1)";
    protected string spriteName_Back2 = "Sprite (NIBack2)";
    protected string spriteName_Back3 = "Sprite (NIBack3)";
    protected string spriteName_Back4 = "Sprite (NIBack4)";

    protected string spriteName_Lab = "Label (Content)";
    protected string spriteName_Panal = "Panel_NewIntro";

	public Vector3 StartPos = 	Vector3.zero;
	public Vector3 EndPos = 	Vector3.zero;
	// Use this for initialization
	void Start () 
	{
        // Subscribed to static events; removed again in OnDestroy.
        NewIntroStep.EvnNewIntroStep += EndOneStep;
        NewIntroGo.EvnNewIntroGO += OnGoStep;
        NewIntroMgr.EvnNewIntroEnd += ServetOKNextStep;
        NewIntroMgr.EvnNewIntroEndCheck += EndOneStep;
        NewIntroMgr.EvnNewIntroGoStep += OnGoStep;
        // InitCtrl must run before the next line, because myPanel is null until it is found.
        InitCtrl();
        myPanel.SetActive(false);
	}

    void OnDestroy()
    {
        NewIntroStep.EvnNewIntroStep -= EndOneStep;
        NewIntroGo.EvnNewIntroGO -= OnGoStep;
        NewIntroMgr.EvnNewIntroEnd -= ServetOKNextStep;
        NewIntroMgr.EvnNewIntroEndCheck -= EndOneStep;
        NewIntroMgr.EvnNewIntroGoStep -= OnGoStep;
    }

    void InitCtrl()
    {
        // Lookup repeats on every call until spBack1 is found; if several children share a name
        // the last one wins, and an absent one leaves its field null.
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

    /// <summary>
    /// Handles the manager's end event by finishing niStep, then, only when niStep has no area,
    /// moves area 11 to the jump target of table entry niStep + 1.
    /// </summary>
    public void ServetOKNextStep(int niStep)
    {
        EndOneStep(niStep, 0);
        int idBeg = 10;


        int idAreaEnd = niStep + 1;
        // Any step that GetOneArea resolves returns here, so the area-11 adjustment below runs
        // only for steps without an area.
        NIOneArea mArea = NewIntroMgr.GetInst().GetOneArea(niStep);
        if (mArea != null)
        {
            return;
        }
        NewIntroInfo mNow = NewIntroMgr.GetInst().GetIntroTbl(idAreaEnd);

        if (mNow != null)
        {
            //已经走到引导结束, 打完新手的黑幕，开始进行对话框的引导
            {
                idBeg = mNow.mJumpID;
                NIOneArea mNIArea = NewIntroMgr.GetInst().GetOneArea(11);
                if (mNIArea == null)
                {

                    // Area 11 may not exist; going to step 10 creates no area, so if it is still
                    // missing below nothing is recorded.
                    OnGoStep(10);
                }
                mNIArea = NewIntroMgr.GetInst().GetOneArea(11);
                if (mNIArea == null)
                {
                    return;
                }
                // Makes idBeg the last finished step of area 11: with mBeginID 11 and idBeg 14,
                // mValue becomes 4, and 11 + 4 - 1 gives back 14.
                mNIArea.mValue = idBeg - mNIArea.mBeginID + 1;
                NewIntroMgr.GetInst().FormatNewIntro();
            }

        }
        
    }

    /// <summary>
    /// Decides whether niStep may finish and returns the entry to show next, or null when nothing
    /// follows; it may record and save progress as a side effect.
    /// </summary>
    public NewIntroInfo CheckCanEndStep(int niStep)
    {
        NIOneArea mArea = NewIntroMgr.GetInst().GetOneArea(niStep);
        if (mArea == null)
        {
            return null;
        }

        // With mBeginID 5 and mValue 3 this gives 7; a fresh area with mValue 0 gives 4, one
        // before its first step.
        int idAreaEnd = mArea.mValue + mArea.mBeginID - 1;

        // A step already behind the recorded progress cannot finish again.
        if (idAreaEnd > niStep)
        {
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
                //已经走到引导结束, 打完新手的黑幕，开始进行对话框的引导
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
                // All four values are 1, so the mask covers the screen except for a 1x1 hole at
                // the top-left; no progress is saved.
                SetBackPos(1, 1, 1, 1);
                SetHeadTxt(0, 0, 0, string.Empty, string.Empty);
                myPanel.SetActive(true);
                return null;
            }
            if (mNow.mServerAgree == 1 || mNow.mServerAgree == 3)
            {
                //完成本步，挑转下一个区域的引导步骤
                mArea.mValue = niStep - mArea.mBeginID + 1;
                NewIntroMgr.GetInst().FormatNewIntro();
                // Step 9 also opens step 10 at once, which OnGoStep shows or replaces with step 9.
                if (niStep == 9)
                {
                    OnGoStep(10);
                }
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
    /// Hides the overlay and asks CheckCanEndStep for the follow-up entry. It shows that entry when
    /// niBef is 0 or equals the entry's mDoType; NewIntroStep clicks pass their NIBef here.
    /// </summary>
    public void EndOneStep(int niStep, int niBef)
    {
        InitCtrl();
        // Hidden before the check, so the mServerAgree 0 branch of CheckCanEndStep can reactivate
        // it with the full mask.
        myPanel.SetActive(false);

        NewIntroInfo mNow = CheckCanEndStep(niStep);
        // Step 9 returns before mCurID is cleared, so the current step id stays set.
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

        // A negative niBef records progress without showing the next step.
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
    /// Shows step niStep using the hole and the text of niStep.
    /// </summary>
    public void OnGoStep(int niStep)
    {
        NIOneArea mArea = NewIntroMgr.GetInst().GetOneArea(niStep);
        if (mArea == null)
        {
            return;
        }


        int idAreaEnd = mArea.mValue + mArea.mBeginID - 1;
        // The area is already past niStep. A request for 10 then falls back to step 9 and clears
        // GameUIAppendSet.mIsNewIntro9, the same fallback the two null checks below use.
        if (idAreaEnd > niStep)
        {
            if (niStep == 10)
            {
                OnGoStep(9);
                GameUIAppendSet.mIsNewIntro9 = false;
            }
            return;
        }

        NewIntroInfo mNext = NewIntroMgr.GetInst().GetIntroTbl(idAreaEnd);
        if (mNext == null)
        {
            if (niStep == 10)
            {
                OnGoStep(9);
                GameUIAppendSet.mIsNewIntro9 = false;
            }
            return ;
        }

        NewIntroInfo mNow = NewIntroMgr.GetInst().GetIntroTbl(niStep);
        if (mNow == null)
        {
            if (niStep == 10)
            {
                OnGoStep(9);
                GameUIAppendSet.mIsNewIntro9 = false;
            }
            return;
        }

        SetBackPos(mNow.mhotX, mNow.mhotY, mNow.mhotW, mNow.mhotH);
        SetHeadTxt(mNow.mHeadID, mNow.mHeadX, mNow.mHeadY, mNow.mSayName, mNow.mSayContent);

        myPanel.SetActive(true);

        NewIntroMgr.GetInst().mCurID = mNow.mID;

        // When the recorded step has mDoType 0 and niStep needs no server agreement, the recorded
        // step is ended at once, which can advance straight to its jump target.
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
        // x and y must be at least 1, while width and height may be 0; a rejected call leaves the
        // previous mask in place.
        if ((nx <= 0) || (ny <= 0) || (nw < 0) || (nh < 0))
        {
             return;
        }

        // Inputs are top-left based with y down and are turned into centre-origin local positions.
        // For example, with ScrW 960, ScrH 640, halves 480 and 320 and hole (100, 50, 200, 100):
        // top 960x50 at (0, 295), left 100x100 at (-430, 220), bottom 960x490 at (0, -75), right
        // 660x100 at (150, 220).
        Vector3 mScaleBack1 = new Vector3(SanGuo.Common.Global.ScrW, ny, 1);
        Vector3 mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + mScaleBack1.x / 2, SanGuo.Common.Global.ScrHHalf - mScaleBack1.y / 2, 1);
        spBack1.transform.localPosition = mPosItem;
        spBack1.transform.localScale = mScaleBack1;

        Vector3 mScaleBack2 = new Vector3(nx, nh, 1);
        mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + mScaleBack2.x / 2, SanGuo.Common.Global.ScrHHalf - ny - mScaleBack2.y / 2, 1);
        spBack2.transform.localPosition = mPosItem;
        spBack2.transform.localScale = mScaleBack2;


        Vector3 mScaleBack3 = new Vector3(SanGuo.Common.Global.ScrW, SanGuo.Common.Global.ScrH - nh - ny, 1);
        mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + mScaleBack3.x / 2, SanGuo.Common.Global.ScrHHalf - ny - nh - mScaleBack3.y / 2, 1);
        spBack3.transform.localPosition = mPosItem;
        spBack3.transform.localScale = mScaleBack3;

        // The right strip runs from the hole's right edge nx + nw to the screen edge; strip size
        // comes from localScale.
        Vector3 mScaleBack4 = new Vector3(SanGuo.Common.Global.ScrW - nx - nw, nh, 1);
        mPosItem = new Vector3(-SanGuo.Common.Global.ScrWHalf + (nx + nw) + mScaleBack4.x / 2, SanGuo.Common.Global.ScrHHalf - ny - mScaleBack4.y / 2, 1);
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


    /// <summary>
    /// Reacts to four child button flags and ends the current step only when its mServerAgree is 3,
    /// passing niBef 0 so no type match is needed.
    /// </summary>
    private void ChildButtonClicked(int iFlag)
    {
        switch (iFlag)
        {

            case 98761:
            case 98762:
            case 98763:
            case 98764:
                NewIntroInfo mNew = NewIntroMgr.GetInst().GetIntroTbl(NewIntroMgr.GetInst().mCurID);
                if ((mNew != null) && (mNew.mServerAgree == 3))
                {
                    EndOneStep(NewIntroMgr.GetInst().mCurID, 0);
                }

                break;

            default:
                break;
        }
    }
}
