/*
 * Wraps one level backed by either a WlvrHeroMassInfo or a TaskLevelMonsterInfo. Each property
 * asks WlvrManager.IsWlvrHeroMass about mLevelID and reads the matching record. The constructor
 * gives both records empty defaults, and each AddWlvrLevel overload replaces one of them.
 */
using UnityEngine;

public class WlvrLevelInfo
{
    public int mLevelID;
    public TaskLevelMonsterInfo mTaskLevel;
    public WlvrHeroMassInfo mHeroMassLevel;

    public WlvrLevelInfo()
    {
        mTaskLevel = new TaskLevelMonsterInfo();
        mHeroMassLevel = new WlvrHeroMassInfo();
    }

    public int NCurClearCount
	{
        get
        {
            return WlvrManager.GetInstance().IsWlvrHeroMass(mLevelID) ? mHeroMassLevel.nCurClearCount : mTaskLevel.nCurClearCount;
        }
	}

    public int NClearCount
    {
        get
        {
            return WlvrManager.GetInstance().IsWlvrHeroMass(mLevelID) ? mHeroMassLevel.mLimit : mTaskLevel.nClearNum;
        }
    }

    public int NSurClearCount
    {
        get
        {
            // Remaining clears, clamped at zero: a limit of 5 with 7 clears gives 0, not -2.
            return Mathf.Max(0, NClearCount - NCurClearCount);
        }
    }

    public int NNeedAP
    {
        get
        {
            return WlvrManager.GetInstance().IsWlvrHeroMass(mLevelID) ? mHeroMassLevel.mPay : mTaskLevel.nPower;
        }
    }
}
