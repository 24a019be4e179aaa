/*
 * Loads a table of new-player guide triggers from an XML resource and decides which guide step
 * should start. LoadNewUserEventType must run first: it builds each row into a CEventInfo holding
 * four CEventBaseInfo condition slots, then files it in a list per EEventType and in a map keyed
 * by its GuideTittle. GetCurrentStep walks the rows for one event type and scores each condition
 * against the current task ID or player level. It combines the scores by the row's relation type
 * and asks NewhandLeadManager for the start step of the first row that passes. IsAttackEvent goes
 * the other way, from a step ID back to its row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;

public class CTableNewUserEventType : MonoBehaviour
{
    public enum EEventType
    {
        TypeNone = 0,
        TypeClient = 1,
        TypeAttackCommon = 2,
    }

    /// <summary>
    /// Values are the integers stored in the table's TypeN columns, so each must keep its number;
    /// TypeTaskRangeID is 22 although it is listed second. EventInfoSuit evaluates only the two
    /// task kinds and the two player-level kinds, and every other kind except TypeNone scores 0.
    /// </summary>
    public enum ELimitType
    {
        TypeNone = 0,
        TypeTaskSpecialID = 1,
        TypeTaskRangeID = 22,
        TypePlayerSpecialLevel = 2,
        TypePlayerRangeLevel = 3,
        TypeSpiritNum = 4,
        TypeAttackPointNum = 5,
        TypeCombineEmilitaryOfficerSpecialID = 6,
        TypeCombineEmilitaryOfficerNoLimitID = 7,
        TypeCombineEquipPieceSpecialID = 8,
        TypeReceiveAwardOther = 9,
        TypeReceiveAwardTask = 10,
        TypeReceiveAwardAchievement = 11,
        TypeCombineWarcarft = 12,
        TypeEquipSmelt = 13,
        TypeOpenFunctionEmilitaryOfficer = 14,
        TypeOpenFunctionEquip = 15,
        TypeGainEquipSpecialID = 16,
        TypeGainEmilitaryOffficerSpecialID = 17,
        TypeEquipStrength = 18,
        TypeEquipRefine = 19,
        TypeOpenFunctionTeamFormation = 20,
        TypeOpenFunctionSkill = 21,
    }

    //引导条件限制类
    public class CEventBaseInfo
    {
        /// <summary>
        /// Selects how IsFullCondition compares the tested value with the parsed numbers: equal to
        /// the first, greater than the first, between the first and second inclusive, or passing
        /// regardless of them.
        /// </summary>
        public enum EParam
        {
            TypeParamSingleEqual = 0,//相等
            TypeParamSingleGreater=1,//大于
            TypeParamTwo=2,//大于等于小于等于
            TypeParamNO=3,//无参数
        }
        #region member variable
        private ELimitType m_ElimitType = ELimitType.TypeNone;
        /// <summary>
        /// Raw condition text from the NumN column, with numbers separated by '|', such as "10|20"
        /// for a range.
        /// </summary>
        private string m_strLimitInfo = string.Empty;
        #endregion
        public ELimitType ElimitType
        {
            get { return m_ElimitType; }
            set { m_ElimitType = value; }
        }

        public string LimitInfo
        {
            get { return m_strLimitInfo; }
            set { m_strLimitInfo = value; }
        }

        /// <summary>
        /// Splits LimitInfo on '|' and parses each piece as an integer, keeping their order, so "7"
        /// gives [7]. Every piece must be an integer, so text such as "10|" or an empty string
        /// makes int.Parse throw.
        /// </summary>
        private List<int> GetLimitValue()
        {
            List<int> res = new List<int>();
            string[] strRes = LimitInfo.Split('|');
            if (strRes != null && strRes.Length > 0)
            {
                for (int i = 0; i < strRes.Length; i++)
                {
                    res.Add(int.Parse(strRes[i]));
                }
                return res;
            }
            return res;
        }

        /// <summary>
        /// Returns 1 when iTemp meets the condition and 0 otherwise, so callers can add or multiply
        /// the results. Example with LimitInfo "10|20": TypeParamTwo gives 1 for iTemp 15 and 0 for
        /// iTemp 21, and TypeParamSingleEqual compares only with 10. If the text has too few
        /// numbers for the chosen mode, the method logs an error and returns 0.
        /// </summary>
        public int IsFullCondition(int iTemp,EParam type )
        {
            int iRes = 0;
            List<int> listTemp = GetLimitValue();
            switch (type)
            {
                case EParam.TypeParamSingleEqual:
                    if (listTemp != null && listTemp.Count>0)
                    {
                        if (iTemp == listTemp[0])
                        {
                            iRes = 1;
                        }
                    }
                    else
                    { 
                        UIDebug.LogError("GetLimitValue::is null::::Error::"+m_ElimitType);
                    }
                    break;
                case EParam.TypeParamSingleGreater:
                    if (listTemp != null && listTemp.Count > 0)
                    {
                        if (iTemp > listTemp[0])
                        {
                            iRes = 1;
                        }
                    }
                    else
                    { 
                        UIDebug.LogError("GetLimitValue::is null::::Error::"+m_ElimitType);
                    }
                    break;
                case EParam.TypeParamTwo:
                    if (listTemp != null && listTemp.Count>1)
                    {
                        if (iTemp >= listTemp[0] && iTemp <= listTemp[1])
                        {
                            iRes = 1;
                        }
                    }
                    else
                    { 
                        UIDebug.LogError("GetLimitValue::is null::::Error::"+m_ElimitType);
                    }
                    break;
                case EParam.TypeParamNO:
                    iRes = 1;
                    break;
            }
            return iRes;
        }

    }
    #region member class
    
    //引导条件类
    public class CEventInfo
    {
        #region member enum
        /// <summary>
        /// Picks how IsEventSuccess joins condition scores: TypeUnion passes when any scored
        /// condition is met, TypeMixed only when all are.
        /// </summary>
        public enum ERelationType
        {
            TypeUnion = 2,
            TypeMixed = 1,
        }

        /// <summary>
        /// GetCurrentStep evaluates only rows marked TypeClient; TypeServer rows are loaded but
        /// skipped there.
        /// </summary>
        public enum EClientType
        {
            TypeClient = 1,
            TypeServer = 0,
        }
        #endregion
        #region member variable
        private EEventType m_EventType = EEventType.TypeNone;
        /// <summary>
        /// Each row owns four condition slots created up front; a slot whose type stays TypeNone
        /// adds no score.
        /// </summary>
        private CEventBaseInfo m_EventBaseInfo1 = new CEventBaseInfo();
        private CEventBaseInfo m_EventBaseInfo2 = new CEventBaseInfo();
        private CEventBaseInfo m_EventBaseInfo3 = new CEventBaseInfo();
        private CEventBaseInfo m_EventBaseInfo4 = new CEventBaseInfo();
        /// <summary>
        /// Stays 0 when the row has no ConditionRelation column; 0 matches neither branch of
        /// IsEventSuccess, so such a row never passes.
        /// </summary>
        private ERelationType m_iConditionRelation;
        /// <summary>
        /// Guide title ID, used to look up the start step in NewhandLeadManager and as the key of
        /// m_DicAllEventInfo.
        /// </summary>
        private byte m_iGuideTittle = 0;
        /// <summary>
        /// Defaults to 0, which is TypeServer, when the column is absent, and that keeps the row
        /// out of GetCurrentStep.
        /// </summary>
        private EClientType m_iClientType;
        #endregion
        #region member Property
        public EEventType EventType
        {
            get { return m_EventType; }
            set { m_EventType = value; }
        }

        public CEventBaseInfo EventBaseInfo1
        {
            get { return m_EventBaseInfo1; }
            set { m_EventBaseInfo1 = value; }
        }

        public CEventBaseInfo EventBaseInfo2
        {
            get { return m_EventBaseInfo2; }
            set { m_EventBaseInfo2 = value; }
        }

        public CEventBaseInfo EventBaseInfo3
        {
            get { return m_EventBaseInfo3; }
            set { m_EventBaseInfo3 = value; }
        }

        public CEventBaseInfo EventBaseInfo4
        {
            get { return m_EventBaseInfo4; }
            set { m_EventBaseInfo4 = value; }
        }

        public ERelationType ConditionRelation
        {
            get { return m_iConditionRelation; }
            set { m_iConditionRelation = value; }
        }

        public byte GuideTittle
        {
            get { return m_iGuideTittle; }
            set { m_iGuideTittle = value; }
        }

        public EClientType ClientType
        {
            get { return m_iClientType; }
            set { m_iClientType = value; }
        }
        #endregion
    }
    #endregion
    #region member variable
    /// <summary>
    /// Rows grouped by event type in file order; GetCurrentStep relies on that order to pick the
    /// first passing row.
    /// </summary>
    private Dictionary<EEventType, List<CEventInfo>> m_DicEventInfo = new Dictionary<EEventType, List<CEventInfo>>();
    /// <summary>
    /// Rows keyed by GuideTittle for IsAttackEvent; a later row with the same title replaces an
    /// earlier one.
    /// </summary>
    private Dictionary<int, CEventInfo> m_DicAllEventInfo = new Dictionary<int, CEventInfo>();

    #endregion

    /// <summary>
    /// Loads the named TextAsset from Resources, parses it, and returns the first child of the root
    /// element, which is the first row; the caller advances with NextSibling. If the asset is
    /// missing, it logs an error and returns null, and the load loop then adds nothing.
    /// </summary>
    private XmlNode ReadXml(string strFileName)
    {
        TextAsset OldTextAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument MyXmlDoc = new XmlDocument();
        if (OldTextAsset != null)
        {
            MyXmlDoc.Load(new StringReader(OldTextAsset.text));
            XmlNode MyRoot = MyXmlDoc.DocumentElement;
            XmlNode curNode = MyRoot.FirstChild;
            return curNode;
        }
        else
        {
            UIDebug.LogError("table::do not find ::fileName" + strFileName);
        }
        return null;
    }

    public void LoadNewUserEventType(string filePath)
    {
        XmlNode curNode = ReadXml(filePath);
        while (curNode != null)
        {
            // Each child element of a row is one column, matched by name. Unknown names are
            // ignored, and numeric columns must parse or Convert throws.
            XmlNode subNode = curNode.FirstChild;           
            CEventInfo EventInfo = new CEventInfo();
            while (subNode != null)
            {
                switch (subNode.Name)
                { 
                    case "id":
                        EventInfo.EventType = (EEventType)Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Type1":
                        EventInfo.EventBaseInfo1.ElimitType = (ELimitType)Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Num1":
                        EventInfo.EventBaseInfo1.LimitInfo = Convert.ToString(subNode.InnerText);
                        break;
                    case "Type2":
                         EventInfo.EventBaseInfo2.ElimitType = (ELimitType)Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Num2":
                         EventInfo.EventBaseInfo2.LimitInfo = Convert.ToString(subNode.InnerText);
                        break;
                    case "Type3":
                        EventInfo.EventBaseInfo3.ElimitType = (ELimitType)Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Num3":
                        EventInfo.EventBaseInfo3.LimitInfo = Convert.ToString(subNode.InnerText);
                        break;
                    case "Type4":
                        EventInfo.EventBaseInfo4.ElimitType = (ELimitType)Convert.ToInt32(subNode.InnerText);
                        break;
                    case "Num4":
                        EventInfo.EventBaseInfo4.LimitInfo = Convert.ToString(subNode.InnerText);
                        break;
                    case "ConditionRelation":
                        EventInfo.ConditionRelation = (CEventInfo.ERelationType)Convert.ToByte(subNode.InnerText);
                        break;
                    case "GuideTittle":
                        EventInfo.GuideTittle = Convert.ToByte(subNode.InnerText);
                        break;
                    case "ClientEventType":
                        EventInfo.ClientType = (CEventInfo.EClientType)Convert.ToByte(subNode.InnerText);
                        break;
                    default:
                        break;
                }
                subNode = subNode.NextSibling;
            }
            // Appending keeps file order within each event type.
            if (m_DicEventInfo.ContainsKey(EventInfo.EventType))
			{
                m_DicEventInfo[EventInfo.EventType].Add(EventInfo);
            }
			else
			{
                m_DicEventInfo[EventInfo.EventType] = new List<CEventInfo>() { EventInfo };
            }
            m_DicAllEventInfo[EventInfo.GuideTittle] = EventInfo;

            curNode = curNode.NextSibling;
        }
    }

    /// <summary>
    /// Returns the list for the type, or logs an error and returns a new empty list when the type
    /// was never loaded, so callers never get null.
    /// </summary>
    private List<CEventInfo> GetEventInfo(EEventType type)
    {
        if (m_DicEventInfo.ContainsKey(type))
        {
            return m_DicEventInfo[type];
        }
        else
        {
            UIDebug.LogError("EEventType::::do not find ::::"+type);
        }
        return new List<CEventInfo>();
    }

    /// <summary>
    /// Returns the mID of the start step for the first client row of this type whose conditions
    /// pass and which has a start entry in NewhandLeadManager. A row that passes without such an
    /// entry is skipped and the search continues. Returns 0 when nothing matches.
    /// </summary>
    public int GetCurrentStep(EEventType type)
    {
        List<CEventInfo> listTemp = GetEventInfo(type);
        if (listTemp.Count == 0)
        {
            return 0;
        }
        for (int i = 0; i < listTemp.Count; i++)
        {
            CEventInfo tempInfo = listTemp[i];
            // A fresh score list for each row, filled by the four EventInfoSuit calls in slot
            // order.
            List<int> listRes = new List<int>();
            if(tempInfo!=null&&tempInfo.ClientType == CEventInfo.EClientType.TypeClient)
            {
                UIDebug.LogError("GetCurrentStep:::::::"+tempInfo.EventType);
                EventInfoSuit(tempInfo.EventBaseInfo1,listRes);
                EventInfoSuit(tempInfo.EventBaseInfo2, listRes);
                EventInfoSuit(tempInfo.EventBaseInfo3, listRes);
                EventInfoSuit(tempInfo.EventBaseInfo4, listRes);
                if (IsEventSuccess(listRes, tempInfo))
                {
                    NewhandLeadInfo newinfo = NewhandLeadManager.GetInstance().GetNewHandLeadInfo(tempInfo.GuideTittle, EParamType.TypeStart);
                    if (newinfo != null)
                    {
                        return newinfo.mID;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Combines 0/1 scores. TypeUnion sums them and needs at least 1, so [1,0,1] gives 2 and
    /// passes; TypeMixed multiplies them and needs exactly 1, so [1,0,1] gives 0 and fails. With no
    /// scored slots the sum is 0 and the product is 1, so a Mixed row without conditions passes and
    /// a Union row does not.
    /// </summary>
    private bool IsEventSuccess(List<int> listRes,CEventInfo info)
    {
        if(info.ConditionRelation == CEventInfo.ERelationType.TypeUnion)
        {
            int iTemp = 0;
            for (int i = 0; i < listRes.Count; i++)
            {
                iTemp += listRes[i];
            }
            if (iTemp >=1)
            {
                return true;
            }
        }
        if (info.ConditionRelation == CEventInfo.ERelationType.TypeMixed)
        {
            int iTemp = 1;
            for (int i = 0; i < listRes.Count; i++)
            {
                iTemp *= listRes[i];
            }
            if (iTemp == 1)
            {
                return true;
            }
        }

        return false;

    }

    /// <summary>
    /// Adds one score for a slot whose limit type is not TypeNone. Null slots and TypeNone slots
    /// add nothing, so they affect neither the sum nor the product.
    /// </summary>
    private void EventInfoSuit(CEventBaseInfo info,List<int>listRes)
    {
        int iTemp = 0;
        if (info != null && info.ElimitType != ELimitType.TypeNone)
        {
            switch (info.ElimitType)
            { 
                // The range kinds test that the value lies within LimitInfo's two bounds
                // inclusive; the special kinds test equality with its first number.
                case ELimitType.TypeTaskRangeID:
                    iTemp = info.IsFullCondition(TaskManager.GetInst().m_iCurrentTaskID, CEventBaseInfo.EParam.TypeParamTwo);
                    break;
                case ELimitType.TypeTaskSpecialID:
                    iTemp = info.IsFullCondition(TaskManager.GetInst().m_iCurrentTaskID, CEventBaseInfo.EParam.TypeParamSingleEqual);
                    break;
                case ELimitType.TypePlayerRangeLevel:
                    iTemp = info.IsFullCondition(CharacterManager.GetInst().GetCharacterInfo().mLevel, CEventBaseInfo.EParam.TypeParamTwo);
                    break;
                case ELimitType.TypePlayerSpecialLevel:
                    iTemp = info.IsFullCondition(CharacterManager.GetInst().GetCharacterInfo().mLevel, CEventBaseInfo.EParam.TypeParamSingleEqual);
                    break;
            }
            UIDebug.LogError("info.ElimitType:::::"+info.ElimitType+"::Index:::"+iTemp
                +":::task::"+TaskManager.GetInst().m_iCurrentTaskID+":::level:::"+CharacterManager.GetInst().GetCharacterInfo().mLevel);
            listRes.Add(iTemp);
        }
    }

    /// <summary>
    /// Maps a step ID to its lead info, then through mAllTittleType to the row with that
    /// GuideTittle, and reports whether that row's event type is TypeAttackCommon. An unknown step
    /// or title gives false.
    /// </summary>
    public bool IsAttackEvent(int idStep)
    {
          NewhandLeadInfo info =  NewhandLeadManager.GetInstance().GetLeadInfo(idStep);
          if (info != null && m_DicAllEventInfo.ContainsKey(info.mAllTittleType) && m_DicAllEventInfo[info.mAllTittleType].EventType == EEventType.TypeAttackCommon)
          {
              return true;
          }
        return false;
    }

}
