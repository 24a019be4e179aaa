/*
 * Holds one card's stats, skills, art references and partner or exclude data in public fields, and
 * orders cards by card ID through the non-generic IComparable. The static helpers turn small
 * integer codes into card-type and camp enums without reading any instance. CopyTo writes most
 * fields onto another instance, but mExp, mReliveLevel, mLevel, mBagIndex and mNewCardType are not
 * copied. The partner and exclude lists are passed by reference, not cloned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewCardInfo : IComparable
{
    public int mFaceID1;
    public int mFaceID2;
    public float mMinAtk;
    public float mMaxAtk;
    public float mMinHP;
    public float mMaxHP;
    public float mMinSpeed;
    public float mMaxSpeed;
    public float mHitRate;
    public float mDodgeRate;
    public float mCriticaleRate;
    public float mArmor;
    public float mToughness;
    public int mLeaderShip;
    public int mReliveTarget;
    public long mExp;
    public int mCardType;
    public int mCardID = -1;
    public string mCardName = string.Empty;
    public string mContentID = string.Empty;
    public string mContent = string.Empty;
    public int mImageID = -1;
    public int mZhengfaiconID = -1;
    public int mNation = -1;
    public int mHeadID = -1;
    public string mFacePos1 = string.Empty;
    public string mFacePos2 = string.Empty;
    public int mProfession = -1;
    public float mAtkScale = 1f;
    public float mHPScale = 1f;
    public float mSpeedScale = 1f;
    public int mFirstSkillID = -1;
    public int mFitstSkillTimes = -1;
    public int mSecondSkillID = -1;
    public int mSecondSkillTimes = -1;
    public int mRelateSkillID = -1;
    public int mReliveLevel = -1;
    public int mMaxLevel = -1;
    public int mReliveMax = -1;
    public int mSpecialexp = -1;
    public int mSpecialMoney = -1;
    public int mLevel = 1;
    public int mBagIndex = -1;
    public int m_nSoundId = -1;
    public string m_sExcludeIDs = string.Empty;
    public List<int> m_ListExcludeIDs = new List<int>();
    public string m_StringPartnerIDs = string.Empty;
    /// <summary>
    /// Starts empty, so GetAllPartnerID returns null until something adds IDs here.
    /// </summary>
    public List<int> m_ListPartnerIDs = new List<int>();
    public NewCardType mNewCardType = NewCardType.CT_Unknown;

    /// <summary>
    /// Sorts by mCardID in ascending order. For example, cards with IDs 5 and 9 compare as
    /// negative, so 5 comes first.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
        NewCardInfo other = obj as NewCardInfo;
        // Null or a non-NewCardInfo object gives 1, so this card sorts after it.
        if (other == null)
        {
            return 1;
        }
        return mCardID.CompareTo(other.mCardID);
    }

    public List<int> GetAllPartnerID()
    {
        // An empty list gives null, so callers must check for null rather than Count. Otherwise
        // the method returns the field's own list object, and changes through it affect this card.
        return m_ListPartnerIDs.Count != 0 ? m_ListPartnerIDs : null;
    }

    public E_CardReliveMax GetCardQuality()
    {
        // Casts the integer directly with no range check. The default of -1, or any unmatched
        // value, produces an enum value with no named member.
        return (E_CardReliveMax) mReliveMax;
    }

    public static CardType GetCardTypeByID(int id)
    {
        // Only 0 and 1 map to a type; any other ID falls through to CT_Unknown.
        switch (id)
        {
            case 0:
                return CardType.CT_TypeAttack;

            case 1:
                return CardType.CT_TypeDefend;
        }
        return CardType.CT_Unknown;
    }

    public static CardCamp_Type GetCampTypeByID(int id)
    {
        // Only 0, 1 and 2 map to a camp; any other ID gives CCT_Unknown.
        switch (id)
        {
            case 0:
                return CardCamp_Type.CCT_Wei;

            case 1:
                return CardCamp_Type.CCT_Shu;

            case 2:
                return CardCamp_Type.CCT_Wu;
        }
        return CardCamp_Type.CCT_Unknown;
    }

    /// <summary>
    /// The target keeps its own values for every field not listed below.
    /// </summary>
    public void CopyTo(NewCardInfo info)
    {
        info.mCardID = this.mCardID;
        info.mCardName = this.mCardName;
        info.mContentID = this.mContentID;
        info.mContent = this.mContent;
        info.mImageID = this.mImageID;
        info.mZhengfaiconID = this.mZhengfaiconID;
        info.mHeadID = this.mHeadID;
        info.mFaceID1 = this.mFaceID1;
        info.mFacePos1 = this.mFacePos1;
        info.mFaceID2 = this.mFaceID2;
        info.mFacePos2 = this.mFacePos2;
        info.mProfession = this.mProfession;
        info.mMinAtk = this.mMinAtk;
        info.mMaxAtk = this.mMaxAtk;
        info.mMinHP = this.mMinHP;
        info.mMaxHP = this.mMaxHP;
        info.mMinSpeed = this.mMinSpeed;
        info.mMaxSpeed = this.mMaxSpeed;
        info.mHitRate = this.mHitRate;
        info.mDodgeRate = this.mDodgeRate;
        info.mCriticaleRate = this.mCriticaleRate;
        info.mArmor = this.mArmor;
        info.mToughness = this.mToughness;
        info.mAtkScale = this.mAtkScale;
        info.mHPScale = this.mHPScale;
        info.mSpeedScale = this.mSpeedScale;
        info.mLeaderShip = this.mLeaderShip;
        info.mReliveTarget = this.mReliveTarget;
        info.mFirstSkillID = this.mFirstSkillID;
        info.mFitstSkillTimes = this.mFitstSkillTimes;
        info.mSecondSkillID = this.mSecondSkillID;
        info.mSecondSkillTimes = this.mSecondSkillTimes;
        info.mRelateSkillID = this.mRelateSkillID;
        info.mMaxLevel = this.mMaxLevel;
        info.mReliveMax = this.mReliveMax;
        info.m_nSoundId = this.m_nSoundId;
        info.mSpecialMoney = this.mSpecialMoney;
        info.mNation = this.mNation;
        info.mSpecialexp = this.mSpecialexp;
        info.mCardType = this.mCardType;
        info.m_StringPartnerIDs = this.m_StringPartnerIDs;
        // Assigns the list reference, so source and target then share one partner list, and an
        // edit through either card shows in both.
        info.m_ListPartnerIDs = this.m_ListPartnerIDs;
        info.m_sExcludeIDs = this.m_sExcludeIDs;
        // The exclude list is shared by reference in the same way as the partner list.
        info.m_ListExcludeIDs = this.m_ListExcludeIDs;
    }
}
