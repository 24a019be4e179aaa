/*
 * Plain data record for one step of a new-player guide. It holds step and trigger settings, the
 * guide character's placement, dialog text and rectangles, and arrow and hand positions. It also
 * holds return steps, the names of UI objects targeted by drag guidance, and full-screen title
 * picture data. Most int fields start at -1, and strings start empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewhandLeadInfo
{
    /// <summary>
    /// Members have explicit, non-sequential values (0, 4, 15), so casting an integer to this enum
    /// lands on a named member only for exactly those numbers.
    /// </summary>
    public enum EDragType
    {
        TypeNone = 0,       // 没有拖拽的效果
        TypeTeam = 4,       // 从我的部队拖拽到部队屏幕中的对应的来源武将位置
        TypeAttackPrepare = 15, // 从进攻界面拖拽到进攻准备界面对应的武将位置
    }
    public int mID = -1;
    public int mStepID = -1;
    public int mIsServer = -1;
    public int mReturnPoint = -1;
    public int mClientAgree = -1;
    public int mEnterType = -1;
    public int mTriggerType = -1;
    public int mTriggerNum = -1;
    public int mIsTransparent = -1;
    public int mIsTransparentCurr = -1;
    public int mRadian = -1;
    public int mIsFree = -1;
    public int mIsStop = -1;
    public int mIsBreak = -1;
    public Vector3 mPersonPos = Vector3.zero;
    public Vector3 mPersonScale = Vector3.zero;
    public Vector3 mPersonRotate = Vector3.zero;
    public string mPersonName = string.Empty;
    public string mTextContent = string.Empty;
    public int mTextSize = -1;
    public int mTextLength = -1;
    public Rect mDialogRect = new Rect(0, 0, 0, 0);
    public Rect mBlackRect = new Rect(0, 0, 0, 0);
    public Vector3 mArrowPos = Vector3.zero;
    public Vector3 mArrowRotate = Vector3.zero;
    public Vector3 mHandPosBegin = Vector3.zero;
    public Vector3 mHandPosEnd = Vector3.zero;
    public int mTriggerOperation = -1;
    /// <summary>
    /// Starts as an empty list rather than null, so readers can iterate it without a null check.
    /// </summary>
    public List<int> m_ListReturnStep = new List<int>();
    public float mTime = -1;
    // 拖拽相关
    public string mUIType = string.Empty;
    public string mUISon = string.Empty;
    public string mUIObj = string.Empty;
    public string mUIObjSon = string.Empty;
    public string mUIObjParam = string.Empty;
    public int mUIObjType = -1;

    /// <summary>
    /// Unlike most numeric fields here, m_TimeDelay and mAllTittleType start at 0, not -1.
    /// </summary>
    public float m_TimeDelay;

    // 全屏标题
    public int mAllTittleType;
    public string mPic1 = string.Empty;
    public Vector3 mPicPos1 = Vector3.zero;
    public string mPS = string.Empty;
    public Vector3 m_vecTextPos = Vector3.zero;

}
