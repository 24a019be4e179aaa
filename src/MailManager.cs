/*
 * Caches the player's system and friend mail on the client and keeps it in step with the server.
 * Pages are asked for through RequestMailList. A page already recorded in localPagesSystem or
 * localPagesFriend is served from the cache by raising Evn_MailList. Otherwise a GetMailList
 * request goes out, and RefSeachMailList later stores the returned mails, records the page and
 * raises the same event. RefSeachMail applies single-mail adds, updates and deletes; a delete is
 * resolved through the id and type saved by the last DeleteMail call. Both lists are kept newest
 * first, and system and friend mail are told apart by type 0 and 1, or by a sender id of zero
 * versus above zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CardGame.Enums; 

/// <summary>
/// One mail as held on the client, where every property is a plain get/set pair with no checks.
/// Mails built from a list reply never get CardWeiyiID filled in; only mails pushed through
/// RefSeachMail carry it.
/// </summary>
public class MailInfo
{
    /// <summary>
    /// string,邮件标识
    /// </summary>
    private string sId;
    /// <summary>
    /// string,邮件名称
    /// </summary>
    private string sName;
    /// <summary>
    /// string,邮件内容
    /// </summary>
    private string sContent;
    /// <summary>
    /// byte,邮件是否打开（0未打开1已打开)
    /// </summary>
    private byte byIsOpen;
    /// <summary>
    /// string,为空为没有字符串,内容是奖励列表如"[1|11|3]"  物品格式是物品类型|物品唯一id|数量  类型1是英雄2是装备3是卡牌4是金钱
    /// </summary>
    private string sAttment;
    /// <summary>
    /// int,邮件图片
    /// </summary>
    private int nImage;
    /// <summary>
    /// long,如果是系统邮件此项为0
    /// </summary>
    private long nFromId;
    /// <summary>
    /// int, 等级
    /// </summary>
    private int nLevel;
    /// <summary>
    /// long, 邮件创建时间
    /// </summary>
    private long mCreateTime;
    /// <summary>
    /// 卡包Id
    /// </summary>
    private byte cardWeiyiID;

    public byte CardWeiyiID
    {
        get { return cardWeiyiID; }
        set { cardWeiyiID = value; }
    }

    public string SId
    {
        get { return sId; }
        set { sId = value; }
    }
    public string SName
    {
        get { return sName; }
        set { sName = value; }
    }
    public string SContent
    {
        get { return sContent; }
        set { sContent = value; }
    }
    public byte ByIsOpen
    {
        get { return byIsOpen; }
        set { byIsOpen = value; }
    }
    public string SAttment
    {
        get { return sAttment; }
        set { sAttment = value; }
    }
    public int NImage
    {
        get { return nImage; }
        set { nImage = value; }
    }
    public long NFromId
    {
        get { return nFromId; }
        set { nFromId = value; }
    }
    public int NLevel
    {
        get { return nLevel; }
        set { nLevel = value; }
    }
    public long MCreateTime
    {
        get { return mCreateTime; }
        set { mCreateTime = value; }
    }
}

public class MailManager
{
    /// <summary>
    /// Single shared instance, created eagerly. LeaveGame swaps it for a fresh, empty one, so a
    /// reference taken before that call still points at the old caches.
    /// </summary>
    private static MailManager mm = new MailManager();
    public static MailManager GetInstance() { return mm; }
    /// <summary>离开游戏: the next player's mail is asked of the server, none served from here.</summary>
    public static void LeaveGame() { mm = new MailManager(); }
    private SanGuoPeer peer;
    /// <summary>
    /// Mail type of the list last served from cache or received, 0 for system or 1 for friend.
    /// RefSeachMail uses it to pick which page to redisplay.
    /// </summary>
    public byte byMailType;

    /// <summary>
    /// Current page per type. It is updated on cache hits and on list replies, never by
    /// RequestServer itself.
    /// </summary>
    public int nPageSystem;
    public int nPageFriend;

    /// <summary>
    /// Total mail count per type. It is set from list replies and then moved by one on each pushed
    /// add or delete. The UI uses it as the item total for paging.
    /// </summary>
    public int nCountSystem;
    public int nCountFriend; 

    public void SetPeer(SanGuoPeer peer)
    {
        this.peer = peer;
    }

    public List<MailInfo> mailsListSystem = new List<MailInfo>();
    public List<MailInfo> mailsListFriend = new List<MailInfo>();

    /// <summary>
    /// Counts opened mails among those cached for the given type; any other type value yields 0.
    /// Only mails on pages already fetched, or pushed singly, are seen.
    /// </summary>
    public int GetOpenCount(byte type)
    {
        int count = 0;
        if (type == 0)
        {
            foreach (MailInfo each in mailsListSystem)
            {
                if (each.ByIsOpen == 1)
                    count++;
            }
        }
        else if (type == 1)
        {
            foreach (MailInfo each in mailsListFriend)
            {
                if (each.ByIsOpen == 1)
                    count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Unread count is the server total minus opened cached mails. For example, nCountSystem 12
    /// with 4 opened mails cached gives 8, so mails on pages not yet fetched count as unread. A
    /// type other than 0 or 1 gives 0.
    /// </summary>
    public int GetNoReadCount(byte type)
    {
        int count = 0;
        if (type == 0)
        {
            count = nCountSystem;
        }
        else if (type == 1)
        {
            count = nCountFriend;
        }
        return count - GetOpenCount(type);
    }
    /// <summary>
    /// True while opened cached mails across both types are fewer than the combined totals. The
    /// four numbers are logged on every call.
    /// </summary>
    public bool IsHaveNotRead()
    {
        int count = GetOpenCount(0) + GetOpenCount(1);
        UIDebug.LogWarning(nCountSystem + ":::" + nCountFriend + ":::" + GetOpenCount(0) + ":::" + GetOpenCount(1));
        return count < (nCountSystem + nCountFriend);
    }

    /// <summary>
    /// 历史本地页
    /// </summary>
    public ArrayList localPagesSystem = new ArrayList();
    /// <summary>
    /// 历史本地页
    /// </summary>
    public ArrayList localPagesFriend = new ArrayList();

    #region 邮件列表更新事件
    /// <summary>
    /// Handlers receive the mail type, the page number and that type's total count.
    /// </summary>
    public delegate void Delegate_MailList(byte type, int page, int count);

    /// <summary>
    /// 邮件列表更新事件
    /// </summary>
    public static event Delegate_MailList Evn_MailList;
    #endregion

    #region 邮列表件当前页刷新事件
    public delegate void Delegate_RefMailPage();

    /// <summary>
    /// 邮件列表当前页刷新事件
    /// </summary>
    public static event Delegate_RefMailPage Evn_RefMailPage;
    #endregion

    /// <summary>
    /// 根据类型和编号获取邮件
    /// </summary>
    /// <param name="mailType"></param>
    /// <param name="mailId"></param>
    private MailInfo GetMailById(int mailType, string mailId)
    {
        // Linear search by id in the list for the type. It returns null when the id is absent or
        // the type is neither 0 nor 1, and the first match wins if an id occurs twice.
        if (mailType == 0)
        {
            foreach (MailInfo mail in mailsListSystem)
            {
                if (mail.SId == mailId)
                    return mail;
            }
        }
        else if (mailType == 1)
        {
            foreach (MailInfo mail in mailsListFriend)
            {
                if (mail.SId == mailId)
                    return mail;
            }
        }
        return null;
    }

    /// <summary>
    /// Page numbers sit boxed in the ArrayList, and Contains compares them by value, so a page
    /// counts as cached once any reply for it has arrived. On a hit, byMailType and the page field
    /// change at once; on a miss they stay as they were until the reply arrives.
    /// </summary>
    public void RequestMailList(byte type, int page)
    {
        if (type == 0)
        {
            if (localPagesSystem.Contains(page))
            {
                byMailType = type;
                nPageSystem = page;
                RequestClient(type, page, nCountSystem);
            }
            else
            {
                RequestServer(type, page); 
            }
        }
        else if (type == 1)
        { 
            if (localPagesFriend.Contains(page))
            {
                byMailType = type;
                nPageFriend = page;
                RequestClient(type, page, nCountFriend);
            }
            else
            {
                RequestServer(type, page);
            }
        }
    }
    /// <summary>
    /// Builds a MailSystemRequest from the stored user name and key, flattens it into the
    /// byte-keyed dictionary and sends it as GetMailList. Nothing local changes here.
    /// </summary>
    private void RequestServer(byte type, int page)
    {
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        MailSystemRequest para = new MailSystemRequest(SanGuoLogin.UserName, type, page, SanGuoLogin.SSECRET_KEY);
        para.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.GetMailList, dict, true);
    }
    /// <summary>
    /// Raises Evn_MailList if anyone listens; with no subscriber the call does nothing.
    /// </summary>
    private void RequestClient(byte type, int page, int count)
    {
        if (Evn_MailList != null)
            Evn_MailList(type, page, count);
    }
    /// <summary>
    /// Applies a list reply. The reply's nFriendCount becomes the total for whichever type it
    /// carries, and the page is recorded once. Each mail is then built from the parallel arrays at
    /// the same index i, so every array must be at least as long as info.sId.
    /// </summary>
    public void RefSeachMailList(MailSystemReply info)
    {
        UIDebug.LogWarning("接收邮件列表！类型=" + info.byMailType + "，页数=" + info.nPage);
        byMailType = info.byMailType;
        if (byMailType == 0)
        {
            nCountSystem = info.nFriendCount;
            nPageSystem = info.nPage;
            if (!localPagesSystem.Contains(nPageSystem))
                localPagesSystem.Add(nPageSystem);
        }
        else if (byMailType == 1)
        {
            nCountFriend = info.nFriendCount;
            nPageFriend = info.nPage;
            if (!localPagesFriend.Contains(nPageFriend))
                localPagesFriend.Add(nPageFriend);
        }
        
        // A mail already held (pushed before its page was fetched) is not added again.
        for (int i = 0; i < info.sId.Length; i++)
        {
            if (GetMailById(byMailType, info.sId[i]) != null)
                continue;
            MailInfo mail = new MailInfo();
            mail.SId = info.sId[i];
            mail.SName = info.sName[i];
            mail.ByIsOpen = info.byIsOpen[i];
            mail.MCreateTime = info.mCreateTime[i];
            mail.NFromId = info.nFromId[i];
            mail.NImage = info.nImage[i];
            mail.NLevel = info.nLevel[i];
            mail.SAttment = info.sAttment[i];
            mail.SContent = info.sContent[i];

            // A reply whose type is neither 0 nor 1 logs one error per mail and stores nothing.
            if (byMailType == 0)
            {
                mailsListSystem.Add(mail);
            }
            else if (byMailType == 1)
            {
                mailsListFriend.Add(mail);
            }
            else
            {
                UIDebug.LogError("MailManager->RefSeachMailList:服务端返回的邮件既不是系统邮件也不是好友邮件");
            }
        }
        // Both lists are sorted, not just the one that changed. List.Sort is not stable, so mails
        // with equal create times may swap places.
        mailsListSystem.Sort(SortByMailCreateTime);
        mailsListFriend.Sort(SortByMailCreateTime);
        if (byMailType == 0)
        {
            RequestClient(byMailType, nPageSystem, nCountSystem);
        }
        else if (byMailType == 1)
        {
            RequestClient(byMailType, nPageFriend, nCountFriend);
        }
    }
    /// <summary>
    /// Comparison that puts the newest first: a created at 200 and b at 100 gives -1, placing a
    /// ahead, and equal times give 0.
    /// </summary>
    private int SortByMailCreateTime(MailInfo a, MailInfo b)
    {
        if (a.MCreateTime > b.MCreateTime)
            return -1;
        else if (a.MCreateTime < b.MCreateTime)
            return 1;
        return 0;
    }
    /// <summary>
    /// Applies one pushed mail change. The new MailInfo is built first and used by the add and
    /// update branches; the delete branch ignores it.
    /// </summary>
    public void RefSeachMail(MailSystemSend info)
    {
        UIDebug.LogWarning("接收一封邮件！类型=" + info.byMailType + "，出处=" + info.nFromId);
        MailInfo mailInfo = new MailInfo();
        mailInfo.SId = info.sId;
        mailInfo.SName = info.sName;
        mailInfo.ByIsOpen = info.byIsOpen;
        mailInfo.MCreateTime = info.nCreateTime;
        mailInfo.NFromId = info.nFromId;
        mailInfo.NImage = info.nImage;
        mailInfo.NLevel = info.nLevel;
        mailInfo.SAttment = info.sAttment;
        mailInfo.SContent = info.sContent;
        mailInfo.CardWeiyiID = info.cardWeiyiID;

        // A new mail goes to the front of its list and raises that type's total by one. nFromId 0
        // means system and above 0 means friend; a value below 0 stores nothing.
        if (info.mOpType == MailSystemSend.OpType.OpType_AddNew)
        {
            if (info.nFromId == 0)
            {
                mailsListSystem.Insert(0,mailInfo);
                nCountSystem++;
            }
            else if (info.nFromId > 0)
            {
                mailsListFriend.Insert(0, mailInfo);
                nCountFriend++;
            }
        }
        else if (info.mOpType == MailSystemSend.OpType.OpType_Update)
        {
            if (info.nFromId == 0)
            {
                // An attachment of "[]" on a system update means its rewards were taken. The old
                // entry's attachment and card id must be read for the award dialog before the loop
                // below replaces that entry with the emptied one.
                if (info.sAttment == "[]")
                {
                    MailInfo oldMail = GetMailById(0, info.sId);
                    List<DialogAwardInfo> award = UIHelper.GetRewardInfo(oldMail.SAttment, oldMail.CardWeiyiID);
                    UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GetAffixSuccess), DialogType.Award, null, null, award, oldMail.CardWeiyiID);
                }
                // Every entry with the id is replaced, not only the first.
                for (int i = 0 ; i < mailsListSystem.Count ; i++)
                {
                    if (mailsListSystem[i].SId == info.sId)
                    {
                        mailsListSystem[i] = mailInfo;
                    }
                }
            }
            else if (info.nFromId > 0)
            {
                for (int i = 0; i < mailsListFriend.Count; i++)
                {
                    if (mailsListFriend[i].SId == info.sId)
                    {
                        mailsListFriend[i] = mailInfo;
                    }
                }
            }
        }
        else if (info.mOpType == MailSystemSend.OpType.OpType_Del)
        {
            // The pushed message's own id is not used here. The mail removed is the one whose id
            // and type the last DeleteMail call saved, so a delete push acts on the most recent
            // DeleteMail. The total drops and the success message shows only if that mail is still
            // cached.
            MailInfo mail = GetMailById(deleteType, deleteId);
            if (mail != null)
            {
                if (deleteType == 0)
                {
                    mailsListSystem.Remove(mail);
                    nCountSystem--;
                }
                else if (deleteType == 1)
                {
                    mailsListFriend.Remove(mail);
                    nCountFriend--;
                }
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.DeleteMailSuccess), DialogType.Error);
            }
        }
        // After any operation, both lists are re-sorted and the page stored for byMailType is
        // raised again with its total.
        mailsListSystem.Sort(SortByMailCreateTime);
        mailsListFriend.Sort(SortByMailCreateTime);
        if (byMailType == 0)
        {
            RequestClient(byMailType, nPageSystem, nCountSystem);
        }
        else if (byMailType == 1)
        {
            RequestClient(byMailType, nPageFriend, nCountFriend);
        }
    }

    /// <summary>
    /// 打开邮件（只有系统邮件才发送）
    /// </summary>
    /// <param name="mailId"></param>
    /// <param name="mailType"></param>
    public void OpenMail(string mailId, byte mailType)
    {
        UIDebug.Log("打开邮件！类型=" + mailType + "，编号=" + mailId);
        // A mail already opened sends nothing. Otherwise an Open operation goes to the server, and
        // the local ByIsOpen stays unchanged until an update push replaces the entry.
        MailInfo mailInfo = GetMailById(mailType, mailId);
        if (mailInfo.ByIsOpen == 1)
            return;
        UIDebug.Log("-------------------");
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        MailSystemOp para = new MailSystemOp(SanGuoLogin.UserName, mailType, MailSystemOp.OpType.OpType_Open, mailId, SanGuoLogin.SSECRET_KEY);
        para.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.ManipulateMail, dict, true);
    }

    /// <summary>
    /// Claims a system mail's attachment by sending an Attment operation with type 0; a mail whose
    /// attachment is "[]" sends nothing. The rewards are shown when the update push with the
    /// emptied attachment reaches RefSeachMail.
    /// </summary>
    public void OperationMail(string mailId)
    {
        UIDebug.Log("提取系统附件！编号=" + mailId);
        MailInfo mailInfo = GetMailById(0, mailId);
        if (mailInfo.SAttment == "[]")
            return;
        UIDebug.Log("-------------------");
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        MailSystemOp para = new MailSystemOp(SanGuoLogin.UserName, 0, MailSystemOp.OpType.OpType_Attment, mailId, SanGuoLogin.SSECRET_KEY);
        para.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.ManipulateMail, dict, true);
    }

    /// <summary>
    /// 回复邮件（只有好友邮件才回复）
    /// </summary>
    /// <param name="str"></param>
    /// <param name="toId"></param>
    public void ReplyFriend(string str, long toId)
    {
        UIDebug.Log("回复好友邮件！去处=" + toId);
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        // Sends the text to toId under a fixed title string; the local caches are not touched.
        MailSystemSendFriend para = new MailSystemSendFriend(SanGuoLogin.UserName, toId, str , "写死的测试标题", SanGuoLogin.SSECRET_KEY);
        para.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.MailSendFriend, dict, true);
    }

    /// <summary>
    /// Id and type of the last delete request, read back by the delete branch of RefSeachMail. A
    /// second DeleteMail before the first is answered overwrites them.
    /// </summary>
    private string deleteId = string.Empty;
    private byte deleteType;
    public void DeleteMail(string mailId, byte mailType)
    {
        UIDebug.Log("删除邮件！编号=" + mailId + "，类型=" + mailType);
        deleteId = mailId;
        deleteType = mailType;
        Dictionary<byte, object> dict = new Dictionary<byte, object>();
        MailSystemOp para = new MailSystemOp(SanGuoLogin.UserName, mailType, MailSystemOp.OpType.OpType_Del, mailId, SanGuoLogin.SSECRET_KEY);
        para.ToDictionary(ref dict);
        SanGuoClient.GetActiveInst().Request((byte)OperationCode.ManipulateMail, dict, true);
    }
}
