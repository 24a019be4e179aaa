/*
 * Keeps the local player's state in one CharacterInfo held by a process-wide singleton. It fills
 * that state from server reply dictionaries and daily data, then pushes changes out through C#
 * events, MsgEventCenter broadcasts and direct writes to named UI labels. UpdateCharacterInfo is
 * the main entry: it reads the required profile keys, hands the optional treasure and PVP keys to
 * UpdateTreasure and UpdatePVP, then refreshes listeners and labels. Requests go out through
 * SanGuoClient as byte-keyed parameter dictionaries. Several CharacterInfo properties reach back
 * through GetInst into the level table, so LoadLevelConfigInfo has to run before bag, friend and
 * experience limits reflect the player's level.
 */
using System;
using System.Xml;
using System.IO;
using UnityEngine;
using CardGame;
using CardGame.Enums;
using SanGuo.Common;
using System.Collections.Generic;

public class CharacterManager
{
    public delegate void Delegate_RefreshCharacterInfo();
	public static event Delegate_RefreshCharacterInfo EvnRefreshCharInfo;
    public delegate void Delegate_RefreshCharacterInfoForTask();
    public event Delegate_RefreshCharacterInfoForTask EvnRefreshCharInfoForTask;
	public delegate void Delegate_RefreshCharacterDetail( NewCardInstanceInfo cardInfo );
	public static event Delegate_RefreshCharacterDetail EvnRefreshCharDetail;
    public delegate void Delegate_RefQueueInfo();
    public static event Delegate_RefQueueInfo Evn_RefQueueInfo;
    /// <summary>
    /// Arguments are the chief role's attack and defence ranges followed by the four equipped item
    /// IDs idW, idA, idM and idT; this is an instance event, unlike the static ones above.
    /// </summary>
    public delegate void Delegate_ChiefPlayerEquipInfoChanged(int minAtk, int maxAtk, int minDfn, int maxDfn, int idW, int idA, int idM, int idT);
    public event Delegate_ChiefPlayerEquipInfoChanged EvnChiefPlayerEquipInfoChanged;

    public int m_iRandomNameTableID = 0;
    public List<string> m_stringName = new List<string>();
    
    /// <summary>
    /// Player state owned by the singleton's mCharacterInfo. Plain fields mirror server values,
    /// while the limit and price properties below are computed on every read from VIP, mall and
    /// level tables, so they follow those tables and the player's level as soon as either changes.
    /// </summary>
    public class CharacterInfo
    {
        public string mName = string.Empty;
        public long mId = 0;
        public int mLevel = 1;
        public int mAp = 0;
        public int mMaxAp = 0;
        public int mHp = 0;
        public int mMaxHp = 0;
        public long mExp = 0;
        public long mExpMax = 1;
        public long mSliver = 0;
        public long mGold = 0;
        /// <summary>
        /// Set true by UpdateCharacterInfo after each profile update; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool mDirty = false;
        public int mAttackMin = 0;
        public int mAttackMax = 0;
        public int mDefendMin = 0;
        public int mDefendMax = 0;
        public int mMaxRolePack = 0;
        public int mMaxEquipPack = 0;
        public int mTreasureGrabLeaveTimes = 0;//宝物夺取剩余次数。
        public long mTreasureGrabAvoidAttackTime = 0;//宝物剩余避免攻击时间。
        public long mTreasureGrabRecoverLeaveTime = 0;//宝物剩余恢复时间。
        public TimeToEndInfo m_TimeToEndInfo = null;//剩余活动时间
        public int mCurLeader = 0;
        public int mMaxLeader = 0;
        public int mLowCard = -1;
        public int mMidleCard = -1;
        public int mHighCard = -1;
        public int mProtect = -1;

        public int mFighting = 0;//战力
        public int mFriendPoint = 0;
        public int mRoleSpirit = 0;//英魂
        public int mGhostPoint = 0;

        public bool[] mVIPRecord = new bool[64];

        public int mSchoolPoint = 0;
        public int mSchoolPointAll = 0;
        public int mPVPoint = 0;
        public int mPVPointAll = 0;
        public int mBossPaiPoint = 0;
        public int mBuyAPCount = 0;
        public int mBuyHPCount = 0;
        public int mBuyBagCount = 0;
        public int mBuyFriendCount = 0;
        public int mBattleStoryCount = 0;
        public int mBattleBuyCount = 0;
        public int mSpiritBuyCount = 0;
        public int mMonthCard = 0;                          //月卡:1》买月卡；0》没买   
        public int mNewIntro = -1;
        public long mGoldAll = 0;
        public int mCounty = 0;

        /// <summary>
        /// Two task progress slots, written by UpdateCharacterInfo and by RefreshTaskProgress,
        /// which picks the slot from the value itself.
        /// </summary>
        public int[] TaskProgressInfo = new int[2];
        public int mSoulPoint = 0;
        public int mGamblingTimes = 0;
        public bool mFirstGift = false;
        public int mCreditPoint = 0;//新玩法积分
        public bool mSecondLevelReward = true;
        public int SqPoint = 0;//新玩法战功
        public int mRankCount = 0;

        /// <summary>
        /// Maps an item key to the times it was bought, as parsed by ParseShopProp; the setters
        /// replace the dictionary rather than merging into it.
        /// </summary>
        private Dictionary<int, int> mPropShopRecord = new Dictionary<int, int>();
        private Dictionary<int, int> mRankShopRecord = new Dictionary<int, int>();
        /// <summary>
        /// Maps a task ID to the times it was bought; BuyTaskNeedMoney uses the count as an index
        /// into that task's price list.
        /// </summary>
        public Dictionary<int, int> mDictTaskBuyLog = new Dictionary<int, int>();

        public void SetPropShopRecord(Dictionary<int, int> value)
        {
            mPropShopRecord = value;
        }

        /// <summary>
        /// Unlike SetPropShopRecord, this broadcasts UIMsg_RecieveRankbuyTimesCoun so rank shop
        /// listeners can refresh.
        /// </summary>
        public void SetRankShopRecord(Dictionary<int, int> value)
        {
            mRankShopRecord = value;
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RecieveRankbuyTimesCoun, null);
        }

        /// <summary>
        /// An item with no record counts as bought 0 times.
        /// </summary>
        public int GetPropShopRecord(int key)
        {

            if (mPropShopRecord.ContainsKey(key))
            {
                return mPropShopRecord[key];
            }
            return 0;
        }

        public int GetRankShopRecord(int key)
        {

            if (mRankShopRecord.ContainsKey(key))
            {
                return mRankShopRecord[key];
            }
            return 0;
        }

        public bool Dirty
        {
            get { return mDirty; }
            set { mDirty = value; }
        }

        /// <summary>
        /// Counties 1 to 3 each map to one fixed card ID; any other value gives 0.
        /// </summary>
        public int GetCountyCard()
        {
            if (mCounty == 1)
            {
                return 1510080;
            }
            else if (mCounty == 2)
            {
                return 1520080;
            }
            else if (mCounty == 3)
            {
                return 1530070;
            }
            return 0;
        }
        /// <summary>
        /// Based on lifetime gold in mGoldAll, not on the current balance in mGold.
        /// </summary>
        public bool HaveRecharged
        {
            get
            {
                return mGoldAll > 0;
            }
        }

        public int MMonthCard
        {
            get { return mMonthCard; }
            set { mMonthCard = value; }
        }


        /// <summary>
        /// Scans the powers granted at the current VIP level and returns true as soon as one has
        /// PowerType 1.
        /// </summary>
        public bool IsOpenDuoCiSaoDang
        {
            get
            {
                VipFunctionInfo vipFuncInfo = VipManager.GetInstance().GetVipFunctionInfo(VipManager.GetInstance().VipLevel);
                for (int i = 0; i < vipFuncInfo.VIPPowerID.Length; ++i)
                {
                    VipPowerInfo vipPowerInfo = VipManager.GetInstance().GetVipPowerInfo(vipFuncInfo.VIPPowerID[i]);
                    if (vipPowerInfo.PowerType == 1)
                    {
                        return true;
                    }
                }
                return false;
            }

        }


        //获得购买次数最大上限。
        public int GetTaskBuyMaxCount(E_PowerType privilegeType)
        {
            if (privilegeType == E_PowerType.NONO)
            {
                return 5;
            }
            VipFunctionInfo vipFuncInfo = VipManager.GetInstance().GetVipFunctionInfo(VipManager.GetInstance().VipLevel);
            for (int i = 0; i < vipFuncInfo.VIPPowerID.Length; ++i)
            {
                VipPowerInfo vipPowerInfo = VipManager.GetInstance().GetVipPowerInfo(vipFuncInfo.VIPPowerID[i]);
                if (vipPowerInfo != null && (int)privilegeType == vipPowerInfo.PowerType )
                {
                    return vipPowerInfo.PowerNum1;
                }
            }
            return 0;
        }

        //获得购买需要的价格。
        public int BuyTaskNeedMoney(int taskID)
        {
            MallManager.TaskBuyPriceItem taskBuyPriceItem = MallManager.GetInst().GetTaskBuyPriceItem(taskID);
            if (mDictTaskBuyLog.ContainsKey(taskID))
            {
                return taskBuyPriceItem.m_iBuyTimeList[mDictTaskBuyLog[taskID]];
            }
            // With no buy log entry for the task, the first price in the list applies.
            return taskBuyPriceItem.m_iBuyTimeList[0];
        }

        /// <summary>
        /// Follows the same scheme as BuyTaskNeedMoney, using the buy-AP task's price list indexed
        /// by mBuyAPCount.
        /// </summary>
        public int BuyAPNeedMoney
        {
            get 
            {
                MallManager.TaskBuyPriceItem taskBuyPriceItem = MallManager.GetInst().GetTaskBuyPriceItem((int)CardTask.ENUM_CARD_TASK_TYPE.ENUM_CARD_TASK_TYPE_BUYAP);
                return taskBuyPriceItem.m_iBuyTimeList[mBuyAPCount];
            }
        }

        /// <summary>
        /// Works like GetTaskBuyMaxCount fixed to BuyPhysicalPower, but has no default of 5: no
        /// matching power gives 0.
        /// </summary>
        public int BuyAPMaxCount
        {
            get
            {
                int vipLevel = VipManager.GetInstance().VipLevel;
                VipFunctionInfo vipFuncInfo = VipManager.GetInstance().GetVipFunctionInfo(vipLevel);
                for (int i = 0; i < vipFuncInfo.VIPPowerID.Length; ++i)
                {
                    VipPowerInfo vipPowerInfo = VipManager.GetInstance().GetVipPowerInfo(vipFuncInfo.VIPPowerID[i]);
                    if (vipPowerInfo != null && vipPowerInfo.PowerType == (int)E_PowerType.BuyPhysicalPower)
                    {
                        return vipPowerInfo.PowerNum1;
                    }
                }
                return 0;
            }
        }

        public int BuyBagMaxCount
        {
            get
            {
                return 20;
            }
        }

        public int BuyFriendMaxCount
        {
            get { return 20; }
        }

        /// <summary>
        /// The price climbs by 50 on every second purchase and never drops below 50. Counts 0, 1
        /// and 2 cost 50 (count 0 computes to 0 and is raised by Max), count 3 costs 100 and count
        /// 5 costs 150.
        /// </summary>
        public int BuyHPNeedMoney
        {
            get
            {
                return Mathf.Max(50, Mathf.FloorToInt((mBuyHPCount + 1) / 2.0f) * 50);
            }
        }
        //英雄背包最大的容量。
        public int HeroBagCount
        {
            get 
            {
                LevelConfigInfo info = CharacterManager.GetInst().GetLevelConfigInfo(mLevel);
                if (info != null)
                {
                    return info.mHeroBagMax + mBuyBagCount * GameCommonData.BUYBAGCOUNT;
                }
                return mBuyBagCount * GameCommonData.BUYBAGCOUNT;
            }
        }
        //装备背包最大容量。
        public int EquipBagMaxCount
        {
            // Taken straight from the level row for mLevel; bought expansions are not added here.
            get
            {
                LevelConfigInfo info = CharacterManager.GetInst().GetLevelConfigInfo(mLevel);
                return info.mEquipBagMax;
            }
        }

        /// <summary>
        /// Prefers the level table's mNeedExp and uses the server's mExpMax only when the level has
        /// no row.
        /// </summary>
        public long MaxExp
        {
            get
            {
                LevelConfigInfo info = CharacterManager.GetInst().GetLevelConfigInfo(mLevel);
                if (info != null) return info.mNeedExp;
                else return mExpMax;
            }
        }
        //好友最大容量。
        public int FriendBagCount
        {
            get
            {
                LevelConfigInfo info = CharacterManager.GetInst().GetLevelConfigInfo(mLevel);
                if (info != null)
                {
                    return info.mFrindMax + mBuyFriendCount * GameCommonData.BUYBAGCOUNT;
                }
                return mBuyFriendCount * GameCommonData.BUYBAGCOUNT;
            }
           
        }
        //战役副本剩余次数。
        public int BattleStoryOveCount
        {
            // A fixed daily allowance of 10 minus the runs used, so 3 used leaves 7;
            // mBattleStoryCount comes from UpdatePVP.
            get
            {
                return 10 - mBattleStoryCount;
            }
        }

        //可购买战役副本次数。
        public int BattleStoryBuyCount
        {
            // The purchase allowance is 20 when MallManager's isHasBuyCard is true and 10
            // otherwise, minus the purchases already made.
            get
            {
                if (MallManager.GetInst().isHasBuyCard())
                {
                    return 20 - mBattleBuyCount;
                }
                else
                {
                    return 10 - mBattleBuyCount;
                }
            }
        }

        /// <summary>
        /// The smaller of the runs used and the purchases left, so 4 used with 2 purchases left
        /// gives 2.
        /// </summary>
        public int BattleStoryBuyFullCount
        {
            get
            {
                return Mathf.Min(mBattleStoryCount, BattleStoryBuyCount);
            }
        }
        

        public int BuyBattleStoryCountNeedMoney
        {
            get 
            {
                return 10;
            }
        }

        /// <summary>
        /// Resets the per-day purchase and run counters and the task buy log; shop records,
        /// currencies and progress are left as they are.
        /// </summary>
        public void ClearCharacterData()
        {
            mBuyAPCount = 0;
            mBuyHPCount = 0;
            mBattleStoryCount = 0;
            mBattleBuyCount = 0;
            mSpiritBuyCount = 0;
            mRankCount = 0;
            mDictTaskBuyLog.Clear();
        }

        /// <summary>
        /// Copies a subset of fields into an existing info, which must not be null; treasure, VIP,
        /// shop records and most counters are not copied. Task progress is copied element by
        /// element into info's own array, so the two objects don't share it.
        /// </summary>
        public void CopyTo(ref CharacterInfo info)
        {
            info.mId = mId;
            info.mName = mName;

            info.mLevel = mLevel;
            info.mAp = mAp;
            info.mMaxAp = mMaxAp;
            info.mHp = mHp;

            info.mMaxHp = mMaxHp;
            info.mExp = mExp;

            info.mSliver = mSliver;
            info.mGold = mGold;

            info.mExpMax = mExpMax;

            info.mAttackMin = mAttackMin;
            info.mAttackMax = mAttackMax;
            info.mDefendMin = mDefendMin;
            info.mDefendMax = mDefendMax;

            info.mMaxRolePack = mMaxRolePack;
            info.mMaxEquipPack = mMaxEquipPack;

            info.mLowCard = mLowCard;

            info.mMidleCard = mMidleCard;

            info.mHighCard = mHighCard;

            info.mProtect = mProtect;

            info.mNewIntro = mNewIntro;

            info.mCurLeader = mCurLeader;
            info.mMaxLeader = mMaxLeader;
            info.mFighting = mFighting;

            info.mSchoolPoint = mSchoolPoint;
            info.mPVPoint = mPVPoint;

            info.mBuyAPCount = mBuyAPCount;

            for (int i = 0; i < 2; ++i)
            {
                info.TaskProgressInfo[i] = TaskProgressInfo[i];
            }
        }
    }
    
    /// <summary>
    /// The only CharacterInfo the manager updates. Its fields are overwritten in place, so callers
    /// holding the reference from GetCharacterInfo see later updates.
    /// </summary>
    public CharacterInfo mCharacterInfo = new CharacterInfo();

    /// <summary>
    /// Protected, so the static instance below is the usual way in; it captures
    /// VariableNameManager, which SetPlayerInfoLabel uses later.
    /// </summary>
    protected CharacterManager() 
	{
        mVarNameMgr = VariableNameManager.GetInst();
	}

    /// <summary>
    /// Created when the type is first used, so VariableNameManager.GetInst must be callable by
    /// then.
    /// </summary>
    static CharacterManager instance = new CharacterManager();
    static public CharacterManager GetInst()
    {
        return instance;
    }

    static private Dictionary<string, int> itemDict = null;


    public int EquipIDWeapon
    {
        get { return mEquipInfo_WeaponID; }
        set { mEquipInfo_WeaponID = value; }
    }

    public int EquipIDAromor
    {
        get { return mEquipInfo_AromorID; }
        set { mEquipInfo_AromorID = value; }
    }

    public int EquipIDMount
    {
        get { return mEquipInfo_MountID; }
        set { mEquipInfo_MountID = value; }
    }

    public int EquipIDTreasure
    {
        get { return mEquipInfo_Treasure; }
        set { mEquipInfo_Treasure = value; }
    }


    public CharacterInfo GetCharacterInfo()
    {
        return mCharacterInfo;
    }

    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }

    /// <summary>
    /// Sends the CharacterInfo operation with userName as user data and the logged-in name as
    /// session ID; the return value only says whether SanGuoClient accepted the request.
    /// </summary>
    public bool RequestCharacterInfo(string userName)
    {
        string strInfo = string.Empty;

        {
            strInfo = userName;
        }

        Dictionary<byte, object> opParam = new Dictionary<byte, object>();
        opParam[(byte)ParameterCode.UserData] = strInfo;
        opParam[(byte)ParameterCode.SessionId] = SanGuoLogin.UserName;
        bool bRet = SanGuoClient.GetActiveInst().Request((byte)OpCode.CharacterInfo, opParam);
        if (!bRet)
        {
        }

        return bRet;
    }

    public bool RequestUseGoods(int iGoodsID)
    {
        return false;
    }

    public bool RequestQueueInfo(string userName)
    {
        // The request object carries userName and SanGuoLogin.SSECRET_KEY and writes itself into
        // opParam before it is sent under its own Code.
        GetQueueInfoRequestInfo info = new GetQueueInfoRequestInfo(userName, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> opParam = new Dictionary<byte, object>();
        info.ToDictionary(ref opParam);

        bool bRet = SanGuoClient.GetActiveInst().Request(GetQueueInfoRequestInfo.Code, opParam);
        if (!bRet)
        {
        }

        return bRet;
    }

    /// <summary>
    /// Replaces both shop purchase records and the stamina bought with the day's data from the server.
    /// </summary>
    public void InitRoleDataDay(RoleDataDay info)
    {
        mCharacterInfo.mBuyAPCount = info.buyAPNum;
        mCharacterInfo.SetPropShopRecord(ParseShopProp(info.propShopRecord));
        mCharacterInfo.SetRankShopRecord(ParseShopProp(info.ladderShopRecord));
    }

    /// <summary>
    /// Parses entries of the form key,value separated by '|', so "101,2|205,1" gives {101: 2, 205:
    /// 1}. An empty string gives an empty dictionary and a repeated key keeps its first value. An
    /// entry that isn't two integers makes int.Parse or the indexing throw.
    /// </summary>
    public Dictionary<int, int> ParseShopProp(string infoServer)
    {
        Dictionary<int, int> backInfo = new Dictionary<int, int>();
        if (infoServer == string.Empty)
        {
            return backInfo;
        }
        string[] value1 = infoServer.Split('|');
        for (int i = 0; i < value1.Length; i++)
        {
            string[] value2 = value1[i].Split(',');
            int key = int.Parse(value2[0]);
            int value = int.Parse(value2[1]);
            if (!backInfo.ContainsKey(key))
            {
                backInfo.Add(key, value);
            }
        }


        return backInfo;
    }
    
    public void RequestGiveMeAp(int ap)
    {
        
    }

    /// <summary>
    /// Stores AP at once; RefreshCharacterAp runs only when later is false, and UpdateCharacterHp
    /// follows the same rule with the same refresh call.
    /// </summary>
    public void UpdateCharacterAp(int iAp, bool later)
    {
        mCharacterInfo.mAp = iAp;
        if(!later)
            RefreshCharacterAp();
    }

    public void UpdateCharacterHp(int ihp, bool later)
    {
        mCharacterInfo.mHp = ihp;
        if (!later)
            RefreshCharacterAp();
    }

    public void RefreshCharacterAp()
    {
    }

    public void SetCharaterLevel(int level)
    {
    }

    public void SetCharacterMoney(long money)
    { 
    }

    public void SetCharaterRMB(int rmb)
    {
    }

    public void SetCharacterExp(int exp, int maxExp)
    {
    }

    public void SetCharacterAp(int ap, int maxAp)
    {
    }

    public void SetCharacterHp(int hp, int maxHp)
    {
    }

    /// <summary>
    /// One row of the lucky rank list, pairing the today and yesterday entries found at the same
    /// index.
    /// </summary>
    public class LuckRankItemInfo
    {
        public string nUserNameToday = string.Empty;
        public int nRankToday = 0;
        public long nRewardToday = 0;

        public string nUserNameYesterday = string.Empty;
        public int nRankYesterday = 0;
        public long nRewardYesterday = 0;
    }

    #region Private Members
    private SanGuoPeer SGPeer = null;
    private VariableNameManager mVarNameMgr;
    private EquipInfo mChiefRoleEquipInfo;

    /// <summary>
    /// Equipped item IDs start at -1 and change only through the EquipID properties above.
    /// </summary>
    private int mEquipInfo_WeaponID = -1;
    private int mEquipInfo_AromorID = -1;
    private int mEquipInfo_MountID = -1;
    private int mEquipInfo_Treasure = -1;
    #endregion


    /// <summary>
    /// The dict argument is not read. When a handler is subscribed, the event carries the values
    /// already in mChiefRoleEquipInfo.
    /// </summary>
    public void UpdateChiefPlayerEquipInfo(IDictionary<byte, object> dict)
    {
        if (null != EvnChiefPlayerEquipInfoChanged)
		{
			EvnChiefPlayerEquipInfoChanged(mChiefRoleEquipInfo.minAttack, mChiefRoleEquipInfo.maxAttack, mChiefRoleEquipInfo.minDefence, mChiefRoleEquipInfo.maxDefence, mChiefRoleEquipInfo.idWeapon, mChiefRoleEquipInfo.idAromor, mChiefRoleEquipInfo.idMount, mChiefRoleEquipInfo.idTreasure);
		}
    }

    /// <summary>
    /// All required keys are read before anything is written, mostly with direct casts, so a
    /// missing key or a value boxed as another type throws KeyNotFoundException or
    /// InvalidCastException and leaves mCharacterInfo unchanged. The optional treasure, boss and
    /// PVP keys are applied next, followed by the profile fields, the task event, the labels and
    /// the UIMsg_RefreshMainPlayerInfo broadcast.
    /// </summary>
    public void UpdateCharacterInfo(IDictionary<byte, object> dic)
    {
        string name = dic[(byte)ParameterSubCode.UserName] as string;
        long gold = (long)dic[(byte)ParameterSubCode.TotalGoldnum];
        long sliver = (long)dic[(byte)ParameterSubCode.TotalSilvernum];
        long exp = (long)dic[(byte)ParameterSubCode.Exp];
        long expMax = (long)dic[(byte)ParameterSubCode.MaxExp];
        int hpMax = (int)dic[(byte)ParameterSubCode.SingleHealthpoint];
        int hp = (int)dic[(byte)ParameterSubCode.CurrentHealthpoint];
        int ap = (int)dic[(byte)ParameterSubCode.CurrentPower];
        int apMax = (int)dic[(byte)ParameterSubCode.SinglePower];
        int level = (int)dic[(byte)ParameterSubCode.Level];
        int TaskProgress1 = (int)dic[(byte)ParameterSubCode.TaskProgress1];
        int TaskProgress2 = (int)dic[(byte)ParameterSubCode.TaskProgress2];
        int NewIntro = (int)dic[(byte)ParameterSubCode.NewIntro];
        int Protect = (int)dic[(byte)ParameterSubCode.Protect];
        int MaxRolePack = (int)dic[(byte)ParameterSubCode.MaxRolePack];
        int MaxEquipPack = (int)dic[(byte)ParameterSubCode.MaxEquipPack];

        long accountId = (long)dic[(byte)ParameterSubCode.UserID];

        UpdateTreasure(dic);
        if (dic.ContainsKey((byte)ParameterSubCode.BossPai))
        {
            mCharacterInfo.mBossPaiPoint = (int)dic[(byte)ParameterSubCode.BossPai];
        }
        UpdatePVP(dic);
        
        mCharacterInfo.mId = accountId;
        mCharacterInfo.mName = name;
        mCharacterInfo.mExp = exp;
        mCharacterInfo.mSliver = sliver;
        mCharacterInfo.mGold = gold;
        mCharacterInfo.mLevel = level;
        mCharacterInfo.mAp = ap;
        mCharacterInfo.mMaxAp = apMax;
        mCharacterInfo.mHp = hp;
        mCharacterInfo.mMaxHp = hpMax;
        mCharacterInfo.mExpMax = expMax;
        // Attack and defence are reset to 0 on every profile update rather than taken from the
        // reply.
        mCharacterInfo.mAttackMin = 0;
        mCharacterInfo.mAttackMax = 0;
        mCharacterInfo.mDefendMin = 0;
        mCharacterInfo.mDefendMax = 0;
        mCharacterInfo.mMaxRolePack = MaxRolePack;
        mCharacterInfo.mMaxEquipPack = MaxEquipPack;
        mCharacterInfo.mProtect = Protect;
        mCharacterInfo.mNewIntro = NewIntro;
        mCharacterInfo.TaskProgressInfo[0] = TaskProgress1;
        mCharacterInfo.TaskProgressInfo[1] = TaskProgress2;
        mCharacterInfo.Dirty = true;

        // The task screen's handler is not subscribed before the first profile reply arrives.
        if (EvnRefreshCharInfoForTask != null)
        {
            EvnRefreshCharInfoForTask();
        }

        NewTaskManager taskMgr = NewTaskManager.GetInst();

        int iconID = SanGuoNick.PlayerIconID;

        // The player info bar's labels, found by the names VariableNameManager gives them.
        SetPlayerInfoLabel(VariableNameManager.VerNameType.Label_PlayerInfo_Name, SanGuoNick.Nickname);
        SetPlayerInfoLabel(VariableNameManager.VerNameType.Label_PlayerInfo_Level, level.ToString());
        SetPlayerInfoLabel(VariableNameManager.VerNameType.Label_PlayerInfo_Gold, gold.ToString());
        SetPlayerInfoLabel(VariableNameManager.VerNameType.Label_PlayerInfo_Money, sliver.ToString());
        // Experience, AP and HP labels read as current/maximum, for example "40/100".
        SetPlayerInfoLabel(VariableNameManager.VerNameType.Label_PlayerInfo_Exp, exp + "/" + expMax);
        SetPlayerInfoLabel(VariableNameManager.VerNameType.Label_PlayerInfo_Ap, ap + "/" + apMax);
        SetPlayerInfoLabel(VariableNameManager.VerNameType.Label_PlayerInfo_Hp, hp + "/" + hpMax);

        // An exception thrown from a broadcast handler is caught and dropped, so the state written
        // above stays in place and the caller sees no error.
        try
        {
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, null);
        }
        catch (System.Exception)
        {

        }
    }

    /// <summary>
    /// Looks the label up by its configured object name; when no active object has that name, the
    /// text is skipped without error.
    /// </summary>
    private void SetPlayerInfoLabel(VariableNameManager.VerNameType type, string text)
    {
        GameObject label = GameObject.Find(mVarNameMgr.GetVarName(type));
        if (label != null)
        {
            label.GetComponent<UILabel>().text = text;
        }
    }

    /// <summary>
    /// Each treasure key is optional, and each key present broadcasts UIMsg_TreasureGrabPlayerInfo,
    /// so one call can broadcast up to three times. Convert.ToInt32 and ToInt64 accept any
    /// convertible boxed number, unlike the direct casts in UpdateCharacterInfo.
    /// </summary>
    public void UpdateTreasure(IDictionary<byte, object> dic)
    {
        if (dic.ContainsKey((byte)ParameterSubCode.TreasureGrabLeaveTimes))
        {
            mCharacterInfo.mTreasureGrabLeaveTimes = System.Convert.ToInt32(dic[(byte)ParameterSubCode.TreasureGrabLeaveTimes]);
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_TreasureGrabPlayerInfo, null);
        }
        if (dic.ContainsKey((byte)ParameterSubCode.TreasureGrabRecoverLeaveTime))
        {
            mCharacterInfo.mTreasureGrabRecoverLeaveTime = System.Convert.ToInt64(dic[(byte)ParameterSubCode.TreasureGrabRecoverLeaveTime]);
            CTimeManage.CTimeBaseInfo timeBaseInfo = new CTimeManage.CTimeBaseInfo();
            timeBaseInfo.m_iShowTimeNum = (int)CTimeManage.ETimeStyle.ET_MinToSec;
            // The stored value is used as DateTime ticks, and the countdown registered under
            // TypeTreasureGrab ends one hour after that moment.
            timeBaseInfo.m_DateOverTime = new DateTime(mCharacterInfo.mTreasureGrabRecoverLeaveTime).AddHours(1);
            CTimeManage.GetInstance().AddTimeType(CTimeManage.ETimeType.TypeTreasureGrab, timeBaseInfo);
            
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_TreasureGrabPlayerInfo, null);
        }
        if (dic.ContainsKey((byte)ParameterSubCode.TreasureGrabAdoidAttackTime))
        {
            mCharacterInfo.mTreasureGrabAvoidAttackTime = System.Convert.ToInt64(dic[(byte)ParameterSubCode.TreasureGrabAdoidAttackTime]);
            CTimeManage.CTimeBaseInfo timeBaseInfo = new CTimeManage.CTimeBaseInfo();
            timeBaseInfo.m_iShowTimeNum = (int)CTimeManage.ETimeStyle.ET_MinToSec;
            // Reads the value as ticks in the same way, but the TypeAvoidAttack countdown ends at
            // the stored moment itself, with no offset.
            timeBaseInfo.m_DateOverTime = new DateTime(mCharacterInfo.mTreasureGrabAvoidAttackTime);
            CTimeManage.GetInstance().AddTimeType(CTimeManage.ETimeType.TypeAvoidAttack, timeBaseInfo);

            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_TreasureGrabPlayerInfo, null);
        }
    }
    
    /// <summary>
    /// The PVP fields, each applied only if its key is present: the PVP list's points and the day's
    /// fights of it (BattleStoryOveCount), the day's ladder fights and the ladder's points.
    /// </summary>
    public void UpdatePVP(IDictionary<byte, object> dic)
    {
        // Values are unboxed directly, so each value present must be a boxed int or the cast
        // throws.
        if (dic.ContainsKey((byte)ParameterSubCode.PVPPoint)) mCharacterInfo.mPVPoint = (int)dic[(byte)ParameterSubCode.PVPPoint];
        if (dic.ContainsKey((byte)ParameterSubCode.BattleStoryCount)) mCharacterInfo.mBattleStoryCount = (int)dic[(byte)ParameterSubCode.BattleStoryCount];
        if (dic.ContainsKey((byte)ParameterSubCode.RankCount)) mCharacterInfo.mRankCount = (int)dic[(byte)ParameterSubCode.RankCount];
        if (dic.ContainsKey((byte)ParameterSubCode.CreditPoint)) mCharacterInfo.mCreditPoint = (int)dic[(byte)ParameterSubCode.CreditPoint];
    }

    public void refQueueInfo(TroopInfoRequest info)
    {
        // Only the maximum leadership is taken from the troop reply before the static
        // Evn_RefQueueInfo is raised.
        mCharacterInfo.mMaxLeader = info.maxLeadership;
        if (null != Evn_RefQueueInfo)
        {
            Evn_RefQueueInfo();
        }
    }
    public void RefreshTaskProgress(int nProgress)
    {
        // The millions part of nProgress picks the slot, so 2000345 gives index 2 and is stored
        // whole in TaskProgressInfo[1]. Values that are not positive, give an index outside 1 to
        // the array length, or reach ENUM_CARD_TASK_TYPE_MAX are ignored.
        int nIndex = nProgress / 1000000;
        if (nIndex < (int)CardTask.ENUM_CARD_TASK_TYPE.ENUM_CARD_TASK_TYPE_MAX && nProgress > 0
            && nIndex >= 1 && nIndex <= mCharacterInfo.TaskProgressInfo.Length)
        {
            mCharacterInfo.TaskProgressInfo[nIndex - 1] = nProgress;
        }
    }


    public void ShowCardDetail(NewCardInstanceInfo cardInfo, bool isShowAllBtn = true,object objParam=null)
	{
		// Opens the CardDetail top dialog with {false, isShowAllBtn} first, then passes cardInfo
		// to the static EvnRefreshCharDetail subscriber if there is one.
		bool bNeedBuildForm = true;

        object[] param = new object[] { false, isShowAllBtn };
        UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.CardDetail, param);

        if (null != EvnRefreshCharDetail)
        {
            bNeedBuildForm = false;
            EvnRefreshCharDetail(cardInfo);
        }


        if (bNeedBuildForm && null != EvnRefreshCharDetail)
        {
            EvnRefreshCharDetail(cardInfo);
        }
	}

    #region 玩家等级等信息
    /// <summary>
    /// Maps a level number to its config row, filled by LoadLevelConfigInfo; the setter swaps in a
    /// whole new dictionary.
    /// </summary>
    private Dictionary<int, LevelConfigInfo> mDicLevelConfig = new Dictionary<int, LevelConfigInfo>();
    public Dictionary<int, LevelConfigInfo> MDicLevelConfig
    {
        get { return mDicLevelConfig; }
        set { mDicLevelConfig = value; }
    }

        public void LoadLevelConfigInfo(string strFileName)
    {
        // ReadXml returns the first record, and the loop walks its siblings, building one
        // LevelConfigInfo per record from child elements matched by name. Unknown elements are
        // ignored and missing ones leave 0. A non-numeric value makes Convert.ToInt32 throw, and a
        // level already loaded keeps its first row.
        XmlNode root = ReadXml(strFileName);
        for (XmlNode i = root; i != null; i = i.NextSibling)
        {
            XmlNode subNode = i.FirstChild;

            LevelConfigInfo item = new LevelConfigInfo();
            for (; subNode != null; subNode = subNode.NextSibling)
            {
                switch (subNode.Name)
                {
                    case "level":
                        item.mLevel = System.Convert.ToInt32(subNode.InnerText);
                        break;
                    case "HeroBagMax":
                        item.mHeroBagMax = System.Convert.ToInt32(subNode.InnerText);
                        break;
                    case "EquipBagMax":
                        item.mEquipBagMax = System.Convert.ToInt32(subNode.InnerText);
                        break;
                    case "FrindMax":
                        item.mFrindMax = System.Convert.ToInt32(subNode.InnerText);
                        break;
                    case "NeedEXP":
                        item.mNeedExp = System.Convert.ToInt32(subNode.InnerText);
                        break;
                    default:
                        break;
                }
            }
            AddLevelConfigInfo(item);
        }
    }

    XmlNode ReadXml(string strFileName)
    {
        // Loads the named TextAsset through Resources, parses it, and returns the root element's
        // first child rather than the root, so callers iterate records directly. A root with no
        // children returns null, and LoadLevelConfigInfo then adds nothing.
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument x1 = new XmlDocument();
        x1.Load(new StringReader(textAsset.text));
        XmlNode root = x1.DocumentElement;
        XmlNode subNode = root.FirstChild;
        return subNode;
    }

    public void AddLevelConfigInfo(LevelConfigInfo newInfo)
    {
        // A duplicate level is ignored, so the first row loaded for a level wins.
        if (mDicLevelConfig.ContainsKey(newInfo.mLevel))
        {
            return;
        }

        mDicLevelConfig.Add(newInfo.mLevel, newInfo);
    }

    public LevelConfigInfo GetLevelConfigInfo(int level)
    {
        // Returns null for a level with no row; HeroBagCount, MaxExp and FriendBagCount fall back
        // in that case.
        if (mDicLevelConfig.ContainsKey(level))
        {
            return mDicLevelConfig[level];
        }
        else
        {
            return null;
        }
    }

    public int GetLevelUpNeedExp(int nLevel)
    {
        // A level with no row gives 1, the same as CharacterInfo's initial mExpMax.
        if (mDicLevelConfig.ContainsKey(nLevel))
        {
            return mDicLevelConfig[nLevel].mNeedExp;
        }
        return 1;
    }
    #endregion


    //排名奖励。
    #region 发送数据
    public void RequestRankList()
    {
        // Builds a ladder request with the login name and secret key and zero or empty values
        // elsewhere, then sends it through SanGuoClient as operation 198.
        Dictionary<byte, object> opParam = new Dictionary<byte, object>();

        LadderRequest info = new LadderRequest(SanGuoLogin.UserName, 0, (int)LadderRequest.InstanceIDEnum.Ladder, 0, 0, 0, string.Empty, SanGuoLogin.SSECRET_KEY);
        info.ToDictionary(ref opParam);

        bool bRet = SanGuoClient.GetActiveInst().Request(198, opParam, true, 0, false, true);
    }
    #endregion

    #region 接收数据
    public void SetLuckRankData(LadderLuckyRankRequest info)
    {
        // Does nothing when info or its today rank array is null. Otherwise the list is cleared
        // and rebuilt with one row per today rank. Every other non-null array is read at the same
        // index and must be at least that long or the indexing throws. Listeners are told through
        // UIMsg_RecieveLuckRankData.
        if (info == null || info.nRankToday == null)
        {
            return;
        }
        m_LuckRankItemInfo.Clear();

        for (int i = 0; i < info.nRankToday.Length; i++)
        {
            LuckRankItemInfo genInfo = new LuckRankItemInfo();
            if (info.nUserNameToday != null) genInfo.nUserNameToday = info.nUserNameToday[i];
            if (info.nUserNameYesterday != null) genInfo.nUserNameYesterday = info.nUserNameYesterday[i];

            if (info.nRankToday != null) genInfo.nRankToday = info.nRankToday[i];
            if (info.nRankYesterday != null) genInfo.nRankYesterday = info.nRankYesterday[i];

            if (info.nRewardToday != null) genInfo.nRewardToday = info.nRewardToday[i];
            if (info.nRewardYesterday != null) genInfo.nRewardYesterday = info.nRewardYesterday[i];

            m_LuckRankItemInfo.Add(genInfo);
        }
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RecieveLuckRankData, null);
    }
    #endregion

    /// <summary>
    /// Cleared and refilled in place by SetLuckRankData, so a held reference sees the new rows.
    /// </summary>
    public List<LuckRankItemInfo> m_LuckRankItemInfo = new List<LuckRankItemInfo>();
}
