/*
 * Loads three XML tables from Resources into dictionaries held by a lazily created shared
 * instance: VIP info keyed by level, VIP function info keyed by level, and VIP power info keyed by
 * id, plus the lowest VIP level that unlocks each power type. Each loader reads the root's
 * children as records and each record's children as fields matched by element name. The player's
 * VIP level is derived on every read by comparing CharacterManager's mGoldAll against the
 * NeedYanbao thresholds of the function table. LoadVipFunctionInfo must therefore run before
 * VipLevel, VipLevelMax, GetExpValue or GradeUpToNextVIPLvNeedMoney give meaningful results.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class VipManager  
{
    private static VipManager instance;
    /// <summary>
    /// Filled by LoadVipInfo and keyed by mVipLevel; when two records share a level, the first one
    /// loaded is kept.
    /// </summary>
    private Dictionary<int, VipInfo> mVipInfoList = new Dictionary<int, VipInfo>();

    private int mi_OriginPay = 0;
    private int mi_VipLevel = 0;
    /// <summary>
    /// Filled by LoadVipFunctionInfo and keyed by VIPLV; VipLevel, VipLevelMax and the upgrade-cost
    /// methods all read from it.
    /// </summary>
    private Dictionary<int, VipFunctionInfo> allVipFunctionInfo = new Dictionary<int, VipFunctionInfo>();
    /// <summary>
    /// Holds, for each power type, the smallest VIPLevel among the loaded power records.
    /// </summary>
    private Dictionary<E_PowerType, int> m_DictPrivilegeOpenNeedVipLv = new Dictionary<E_PowerType, int>();
    private Dictionary<int, VipPowerInfo> allVipPowerInfo = new Dictionary<int, VipPowerInfo>();

    public VipManager() { }

    public enum E_VIPGiftState
    {
        NONO,
        Receive,
        Received,
        CannotReceive,
    }

    public static VipManager GetInstance()
    {
        if (instance == null)
            instance = new VipManager();
        return instance;
    }
    /// <summary>
    /// Returns the first record under the document root, or null when the root has no children;
    /// callers walk the rest with NextSibling. When no TextAsset exists at the path, ta is null and
    /// reading ta.text throws a NullReferenceException.
    /// </summary>
    private XmlNode ReadXml(string strFileName)
    {
        TextAsset ta = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument xDoc = new XmlDocument();
        xDoc.Load(new StringReader(ta.text));

        XmlNode xRoot = xDoc.DocumentElement;
        XmlNode xNode = xRoot.FirstChild;
        return xNode;
    }
    public Dictionary<int, VipInfo> MVipInfoList
    {
        get { return mVipInfoList; }
        // Replacing the dictionary means later LoadVipInfo calls add into the new one.
        set { mVipInfoList = value; }
    }
    /// <summary>
    /// Scans every entry on each read and returns 0 for an empty table, so negative levels can
    /// never win.
    /// </summary>
    public int MaxVipLevel
    {
        get
        {
            int lv = 0;
            foreach (VipInfo info in mVipInfoList.Values)
            {
                if (info.mVipLevel > lv)
                {
                    lv = info.mVipLevel;
                }
            }
            return lv;
        }
    }
    public VipInfo GetVipInfo(int vipLevel)
    {
        return mVipInfoList.ContainsKey(vipLevel) ? mVipInfoList[vipLevel] : null;
    }
    /// <summary>
    /// Unknown element names are ignored, and fields with no matching element keep their defaults,
    /// so a record without VIPLV lands at level 0. Non-numeric text makes Convert.ToInt32 throw.
    /// The dictionary is not cleared, so calling this again only adds levels that are not already
    /// present.
    /// </summary>
    public void LoadVipInfo(string strFileName)
    {
        XmlNode xNode = ReadXml(strFileName);
        while (xNode != null)
        {
            XmlNode xData = xNode.FirstChild;

            VipInfo vipInfo = new VipInfo();
            while (xData != null)
            {
                switch (xData.Name)
                {
                    case "VIPLV":
                        vipInfo.mVipLevel =  System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "Pay":
                        vipInfo.mPay = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "PS":
                        vipInfo.mPs = System.Convert.ToString(xData.InnerText);
                        break;
                    case "OneDayAP":
                        vipInfo.mOneDayAP = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "IsPassOne":
                        vipInfo.mIsPassOne = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "IsPassTwo":
                        vipInfo.mIsPassTwo = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "MoneyParty":
                        vipInfo.mMoneyParty = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "ExpParty":
                        vipInfo.mExpParty = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "WaizhuanPass":
                        vipInfo.mWaiZhuanPass = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "BossPass":
                        vipInfo.mBossPass = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftTpye1":
                        vipInfo.mAwardType1 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftID1":
                        vipInfo.mAwardID1 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftNUM1":
                        vipInfo.mAwardCount1 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftTpye2":
                        vipInfo.mAwardType2 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftID2":
                        vipInfo.mAwardID2 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftNUM2":
                        vipInfo.mAwardCount2 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftTpye3":
                        vipInfo.mAwardType3 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftID3":
                        vipInfo.mAwardID3 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "GiftNUM3":
                        vipInfo.mAwardCount3 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    default:
                        break;
                }
                xData = xData.NextSibling;
            }

            // A duplicate level is dropped silently.
            if (!this.mVipInfoList.ContainsKey(vipInfo.mVipLevel))
            {
                this.mVipInfoList.Add(vipInfo.mVipLevel, vipInfo);
            }
            xNode = xNode.NextSibling;
        }
    }

	public Dictionary<int, VipFunctionInfo> AllVipFunctionInfo
	{
		get
		{
			return allVipFunctionInfo;
		}
	}
   
	/// <summary>
	/// Walks the function entries in enumeration order and returns one less than the level of the
	/// first entry whose NeedYanbao exceeds the player's total, clamped to 0..100. With thresholds
	/// 0, 100 and 500 for levels 0, 1 and 2 and a total of 300, level 2 is the first above it, so
	/// the result is 1; with a total of 600 no entry is above it, so VipLevelMax (2) is returned.
	/// The result is correct only when entries were added in rising level order with rising
	/// thresholds.
	/// </summary>
	public int VipLevel
	{
		get
		{
            foreach (VipFunctionInfo vipInfo in AllVipFunctionInfo.Values)
            {
                if (CharacterManager.GetInst().GetCharacterInfo().mGoldAll < vipInfo.NeedYanbao)
                {
                    return Mathf.Clamp(vipInfo.VIPLV - 1, 0, 100);     
                }
            }
            return VipLevelMax;
        }
	}

    private int vipLevelMax = 0;
	public int VipLevelMax
	{
		get
		{
            // The maximum is cached once non-zero: called before loading, it stays 0 and is
            // recomputed next time, but levels loaded after the cache is set are never seen.
            if (vipLevelMax == 0)
            {
                foreach (int lv in AllVipFunctionInfo.Keys)
                {
                    vipLevelMax = vipLevelMax > lv ? vipLevelMax : lv;
                }
            }
            return vipLevelMax;
		}
	}
    /// <summary>
    /// Counts records with a non-zero VIPBoxID across every LoadVipFunctionInfo call, including
    /// records later dropped as duplicate levels.
    /// </summary>
    private int vipGiftCount = 0;
    public int VipGiftCount
    {
        get
        {
            return vipGiftCount;
        }
    }
    //升级到下一级VIP需要多少元宝
    public long GradeUpToNextVIPLvNeedMoney(int curVipLevel)
    {
        // Below the top level, returns the gap between the next and current thresholds; with 100
        // at level 1 and 500 at level 2, an input of 1 gives 400.
        if(curVipLevel >= 0 && curVipLevel < VipLevelMax)
        {
            return AllVipFunctionInfo[curVipLevel + 1].NeedYanbao - AllVipFunctionInfo[curVipLevel].NeedYanbao;
        }
        // At or above the top level, returns the step from the level below into this one instead;
        // a level with no entry, or level 0 when it is also the top, makes the indexer throw
        // KeyNotFoundException.
        return AllVipFunctionInfo[curVipLevel].NeedYanbao - AllVipFunctionInfo[curVipLevel - 1].NeedYanbao;
    }

    //获取元宝进度数值信息
    public void GetExpValue(ref long expCur, ref long expMax)
    {
        // VipLevel is recomputed for each of these two lookups.
        VipFunctionInfo mCurVFI = GetVipFunctionInfo(VipLevel);
        VipFunctionInfo mNextVFI = GetVipFunctionInfo(VipLevel + 1);
        // At the top level there is no next entry, so both outputs equal the current threshold and
        // the progress reads as full.
        if (mNextVFI == null)
        {
            expCur = mCurVFI.NeedYanbao;
            expMax = mCurVFI.NeedYanbao;
        }
        else
        {
            // Progress within the current step: with thresholds 100 and 500 and a total of 300 at
            // level 1, expMax is 400 and expCur is 200.
            expMax = mNextVFI.NeedYanbao - mCurVFI.NeedYanbao;
            expCur = CharacterManager.GetInst().GetCharacterInfo().mGoldAll - mCurVFI.NeedYanbao;
        }
    }
    /// <summary>
    /// Returns null for a missing level instead of throwing, unlike the indexer used in
    /// GradeUpToNextVIPLvNeedMoney.
    /// </summary>
    public VipFunctionInfo GetVipFunctionInfo(int vipLevel)
    {
        if (AllVipFunctionInfo.ContainsKey(vipLevel))
        {
            return AllVipFunctionInfo[vipLevel];
        }
        return null;
    }

    /// <summary>
    /// Uses the same record and field walk as LoadVipInfo and also never clears the dictionary, so
    /// repeated calls keep the earliest record for each level.
    /// </summary>
    public void LoadVipFunctionInfo(string strFileName)
    {
        XmlNode xNode = ReadXml(strFileName);
        while (xNode != null)
        {
            XmlNode xData = xNode.FirstChild;

            VipFunctionInfo vipFunctionInfo = new VipFunctionInfo();
            while (xData != null)
            {
                switch (xData.Name)
                {
                    case "VIPLV":
                        vipFunctionInfo.VIPLV = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "NeedYanbao":
                        // NeedYanbao is a long, but the text goes through ToInt32, so values
                        // outside the int range throw OverflowException.
                        vipFunctionInfo.NeedYanbao = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "VIPBoxID":
                        vipFunctionInfo.VIPBoxID = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "VIPBoxPriceOld":
                        vipFunctionInfo.VIPBoxPriceOld = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "VIPBoxPriceNow":
                        vipFunctionInfo.VIPBoxPriceNow = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "VIPGiftID":
                        vipFunctionInfo.VIPGiftID = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "VIPPowerID":
                        // Empty text leaves VIPPowerID null; a single id with no separator gives
                        // one entry. An empty piece, as from a trailing "|", makes
                        // int.Parse throw.
                        if (xData.InnerText.Length > 0)
                        {
                            string[] strId = xData.InnerText.Split('|');
                            vipFunctionInfo.VIPPowerID = new int[strId.Length];
                            for (int i = 0; i < strId.Length; i++)
                            {
                                vipFunctionInfo.VIPPowerID[i] = int.Parse(strId[i]);
                            }
                        }
                        break;
                    case "PSword"://属性描述
                        vipFunctionInfo.m_sPSword = xData.InnerText;
                        break;
                    default:
                        break;
                }
                xData = xData.NextSibling;
            }
            // The gift count is incremented before the duplicate check below.
            if (vipFunctionInfo.VIPBoxID != 0)
            {
                vipGiftCount++;
            }
            if (!allVipFunctionInfo.ContainsKey(vipFunctionInfo.VIPLV))
            {
                allVipFunctionInfo.Add(vipFunctionInfo.VIPLV, vipFunctionInfo);
            }
            xNode = xNode.NextSibling;
        }
    }

    #region 特权=会员
    //开放某一特权需要的最低VIP等级
    public Dictionary<E_PowerType, int> DictPrivilegeOpenNeedVipLv
    {
        get
        {
            return m_DictPrivilegeOpenNeedVipLv;
        }
        set
        {
            m_DictPrivilegeOpenNeedVipLv = value;
        }
    }

    public Dictionary<int, VipPowerInfo> AllVipPowerInfo
    {
        get
        {
            return allVipPowerInfo;
        }
    }

    /// <summary>
    /// Unlike the other loaders, this one clears both of its dictionaries first, so a reload
    /// replaces the previous data rather than merging with it.
    /// </summary>
    public void LoadVipPowerInfo(string strFileName)
    {
        XmlNode xNode = ReadXml(strFileName);
        allVipPowerInfo.Clear();
        DictPrivilegeOpenNeedVipLv.Clear();
        while (xNode != null)
        {
            XmlNode xData = xNode.FirstChild;

            VipPowerInfo vipPowerInfo = new VipPowerInfo();
            while (xData != null)
            {
                switch (xData.Name)
                {
                    case "VIPPowerID":
                        vipPowerInfo.VIPPowerID = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "VIPLevel":
                        vipPowerInfo.VIPLevel = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "PowerType":
                        vipPowerInfo.PowerType = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "PowerNum1":
                        vipPowerInfo.PowerNum1 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "PowerNum2":
                        vipPowerInfo.PowerNum2 = System.Convert.ToInt32(xData.InnerText);
                        break;
                    case "PSWord":
                        vipPowerInfo.PSWord = xData.InnerText;
                        break;
                    default:
                        break;
                }
                xData = xData.NextSibling;
            }
            // Power records are keyed by VIPPowerID, and the first record with a given id wins.
            if (!allVipPowerInfo.ContainsKey(vipPowerInfo.VIPPowerID))
            {
                allVipPowerInfo.Add(vipPowerInfo.VIPPowerID, vipPowerInfo);
            }
            // Keeps the lowest unlocking level per power type: records of one type at levels 5 and
            // then 2 leave 2 stored. PowerType is cast to E_PowerType without a range check, so
            // any integer becomes a key.
            if(!DictPrivilegeOpenNeedVipLv.ContainsKey((E_PowerType)vipPowerInfo.PowerType))
            {
                DictPrivilegeOpenNeedVipLv.Add((E_PowerType)vipPowerInfo.PowerType, vipPowerInfo.VIPLevel);
            }
            else if (DictPrivilegeOpenNeedVipLv[(E_PowerType)vipPowerInfo.PowerType] > vipPowerInfo.VIPLevel)
            {
                DictPrivilegeOpenNeedVipLv[(E_PowerType)vipPowerInfo.PowerType] = vipPowerInfo.VIPLevel;
            }
            xNode = xNode.NextSibling;
        }
    }
    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public VipPowerInfo GetVipPowerInfo(int powerId)
    {
        if (AllVipPowerInfo.ContainsKey(powerId))
        {
            return AllVipPowerInfo[powerId];
        }
        return null;
    }
    #endregion
}
#region xml实体type-12
/// <summary>
/// VIP功能数据
/// </summary>
public class VipFunctionInfo
{
    public int VIPLV;
    /// <summary>
    /// Compared directly against the player's mGoldAll, so each value is a total that must be
    /// reached, not a per-level increment.
    /// </summary>
    public long NeedYanbao;
    public int VIPBoxID;
    public int VIPBoxPriceOld;
    public int VIPBoxPriceNow;
    public int VIPGiftID;
    /// <summary>
    /// Stays null when the record has no VIPPowerID element or its text is empty.
    /// </summary>
    public int[] VIPPowerID;
    public string m_sPSword = string.Empty;
}
/// <summary>
/// VIP特权数据
/// </summary>
public class VipPowerInfo
{
    public int VIPPowerID;
    public int VIPLevel;
    public int PowerType;
    public int PowerNum1;
    public int PowerNum2;
    public string PSWord = string.Empty;
}
#endregion
#region xml实体class
/// <summary>
/// VIP数据
/// </summary>
public class VipInfo
{
    public int mVipLevel;
    public int mPay;
    public string mPs;
    public int mOneDayAP;
    public int mIsPassOne;
    public int mIsPassTwo;
    public int mMoneyParty;
    public int mExpParty;
    public int mPvpNum;
    public int mWaiZhuanPass;
    public int mBossPass;
    public int mAwardType1;
    public int mAwardID1;
    public int mAwardCount1;
    public int mAwardType2;
    public int mAwardID2;
    public int mAwardCount2;
    public int mAwardType3;
    public int mAwardID3;
    public int mAwardCount3;

    /// <summary>
    /// Builds a new list on each read; each of the three slots adds [type, id, count] in slot
    /// order, but only when its type is non-zero.
    /// </summary>
    public List<int[]> MAwardList
    {
        get
        {
            List<int[]> mAwardList = new List<int[]>();
            AddAward(ref mAwardList, mAwardType1, mAwardID1, mAwardCount1);
            AddAward(ref mAwardList, mAwardType2, mAwardID2, mAwardCount2);
            AddAward(ref mAwardList, mAwardType3, mAwardID3, mAwardCount3);
            return mAwardList;
        }
    }

    private void AddAward(ref List<int[]> list, int type, int id, int count)
    {
        if (type != 0)
        {
            list.Add(new int[] {type, id, count});
        }
    }

    public List<DialogAwardInfo> AwardInfos
    {
        get
        {
            var list = new List<DialogAwardInfo>();
            AddAwardInfo(ref list, mAwardType1, mAwardID1, mAwardCount1);
            AddAwardInfo(ref list, mAwardType2, mAwardID2, mAwardCount2);
            AddAwardInfo(ref list, mAwardType3, mAwardID3, mAwardCount3);
            return list;
        }
    }

    /// <summary>
    /// A zero-type slot is skipped with a logged warning, so a record with fewer than three rewards
    /// warns once per empty slot every time AwardInfos is read.
    /// </summary>
    private void AddAwardInfo(ref List<DialogAwardInfo> list, int type, int id, int count)
    {
        if (type != 0)
        {
            list.Add(new DialogAwardInfo((AwardType) type, id, count, false));
        }
        else
        {
            UIDebug.LogWarning("有的奖励信息类型是错误的！");
        }
    }
}
#endregion
