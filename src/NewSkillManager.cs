using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class NewSkillInfo
{
    public int mSkillID = -1;

    public string mSkillName = string.Empty;

    public string mSkillContent = string.Empty;

    public string mSkillContent2 = string.Empty;

    public string mHeroName = string.Empty;

    public int mSkillPay;
    public int mCommanderType;
    public string mIcon = string.Empty;

    string SkillNameColor
    {
        get
        {
            switch (mCommanderType)
            {
                case 1://普通
                    return "ede6d7";
                case 2://稀有
                    return "26cc2a";
                case 3://史诗
                    return "3398ff";
                case 4://神话
                    return "ab24e3";
                default:
                    return "ede6d7";
            }
        }
    }

    /// <summary>
    /// 获取带颜色的技能名字
    /// </summary>
    public string GetSkillNameWithColor()
    {
        return "[" + SkillNameColor + "]" + mSkillName + "[-]";
    }
}

/// <summary>
/// 关卡技能图片
/// </summary>
public class ImageInfoData
{
    public int id;
    public string image1;
    public string image2;
}

/// <summary>
/// 技能动画相关信息
/// </summary>
public class EffectInfo
{
    public int skillID = -1;
    public string skillName = string.Empty;
    public int skillNameImg;
    public bool bAllRole = false;
    /// <summary>
    /// 是否被击震动
    /// </summary>
    public bool bIsHitShake = false;
    public string triggerEffect = string.Empty;
    public float triggerTime;
    public float triggerStartTime;

    public string triggerDodgeEffect = string.Empty;
    public float triggerDodgeTime;
    public float triggerDodgeStartTime;
    public float triggerDodgeJumpTime = 2.0f; //触发闪避特效飘字跳出时间

    public string attEffect1 = string.Empty;
    public string attEffect2 = string.Empty;
    public float attTime;
    public float attStartTime;

    public string hitSelfEffect = string.Empty;
    public float hitSelfStartTime;
    public float hitSelfTime;

    public string oneEffect = string.Empty;
    public int oneWord;
    public int oneType; //飘字相关：1 加号  2 减号
    public float oneStartTime;
    public float oneTime;
    public float oneJumpTime;
    public string sOneWord = string.Empty;

    public string twoEffect = string.Empty;
    public int twoWord;
    public int twoType;
    public float twoStartTime;
    public float twoTime;
    public float twoJumpTime;
    public string sTwoWord = string.Empty;

    public string threeEffect = string.Empty;
    public int threeWord;
    public int threeType;
    public float threeStartTime;
    public float threeTime;
    public float threeJumpTime;
    public string sThreeWord = string.Empty;

    public CBaseEffectInfo FourEffect = new CBaseEffectInfo();
    public CBaseEffectInfo FiveEffect = new CBaseEffectInfo();
    public CBaseEffectInfo SixEffect = new CBaseEffectInfo();

    public string selfEffect = string.Empty;
    public float selfStartTime;
    public float selfTime;

    public float buff1Time;
    public float buff2Time;
    public float buff3Time;

    public class CBaseEffectInfo
    {
        public string strPath = string.Empty;
        public int iWord;
        public int iType;
        public float iStartTime;
        public float iPlayTime;
        public float iJumpTime;
    }
}

public class NewSkillManager
{
    private static NewSkillManager instance = new NewSkillManager();
    private int nStudyLeadSkill = 0;
    private int nStudyCount = 0;
    private SanGuoPeer SGPeer;
    public static NewSkillManager GetInst()
    {
        return instance;
    }

    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }

    public delegate void Delegate_ResetStudyLeadSkillSuc();

    public static event Delegate_ResetStudyLeadSkillSuc Evn_ResetStudyLeadSkillSuc;

    public delegate void Delegate_StudyLeadSkillSuc();

    public static event Delegate_StudyLeadSkillSuc Evn_StudyLeadSkillSuc;

    // 通过唯一ID获取技能的信息
    public NewSkillInfo GetSkill(int skillID)
    {
        if (mHtblSkills.Contains(skillID) == true)
        {
            return mHtblSkills[skillID] as NewSkillInfo;
        }

        return null;
    }

    // 通过唯一ID获取技能特效的信息
    public EffectInfo GetEffectInfo(int id)
    {
        if (mHtblEffectInfo.Contains(id) == true)
        {
            return mHtblEffectInfo[id] as EffectInfo;
        }

        return null;
    }

    // 通过唯一ID获取技能的元素的信息
    public ImageInfoData GetImageInfo(int id)
    {
        if (mHtblImageInfo.Contains(id) == true)
        {
            return mHtblImageInfo[id] as ImageInfoData;
        }
        return null;
    }

    public static string sImageInfoPath = "image/FightFont/";

    /// <summary>
    /// 获得公共图片信息
    /// </summary>
    public string GetImageInfoPath()
    {
        return sImageInfoPath;
    }

    /// <summary>
    /// 获取主公技能描述
    /// </summary>
    /// <param name="skillID"></param>
    /// <returns></returns>
    public string GetSkillContent(int skillID)
    {
        if (mHtblSkills.Contains(skillID) == true)
        {
            NewSkillInfo info = mHtblSkills[skillID] as NewSkillInfo;
            return info.mSkillContent;
        }
        return null;
    }

    /// <summary>
    /// 获取主公技能
    /// </summary>
    public string GetSkillName(int skillID)
    {
        if (mHtblSkills.Contains(skillID) == true)
        {
            NewSkillInfo info = mHtblSkills[skillID] as NewSkillInfo;
            return info.mSkillName;
        }
        return null;
    }

    public int GetStudyCount()
    {
        return nStudyCount;
    }

    public void SetStudyCount(int studyCount)
    {
        nStudyCount = studyCount;
    }

    /// <summary>
    /// 重置一个主公技能
    /// </summary>
    public void RequestResetStudyLeadSkill(long nCardId)
    {
        if (SGPeer == null)
            return;
        CardGame.Enums.ChiefSkillRandomRequest request = new CardGame.Enums.ChiefSkillRandomRequest(nCardId, SanGuoLogin.UserName, 0, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        request.ToDictionary(ref param);
	    bool reqResult = SanGuoClient.GetActiveInst().Request(137, param, true);
#if UNITY_EDITOR
        Debug.Log("Request ResetStudyLeadSkill//: " +  reqResult.ToString() + " card id is :" + nCardId);
#endif
    }

    /// 学习一个主公技能
    public void RequestStudyLeadSkill(long nCardId, int leadSkillId)
    {
        if (SGPeer == null)
            return;
        CardGame.Enums.ChiefSkillRandomRequest request = new CardGame.Enums.ChiefSkillRandomRequest(nCardId, SanGuoLogin.UserName, leadSkillId, 0, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> param = new Dictionary<byte, object>();
        request.ToDictionary(ref param);

        bool reqResult = SanGuoClient.GetActiveInst().Request(138, param, true);
#if UNITY_EDITOR
        Debug.Log("Request StudyLeadSkill//: " + reqResult.ToString() + " card id is :" + nCardId + "skillId is ： " + leadSkillId);
#endif
    }

    /**
     * 重置主公技能成功
     */
    public void ResetStudyLeadSkillSuc(int nLeadSkillId)
    {
        if (Evn_ResetStudyLeadSkillSuc != null)
            Evn_ResetStudyLeadSkillSuc();
    }

    /**
     * 学习主公技能成功
     */
    public void StudyLeadSkillSuc()
    {
        if (Evn_StudyLeadSkillSuc != null)
            Evn_StudyLeadSkillSuc();
    }
    
    /// <summary>
    ///主将武将技能
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadSkill(string strFileName)
    {
        TextAsset xmlAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(xmlAsset.text));

        XmlNode root = xmlDoc.DocumentElement;
        for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
        {
            XmlNode attr = node.FirstChild;
            NewSkillInfo info = new NewSkillInfo();

            for (; attr != null; attr = attr.NextSibling)
            {
                switch (attr.Name)
                {
                    case "skillID":
                        info.mSkillID = Convert.ToInt32(attr.InnerText);
                        break;
                    case "skillName":
                        info.mSkillName = attr.InnerText;
                        break;
                    case "skillDesc":
                        info.mSkillContent = attr.InnerText;
                        break;
                    case "skillDesc2":
                        info.mSkillContent2 = attr.InnerText;
                        break;
                    case "heroName":
                        info.mHeroName = attr.InnerText;
                        break;

                    case "skillPay":
                        info.mSkillPay = Convert.ToInt32(attr.InnerText);
                        break;
                    case "commanderType":
                        info.mCommanderType = Convert.ToInt32(attr.InnerText);
                        break;
                    case "icon":
                        info.mIcon = attr.InnerText;
                        break;
                }

            }
            if (mHtblSkills.Contains(info.mSkillID) == false)
            {
                mHtblSkills.Add(info.mSkillID, info);
            }
        }
    }

    /// <summary>
    ///主将武将技能动画配置表
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadEffectInfo(string strFileName)
    {
        TextAsset xmlAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(xmlAsset.text));

        XmlNode root = xmlDoc.DocumentElement;
        for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
        {
            XmlNode attr = node.FirstChild;
            EffectInfo info = new EffectInfo();

            for (; attr != null; attr = attr.NextSibling)
            {
                switch (attr.Name)
                {
                    case "SkillId":
                        info.skillID = Convert.ToInt32(attr.InnerText);
                        break;
                    case "SkillName":
                        info.skillName = Convert.ToString(attr.InnerText);
                        break;
                    case "SkillNameImg":
                        info.skillNameImg = Convert.ToInt32(attr.InnerText);
                        break;
                    case "bAllRole":
                        info.bAllRole = (Convert.ToInt32(attr.InnerText) == 0) ? false : true;
                        break;
                    case "IsHitShake":
                        info.bIsHitShake = (Convert.ToInt32(attr.InnerText) == 0) ? false : true;
                        break;
                    case "TriggerEffect":
                        info.triggerEffect = Convert.ToString(attr.InnerText);
                        break;
                    case "TriggerTime":
                        info.triggerTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "TriggerStartTime":
                        info.triggerStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "TriggerDodgeEffect":
                        info.triggerDodgeEffect = Convert.ToString(attr.InnerText);
                        break;
                    case "TriggerDodgeTime":
                        info.triggerDodgeTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "TriggerDodgeStartTime":
                        info.triggerDodgeStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "TriggerDodgeJumpWordTime":
                        info.triggerDodgeJumpTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "AttEffect1":
                        info.attEffect1 = Convert.ToString(attr.InnerText);
                        break;
                    case "AttEffect2":
                        info.attEffect2 = Convert.ToString(attr.InnerText);
                        break;
                    case "AttStartTime":
                        info.attStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "AttTime":
                        info.attTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "HitSelfEffect":
                        info.hitSelfEffect = Convert.ToString(attr.InnerText);
                        break;
                    case "HitSelfTime":
                        info.hitSelfTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "HitSelfStartTime":
                        info.hitSelfStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "OneEffect":
                        info.oneEffect = Convert.ToString(attr.InnerText);
                        break;
                    case "OneWord":
                        info.oneWord = Convert.ToInt32(attr.InnerText);
                        break;
                    case "OneType":
                        info.oneType = Convert.ToInt32(attr.InnerText);
                        break;
                    case "OneTime":
                        info.oneTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "OneStartTime":
                        info.oneStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "OneDelayTime":
                        info.oneJumpTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "TwoEffect":
                        info.twoEffect = Convert.ToString(attr.InnerText);
                        break;
                    case "TwoWord":
                        info.twoWord = Convert.ToInt32(attr.InnerText);
                        break;
                    case "TwoType":
                        info.twoType = Convert.ToInt32(attr.InnerText);
                        break;
                    case "TwoTime":
                        info.twoTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "TwoDelayTime":
                        info.twoJumpTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "TwoStartTime":
                        info.twoStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "ThreeEffect":
                        info.threeEffect = Convert.ToString(attr.InnerText);
                        break;
                    case "ThreeWord":
                        info.threeWord = Convert.ToInt32(attr.InnerText);
                        break;
                    case "ThreeType":
                        info.threeType = Convert.ToInt32(attr.InnerText);
                        break;
                    case "ThreeTime":
                        info.threeTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "ThreeStartTime":
                        info.threeStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "ThreeDelayTime":
                        info.threeJumpTime = Convert.ToSingle(attr.InnerText);
                        break;

                    case "FourEffect":
                        info.FourEffect.strPath = Convert.ToString(attr.InnerText);
                        break;
                    case "FourWord":
                        info.FourEffect.iWord = Convert.ToInt32(attr.InnerText);
                        break;
                    case "FourType":
                        info.FourEffect.iType = Convert.ToInt32(attr.InnerText);
                        break;
                    case "FourTime":
                        info.FourEffect.iPlayTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "FourStartTime":
                        info.FourEffect.iStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "FourDelayTime":
                        info.FourEffect.iJumpTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "FiveEffect":
                        info.FiveEffect.strPath = Convert.ToString(attr.InnerText);
                        break;
                    case "FiveWord":
                        info.FiveEffect.iWord = Convert.ToInt32(attr.InnerText);
                        break;
                    case "FiveType":
                        info.FiveEffect.iType = Convert.ToInt32(attr.InnerText);
                        break;
                    case "FiveTime":
                        info.FiveEffect.iPlayTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "FiveStartTime":
                        info.FiveEffect.iStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "FiveDelayTime":
                        info.FiveEffect.iJumpTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "SixEffect":
                        info.SixEffect.strPath = Convert.ToString(attr.InnerText);
                        break;
                    case "SixWord":
                        info.SixEffect.iWord = Convert.ToInt32(attr.InnerText);
                        break;
                    case "SixType":
                        info.SixEffect.iType = Convert.ToInt32(attr.InnerText);
                        break;
                    case "SixTime":
                        info.SixEffect.iPlayTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "SixStartTime":
                        info.SixEffect.iStartTime = Convert.ToSingle(attr.InnerText);
                        break;
                    case "SixDelayTime":
                        info.SixEffect.iJumpTime = Convert.ToSingle(attr.InnerText);
                        break;

                    case "buff1Time":
                        info.buff1Time = Convert.ToSingle(attr.InnerText);
                        break;

                    case "buff2Time":
                        info.buff2Time = Convert.ToSingle(attr.InnerText);
                        break;

                    case "buff3Time":
                        info.buff3Time = Convert.ToSingle(attr.InnerText);
                        break;
                }
            }
            if (mHtblEffectInfo.Contains(info.skillID) == false)
            {
                mHtblEffectInfo.Add(info.skillID, info);
            }
        }
    }

    /// <summary>
    ///关卡技能图片信息
    /// </summary>
    /// <param name="strFileName"></param>
    public void LoadImageInfo(string strFileName)
    {
        TextAsset xmlAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(xmlAsset.text));

        XmlNode root = xmlDoc.DocumentElement;
        for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
        {
            XmlNode attr = node.FirstChild;
            ImageInfoData info = new ImageInfoData();

            for (; attr != null; attr = attr.NextSibling)
            {
                switch (attr.Name)
                {
                    case "id":
                        info.id = Convert.ToInt32(attr.InnerText);
                        break;
                    case "image1":
                        info.image1 = Convert.ToString(attr.InnerText);
                        break;
                    case "image2":
                        info.image2 = Convert.ToString(attr.InnerText);
                        break;
                }
            }
            if (mHtblImageInfo.Contains(info.id) == false)
            {
                mHtblImageInfo.Add(info.id, info);
            }
        }
    }
    System.Collections.Hashtable mHtblSkills = new System.Collections.Hashtable();
    System.Collections.Hashtable mHtblSkillEffect = new System.Collections.Hashtable();
    System.Collections.Hashtable mHtblEffectInfo = new System.Collections.Hashtable();
    System.Collections.Hashtable mHtblImageInfo = new System.Collections.Hashtable();
}
