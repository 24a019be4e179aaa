/*
 * Manages revive data and requests: loads revive stage costs from an XML text asset into a table
 * keyed by stage, sends hero-revive requests to the server, and broadcasts a UI event when a
 * revive succeeds. The single shared instance comes from GetInst. LoadRelive must run before
 * getReliveInfo can find any stage.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml;
using CardGame.Enums;
using SanGuo.Common;

public class ReliveManager
{
    public delegate void Delegate_ReliveResultSuc(NewCardInstanceInfo cardInfo);

    private SanGuoPeer SGPeer;
    private SanGuo.Common.VariableNameManager mVarNameMgr;

    //key Stage value ReliveInfo
    private System.Collections.Hashtable mHtblRelive = new System.Collections.Hashtable();

    private ReliveManager()
    {
        mVarNameMgr = VariableNameManager.GetInst();
    }

    private static ReliveManager instance = new ReliveManager();

    public static ReliveManager GetInst()
    {
        return instance;
    }

    public void SetPeer(SanGuoPeer peer)
    {
        SGPeer = peer;
    }

    public void ReliveCardSuc(long cardId, long slider)
    {
        // Forwards the card ID and slider value to every listener of UIMsg_ReliveSuc through the
        // shared message center.
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_ReliveSuc, new MsgEventParam(cardId, slider));
    }

    public void reqHeroRelive(NewCardInstanceInfo cardInfo, List<long> list)
    {
        // The request carries the card's rid, the caller's list of longs and the login secret key.
        // ToDictionary then fills the parameter dictionary from it.
        HeroCardReliveRequestInfo info = new HeroCardReliveRequestInfo(cardInfo.rid, list, SanGuoLogin.SSECRET_KEY);
        Dictionary<byte, object> para = new Dictionary<byte, object>();
        info.ToDictionary(ref para);
        // Set after ToDictionary, so this role name replaces any RoleName value the request info
        // may have written.
        para[(byte)SanGuo.Common.ParameterCode.RoleName] = SanGuoLogin.UserName;
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.HeroCardRelive, para, true, 0, false, true);
    }

    /// <summary>
    /// Returns null when the stage has no entry.
    /// </summary>
    public ReliveInfo getReliveInfo(int nId)
    {
        if (mHtblRelive.ContainsKey(nId) == false)
        {
            return null;
        }

        return mHtblRelive[nId] as ReliveInfo;
    }

    /// <summary>
    /// Each child of the root element becomes one ReliveInfo, filled from child elements matched by
    /// name. Unknown names are ignored, and non-numeric text throws FormatException from
    /// Convert.ToInt32.
    /// </summary>
    public void LoadRelive(string strFileName)
    {
        TextAsset text = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new System.IO.StringReader(text.text));
        XmlNode rootNode = xmlDoc.DocumentElement;
        XmlNode node = rootNode.FirstChild;

        while (node != null)
        {
            XmlNode childNode = node.FirstChild;
            ReliveInfo _info = new ReliveInfo();

            while (childNode != null)
            {
                switch (childNode.Name)
                        {
                            case "Stage":
                                _info.Id = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "NeedID1":
                                _info.ItemId = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "NeedNum1":
                                _info.ItemCount = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "NeedID2":
                                _info.ItemId2 = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "NeedNum2":
                                _info.ItemCount2 = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "NeedCardStage":
                                _info.CardStage = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "NeedCardNum":
                                _info.CardCount = System.Convert.ToInt32(childNode.InnerText);
                                break;
                            case "NeedGold":
                                _info.Cost = System.Convert.ToInt32(childNode.InnerText);
                                break;
                        }

                childNode = childNode.NextSibling;
            }

            // A record without a Stage element is keyed 0. On a duplicate stage, the first record
            // is kept.
            if (mHtblRelive.Contains(_info.Id) == false)
            {
                mHtblRelive.Add(_info.Id, _info);
            }
            node = node.NextSibling;
        }
    }
}
