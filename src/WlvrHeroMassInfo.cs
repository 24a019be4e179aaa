/*
 * Holds one level record that WlvrManager.LoadHeroMassInfo reads from XML. nCurClearCount starts
 * at zero and is set by UpdateHeroMassCount.
 */
using UnityEngine;

public class WlvrHeroMassInfo
{

    public int mLevelID;
    public int mPay;
    public int mLimit;
    public string mSID;
    public int mSLevel;
    public int mSChance;
    public string mAID;
    public int mALevel;
    public int mAChance;
    public string mBID;
    public int mBLevel;
    public int mBChance;
    public int nCurClearCount = 0;


}
