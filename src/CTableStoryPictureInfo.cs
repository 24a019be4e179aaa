/*
 * Loads story-picture steps from an XML resource and hands out per-step display data. LoadTable
 * builds one CStoryPictureInfo per row, keyed by its Step value, and GePictureInfo looks a step
 * up. Each info object turns its stored integers and strings into a duration in seconds, a uniform
 * scale, display text and positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;

public class CTableStoryPictureInfo : MonoBehaviour
{
    #region member class
    public class CStoryPictureInfo
    {

        public byte m_iStep;//步骤
        public short m_iScale;//百分比
        public byte m_iCostTime;//停留的时间(0.1/秒)
        public string m_strText;//显示文字
        public string m_strStartPos = string.Empty;//初始位置坐标
        public string m_strTargetPos = string.Empty;//目的坐标

        /// <summary>
        /// Converts tenths of a second to seconds, so a DownTime of 15 gives 1.5f.
        /// </summary>
        public float GetTime()
        {
            return m_iCostTime * 0.1f;
        }

        public Vector3 GetScale()
        {
            // Converts a percentage to a uniform scale, so 80 gives (0.8, 0.8, 0.8).
            return (Vector3.one * m_iScale * 0.01f);
        }

        public string GetText()
        {

            // Step 0's text is a format string whose {0} receives the player's nickname; other
            // steps return their text unchanged.
            if (m_iStep == 0)
            { 
                return string.Format(m_strText,SanGuoNick.Nickname);
            }
            return m_strText;
        }

        /// <summary>
        /// Parses "x,y,z", such as "1,2.5,0", into a Vector3 with float.Parse, which follows the
        /// current culture. Any other number of parts gives Vector3.zero, and a non-numeric part
        /// throws.
        /// </summary>
        private Vector3 GetPos(string strInfo)
        {
            Vector3 posTemp = Vector3.zero;
            string[] strTemp = strInfo.Split(',');
            if (strTemp != null)
            {
                if (strTemp.Length == 3)
                {
                    posTemp = new Vector3(float.Parse(strTemp[0]), float.Parse(strTemp[1]), float.Parse(strTemp[2]));
                }
            }
            return posTemp;
        }

        public Vector3 GetStartPos()
        {
            return GetPos(m_strStartPos);
        }

        public Vector3 GetTargetPos()
        {
            return GetPos(m_strTargetPos);
        }

    }
    #endregion
    #region member variable
    private Dictionary<byte,CStoryPictureInfo> m_DicStoryPicInfo = new Dictionary<byte, CStoryPictureInfo>();
    #endregion
    /// <summary>
    /// Each child of the root element is a row, and each of the row's child elements is a column
    /// matched by name; unknown columns are ignored.
    /// </summary>
    public void LoadTable(string strFileName)
    {
        TextAsset OldTextAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        XmlDocument MyXmlDoc = new XmlDocument();
        MyXmlDoc.Load(new StringReader(OldTextAsset.text));
        XmlNode MyRoot = MyXmlDoc.DocumentElement;
        XmlNode curNode = MyRoot.FirstChild;
        while (curNode != null)
        {
            XmlNode subNode = curNode.FirstChild;
            CStoryPictureInfo Info = new CStoryPictureInfo();
            while (subNode != null)
            {
                switch (subNode.Name)
                {
                    case "Step":
                        Info.m_iStep = Convert.ToByte(subNode.InnerText);
                        break;
                    case "Scale":
                        Info.m_iScale = Convert.ToInt16(subNode.InnerText);
                        break;
                    case "DownTime":
                        Info.m_iCostTime = Convert.ToByte(subNode.InnerText);
                        break;
                    case "StartPoint":
                        Info.m_strStartPos = subNode.InnerText;
                        break;
                    case "ObjectPoint":
                        Info.m_strTargetPos = subNode.InnerText;
                        break;
                    case "Word":
                        Info.m_strText = subNode.InnerText;
                        break;
                    default:
                        break;
                }
                subNode = subNode.NextSibling;
            }
            // Keyed by Step, so a later row with the same step replaces the earlier one.
            m_DicStoryPicInfo[Info.m_iStep] = Info;
            curNode = curNode.NextSibling;
        }
    }

    /// <summary>
    /// Returns the info for the step, or logs an error and returns null, so callers must check the
    /// result.
    /// </summary>
    public CStoryPictureInfo GePictureInfo(byte iLevel)
    {
        if (m_DicStoryPicInfo.ContainsKey(iLevel))
        {
            return m_DicStoryPicInfo[iLevel];
        }
        string strInfo = "CStoryPictureInfo::::";
        strInfo += "do not find step" + iLevel.ToString();
        UIDebug.Log(strInfo, UIDebugLogType.Error);
        return null;
    }
}
