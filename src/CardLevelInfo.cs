/*
 * Holds one card level's grade requirements, per-grade experience values and sale prices for one
 * to ten stars. StarSell picks a price by indexing an array built from the ten star fields.
 * StarExp turns a star count into a card quality through UIHelper and returns that grade's
 * experience.
 */
using UnityEngine;
using SanGuo.Common;

public class CardLevelInfo
{
    public int mLevel = 0;
    public long mLevelNeedS = 0;
    public long mLevelNeedA = 0;
    public long mLevelNeedB = 0;
    public long mLevelNeedC = 0;

    public long mCExp = 0;
    public long mBExp = 0;
    public long mAExp = 0;
    public long mSExp = 0;

    public long mOneStarSell = 0;
    public long mTwoStarSell = 0;
    public long mThreeStarSell = 0;
    public long mFourStarSell = 0;
    public long mFiveStarSell = 0;
    public long mSixStarSell = 0;
    public long mSevenStarSell = 0;
    public long mEightStarSell = 0;
    public long mNineStarSell = 0;
    public long mTenStarSell = 0;

    public long StarSell(int star) 
    {
        // Stars below 0 or above 10 are logged and price at 0.
        if (star > 10 || star < 0)
        {
			UIDebug.LogError("star::::"+star);
            return 0;
        }

        long[] sells = new long[] { mOneStarSell, mTwoStarSell, mThreeStarSell, mFourStarSell, mFiveStarSell, mSixStarSell, mSevenStarSell, mEightStarSell, mNineStarSell, mTenStarSell };
        return sells[star];
    }

    public long StarExp(int maxStar)
    {
        // White, green, blue and violet map to the C, B, A and S values; any other quality falls
        // back to mCExp.
        CardQuality quality = UIHelper.GetQualityFromStar(maxStar);
        switch (quality)
        {
            case CardQuality.White:
                return mCExp;
            case CardQuality.Green:
                return mBExp;
            case CardQuality.Blue:
                return mAExp;
            case CardQuality.Violet:
                return mSExp;
        }
        return mCExp;
    }
}
