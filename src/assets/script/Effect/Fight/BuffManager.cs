/*
 * Keeps per-card buff lists and the table of buff definitions for the fight. Twelve BuffQueue
 * slots are addressed with 1-based card indices, and every per-card accessor treats an index
 * outside 1 to 12 as a no-op or an empty result. LoadBuffEffect fills a table keyed by buff id
 * from an XML text asset. GetBuffEffectInfo, GetBuffIcon and getBuffIconList read that table to
 * resolve ids, so they find nothing until it has been loaded. A static instance is created with
 * the class and returned by getInstance.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight
{
    internal class BuffManager
    {
        public static BuffManager sBuffManager = new BuffManager();
        /// <summary>
        /// Prefix joined to a buff's icon name by GetBuffIcon.
        /// </summary>
        public static string sBuffPath = "image/BUFF/";

        /// <summary>
        /// Keys are boxed int buff ids, and values are BuffEffectInfo.
        /// </summary>
        Hashtable mHtblSkillBuff = new Hashtable();

        List<BuffQueue> cardBuff = new List<BuffQueue>();
        public BuffManager()
        {
            // Twelve slots, one per card position, reached as card index 1 to 12.
            for (int i = 0; i < 12; i++)
            {
                cardBuff.Add(new BuffQueue());
            }
        }

        public static BuffManager getInstance()
        {
            return sBuffManager;
        }

        public void clearBuff()
        {
            foreach (BuffQueue buffQueue in cardBuff)
            {
                buffQueue.clearBuff();
            }
        }
        public void addBuff(int nCardIndex, int nBuffId)
        {
            // Index 0 and anything above 12 are ignored; card 1 maps to slot 0.
            if (nCardIndex <= 0 || nCardIndex > cardBuff.Count)
            {
                return;
            }

            cardBuff[nCardIndex - 1].addBuff(nBuffId);
        }

        public void delBuff(int nCardIndex, int nBuffId)
        {
            if (nCardIndex <= 0 || nCardIndex > cardBuff.Count)
            {
                return;
            }

            cardBuff[nCardIndex - 1].delBuff(nBuffId);
        }

        public int getBuffIndex(int nCardIndex, int nBuffId)
        {
            if (nCardIndex <= 0 || nCardIndex > cardBuff.Count)
            {
                return -1;
            }

            // Position of the first matching id in the card's list, or -1 if the id is absent or
            // the index is out of range.
            return cardBuff[nCardIndex - 1].getBuffIndex(nBuffId);
        }

        public int getBuffIconIndex(int nCardIndex, int nBuffId)
        {
            // This is an index in the icon-filtered list, which can differ from getBuffIndex. For
            // buffs [5, 7, 9] where 7 has no icon, buff 9 is at 1 here but at 2 in getBuffIndex.
            List<int> buffList = getBuffIconList(nCardIndex);
            return buffList.IndexOf(nBuffId);
        }

        public List<int> getBuffList(int nCardIndex)
        {
            if (nCardIndex <= 0 || nCardIndex > cardBuff.Count)
            {
                // A fresh empty list for a bad index, so callers can iterate without a null check.
                return new List<int>();
            }

            // This is the queue's own list, so changes a caller makes to it change the card's
            // buffs.
            return cardBuff[nCardIndex - 1].getBuffList();
        }

        public List<int> getBuffIconList(int nCardIndex)
        {
            List<int> buffList = getBuffList(nCardIndex);
            List<int> buffIconList = new List<int>();
            foreach (int buffId in buffList)
            {
                // Ids with no definition or an empty icon name are left out; the order and
                // duplicates of the rest are kept.
                BuffEffectInfo buffEffectInfo = GetBuffEffectInfo(buffId);
                if (buffEffectInfo == null)
                {
                    continue;
                }

                if (buffEffectInfo.sIcon.Length == 0)
                {
                    continue;
                }

                buffIconList.Add(buffId);
            }

            return buffIconList;
        }

        public BuffEffectInfo GetBuffEffectInfo(int nBuffId)
        {
            if (mHtblSkillBuff.Contains(nBuffId))
            {
                BuffEffectInfo mBuffEffectInfo = mHtblSkillBuff[nBuffId] as BuffEffectInfo;
                return mBuffEffectInfo;
            }
            return null;
        }

        public string GetBuffIcon(int nBuffId)
        {
            BuffEffectInfo mBuffEffectInfo = GetBuffEffectInfo(nBuffId);
            if (mBuffEffectInfo == null)
            {
                return string.Empty;
            }

            // For an icon named abc this gives image/BUFF/abc; an unknown id gives an empty
            // string.
            return sBuffPath + mBuffEffectInfo.sIcon;
        }

        public void LoadBuffEffect(string strFileName)
        {
            // Loaded from Resources by path; if no TextAsset is found there, reading rs.text
            // throws.
            TextAsset rs = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external resources referenced by the
            // document.
            doc.XmlResolver = null;
            doc.Load(new StringReader(rs.text));
            XmlNode root = doc.DocumentElement;

            // Each child of the root element is one buff, and each of its children is a field
            // matched by element name.
            XmlNode node = root.FirstChild;
            while (node != null)
            {
                XmlNode v = node.FirstChild;
                BuffEffectInfo mBuffEffectInfo = new BuffEffectInfo();
                while (v != null)
                {
                    // Element names are case-sensitive, and unknown names are skipped; a field
                    // that is absent keeps its default. Numeric text that Convert cannot parse
                    // throws and stops the load.
                    switch (v.Name)
                    {
                        case "id":
                            mBuffEffectInfo.id = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "name":
                            mBuffEffectInfo.sName = System.Convert.ToString(v.InnerText);
                            break;
                        case "icon":
                            mBuffEffectInfo.sIcon = System.Convert.ToString(v.InnerText);
                            break;
                        case "isContinue":
                            // Any nonzero value sets this flag, while addTFdel and the shake flags
                            // need exactly 1.
                            mBuffEffectInfo.isContinue = System.Convert.ToInt32(v.InnerText) == 0 ? false : true;
                            break;
                        case "TrigerSkillPos":
                            mBuffEffectInfo.triggerSkillPos = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "effectType":
                            mBuffEffectInfo.effectType = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "triggerPos":
                            mBuffEffectInfo.triggerPos = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "updatePos":
                            mBuffEffectInfo.updatePos = System.Convert.ToInt32(v.InnerText);
                            break;
                        //Add
                        case "addEffect":
                            mBuffEffectInfo.sAddEffect = System.Convert.ToString(v.InnerText);
                            break;
                        case "addTime":
                            mBuffEffectInfo.fAddTime = System.Convert.ToSingle(v.InnerText);
                            break;
                        case "addWaitTime":
                            mBuffEffectInfo.fAddWaitTime = System.Convert.ToSingle(v.InnerText);
                            break;
                        case "addTFdel":
                            mBuffEffectInfo.addTFdel = (System.Convert.ToInt32(v.InnerText) == 1);
                            break;
                        case "addWord":
                            mBuffEffectInfo.nAddWord = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "AddSkillID":
                            mBuffEffectInfo.nAddSkillId = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "AddShake":
                            mBuffEffectInfo.bAddShake = (System.Convert.ToInt32(v.InnerText) == 1);
                            break;

                        //Update
                        case "updateEffect":
                            mBuffEffectInfo.sUpdateEffect = System.Convert.ToString(v.InnerText);
                            break;
                        case "updateTime":
                            mBuffEffectInfo.fUpdateTime = System.Convert.ToSingle(v.InnerText);
                            break;
                        case "updateWaitTime":
                            mBuffEffectInfo.fUpdateWaitTime = System.Convert.ToSingle(v.InnerText);
                            break;
                        case "updateWord":
                            mBuffEffectInfo.nUpdateWord = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "UpDateSkillID":
                            mBuffEffectInfo.nUpdateSkillId = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "UpdateShake":
                            mBuffEffectInfo.bUpdateShake = (System.Convert.ToInt32(v.InnerText) == 1);
                            break;
                        //Del
                        case "delEffect":
                            mBuffEffectInfo.sDelEffect = System.Convert.ToString(v.InnerText);
                            break;
                        case "delTime":
                            mBuffEffectInfo.fDelTime = System.Convert.ToSingle(v.InnerText);
                            break;
                        case "delWaitTime":
                            mBuffEffectInfo.fDelWaitTime = System.Convert.ToSingle(v.InnerText);
                            break;
                        case "delWord":
                            mBuffEffectInfo.nDelWord = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "DelSkillID":
                            mBuffEffectInfo.nDelSkillId = System.Convert.ToInt32(v.InnerText);
                            break;
                        case "DelShake":
                            mBuffEffectInfo.bDelShake = (System.Convert.ToInt32(v.InnerText) == 1);
                            break;
                        case "Type1":
                            mBuffEffectInfo.Type = System.Convert.ToString(v.InnerText);
                            break;

                    }
                    v = v.NextSibling;
                }



                // For duplicate ids the first entry read is kept; a buff without an id element is
                // stored under 0.
                if (!mHtblSkillBuff.Contains(mBuffEffectInfo.id))
                {
                    mHtblSkillBuff.Add(mBuffEffectInfo.id, mBuffEffectInfo);
                }

                node = node.NextSibling;


            }
        }


    }
}
