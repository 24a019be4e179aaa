/*
 * Sends card strengthening requests through a single shared instance and computes the experience a
 * strengthening would give. SetPeer must be called before RequestHeroStrength, which otherwise
 * does nothing. The experience helpers read per-level data from NewCardManager. GetGiveExp picks
 * the exp one material card yields, CalStrengthExp sums that over a list, and the level helpers
 * turn a level's data into a total or a level-up gap through UIHelper.
 */
using CardGame.Enums;
using UnityEngine;
using System.Collections.Generic;

public class StrengthManager
{
    #region 初始化系统管理器
    /// <summary>
    /// Only checked for null here; the request itself goes through SanGuoClient's active instance.
    /// </summary>
    private SanGuoPeer SGPeer;

    private StrengthManager()
    {
        
    }

    private static StrengthManager  instance = new StrengthManager();
    public static StrengthManager GetInst()
    {
        return instance;
    }
    // 设置连接用的Peer对象
    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }
    #endregion

    #region 强化系统请求接口
    //根据传入的IndexSource和一组IndexDeath,以及CardStrengthType(表示强化还是合成，枚举:0:强化, 1:合成)，计算一组值返回。
    public void RequestHeroStrength(long indexSource, long[] arrayDeathCard, int type)
    {
        if (SGPeer == null)
        {
            return;
        }

        // type is narrowed to a byte, so only values 0 to 255 pass through unchanged.
        CardStrengthRequestInfo info = new CardStrengthRequestInfo(indexSource, arrayDeathCard, (byte)type, SanGuoLogin.SSECRET_KEY);

        Dictionary<byte, object> paramst = new Dictionary<byte, object>();
        info.ToDictionaryParams(ref paramst);
        // Set after ToDictionaryParams, so the user name under key 16 replaces anything that call
        // put there.
        paramst[16] = SanGuoLogin.UserName;
        bool result = SanGuoClient.GetActiveInst().Request(ReqOperationCode.StrengthCard, paramst, true, 0, false, true);
    }

    public delegate void Delegate_StrengthResultCardPreview(int iCardID, int level, float exp);
    public static Delegate_StrengthResultCardPreview EvnStrengthResultCardPreview = null;
    #endregion 



    public static int StrengthCardRid = -1;// 保存用作强化的卡牌
    public static float StrengthExp_SameArm = 1.5f;//同兵种基础强化经验值

    /// <summary>
    /// Values are implicit, counting from 0 for ST_HeroCard up to 5 for Unknown.
    /// </summary>
    public enum StrengthType
    {
        ST_HeroCard,	//武将卡冲演
        ST_WeaponCard,	//武器卡冲演
        ST_AromorCard,	//防具卡冲演
        ST_MountCard,	//坐骑卡冲演
        ST_TreasureCard,//宝物卡冲演
        Unknown
    }

    public long GetCardThisLevelAllExp(NewCardInfo card, int level)
    {
        CardLevelInfo nLevelInfo = NewCardManager.GetInst().GetCardLevelInfo(level);
        long nAllExp = UIHelper.GetNeedLevelByABCS(nLevelInfo, card.mReliveMax);
        return nAllExp;
    }

    //卡牌升级到 (level + 1)级需要的经验
    public long GetCardLevelUpNeedExp(NewCardInfo card, int level)
    { 
        // The result is the gap between the totals at level and level + 1: totals of 1000 and 1500
        // give 500. It is 0 when level + 1 has no entry or its total is 0.
        CardLevelInfo srclevelInfo = NewCardManager.GetInst().GetCardLevelInfo(level);
        long nSrcExp = UIHelper.GetNeedLevelByABCS(srclevelInfo, card.mReliveMax);
        CardLevelInfo desLevelInfo = NewCardManager.GetInst().GetCardLevelInfo(level + 1);
        long nDesExp = 0;

        if (desLevelInfo != null)
        {
            nDesExp = UIHelper.GetNeedLevelByABCS(desLevelInfo, card.mReliveMax);

            if (0 == nDesExp)
            {
                return 0;
            }

            // Taking the absolute value keeps the result non-negative even if the higher level's
            // total is the smaller one.
            long result = (nDesExp - nSrcExp) > 0 ? nDesExp - nSrcExp : nSrcExp - nDesExp;

            return result;
        }
        return 0;
       
    }

    //计算卡牌强化可以获得的总经验
    public long GetGiveExp(NewCardInstanceInfo card)
    {
        long nGiveExp = 0;
        // A positive fixed exp on the template overrides the level table entirely.
        if (card.tempelateInfo.mSpecialexp > 0)
        {
            return card.tempelateInfo.mSpecialexp;
        }
        CardLevelInfo nLevelInfo = NewCardManager.GetInst().GetCardLevelInfo(card.Level);
        // The exp column is chosen by the card's relive-max grade; any grade other than C, B, A or
        // S leaves 0.
        switch ((E_CardReliveMax)card.tempelateInfo.mReliveMax)
        {
            case E_CardReliveMax.C:
                nGiveExp = nLevelInfo.mCExp;
                break;
            case E_CardReliveMax.B:
                nGiveExp = nLevelInfo.mBExp;
                break;
            case E_CardReliveMax.A:
                nGiveExp = nLevelInfo.mAExp;
                break;
            case E_CardReliveMax.S:
                nGiveExp = nLevelInfo.mSExp;
                break;
            default:
                break;
        }
        return nGiveExp;
    }

    //计算强化前卡牌 强化所有卡牌 可以获得的经验
    public long CalStrengthExp(NewCardInstanceInfo srcCard, List<NewCardInstanceInfo> cardList)
    {
        long nAllGiveExp = 0;
        // An empty list gives 0.
        foreach (NewCardInstanceInfo card in cardList)
        {
            nAllGiveExp = nAllGiveExp + GetGiveExp(card);
        }
 
        return nAllGiveExp;
    } 
}
