/*
 * Describes heroes grouped in up to two pairs, (self, partner) and (self_2, partner_2), each with
 * names, head images and shared descriptions. Every lookup compares IDs after dividing by 10, so
 * IDs that differ only in the last digit count as the same hero. The tests run on the partner,
 * self, partner_2 and self_2 IDs in that order, so the first match wins. GetPartnerID resolves an
 * ID to the other member of its pair, while GetName and GetHead return the ID's own entry.
 */
using UnityEngine;

public class CardPartnerInfoItem
{
    public string m_sSelfName = string.Empty;
    public string m_sSelfName_2 = string.Empty;
    public string m_sPartnerName = string.Empty;
    public string m_sPartnerName_2 = string.Empty;

    public string m_sCombiningName = string.Empty;
    public string m_sIntroduce = string.Empty;
    public string m_sSelfResult = string.Empty;         //本武将性格上的说明
    public string m_sPartnerResult = string.Empty;      //配表武将格上的说明

    public string m_sHero1Type1 = string.Empty;
    public string m_sHero2Type1 = string.Empty;

    public int m_iPartnerTableID = 0;
    public int m_iSelfID = 0;
    public int m_iSelfHeadImageID = 0;
    public int m_iSelfID_2 = 0;
    public int m_iSelfHeadImageID_2 = 0;
    public int m_iPartnerID = 0;
    public int m_iPartnerHeadImageID = 0;
    public int m_iPartnerID_2 = 0;
    public int m_iPartnerHeadImageID_2 = 0;
    public int m_iHero1Num1 = 0;
    public int m_iHero2Num1 = 0;
    public string m_sSkillDes = string.Empty;

    public int m_iSkillSign = 0;
    public string m_sSkillName = string.Empty;

    /// <summary>
    /// Returns the other hero of whichever pair holds m_id. Example: with m_iSelfID 1510080 and
    /// m_iPartnerID 1520080, m_id 1520083 gives 152008 after division, matches the partner and
    /// returns 1510080. No match gives 0.
    /// </summary>
    public int GetPartnerID(int m_id)
    { 
        if (m_id / 10 == m_iPartnerID / 10)
        {
            return m_iSelfID;
        }
        else if (m_id / 10 == m_iSelfID / 10)
        {
            return m_iPartnerID;
        }
        else if (m_id / 10 == m_iPartnerID_2 / 10)
        {
            return m_iSelfID_2;
        }
        else if (m_id / 10 == m_iSelfID_2 / 10)
        {
            return m_iPartnerID_2;
        }
        return 0;
    }

    /// <summary>
    /// Both pairs share m_sPartnerResult and m_sSelfResult, so only the side of a pair that m_id
    /// sits on matters; no match returns an empty string.
    /// </summary>
    public string GetResultDes(int m_id)
    {
        if (m_id / 10 == m_iPartnerID / 10)
        {
            return m_sPartnerResult;
        }
        else if (m_id / 10 == m_iSelfID / 10)
        {
            return m_sSelfResult;
        }
        else if (m_id / 10 == m_iPartnerID_2 / 10)
        {
            return m_sPartnerResult;
        }
        else if (m_id / 10 == m_iSelfID_2 / 10)
        {
            return m_sSelfResult;
        }
        return string.Empty;
    }

    /// <summary>
    /// Uses the same match order as GetPartnerID but returns m_id's own head image; 0 when m_id is
    /// in neither pair.
    /// </summary>
    public int GetHead(int m_id)
    {

        if (m_id / 10 == m_iPartnerID / 10)
        {
            return m_iPartnerHeadImageID;
        }
        else if (m_id / 10 == m_iSelfID / 10)
        {
            return m_iSelfHeadImageID;
        }
        else if (m_id / 10 == m_iPartnerID_2 / 10)
        {
            return m_iPartnerHeadImageID_2;
        }
        else if (m_id / 10 == m_iSelfID_2 / 10)
        {
            return m_iSelfHeadImageID_2;
        }
        return 0;
    }

    public string GetName(int m_id)
    {
               

        if (m_id / 10 == m_iPartnerID / 10)
        {
            return m_sPartnerName;
        }
        else if (m_id / 10 == m_iSelfID / 10)
        {
            return m_sSelfName;
        }
        else if (m_id / 10 == m_iPartnerID_2 / 10)
        {
            return m_sPartnerName_2;
        }
        else if (m_id / 10 == m_iSelfID_2 / 10)
        {
            return m_sSelfName_2;
        }
        return string.Empty;
    }

    //是否队友，0：不是，1：是
    public bool IsBestPartner(int iSelfPartner, int iPartner)
    {
        // True only when both IDs fall in the same pair; one ID in the first pair and one in the
        // second gives false.
        bool b = false;
        //type 2,第一种组合是否是队友
        if ((IsPartner(iSelfPartner) && IsPartner(iPartner)) || 
            //type 2,第二种组合是否是队友
            (IsPartner_2(iSelfPartner) && IsPartner_2(iPartner)))
        {
            b = true;
        }
        return b;
    }

    /// <summary>
    /// Membership test for the first pair alone; IsPartner_2 does the same for the second pair.
    /// </summary>
    private bool IsPartner(int m_id)
    {
        if (m_id / 10 == m_iPartnerID / 10)
        {
            return true;
        }
        else if (m_id / 10 == m_iSelfID / 10)
        {
            return true;
        }
        return false;
    }

    private bool IsPartner_2(int m_id)
    {
        if (m_id / 10 == m_iPartnerID_2 / 10)
        {
            return true;
        }
        else if (m_id / 10 == m_iSelfID_2 / 10)
        {
            return true;
        }
        return false;
    }
}
