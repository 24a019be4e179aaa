/*
 * Runs the paged mail window with system and friend tabs. Its rows come from a pool of
 * ITEMCOUNT_PERPAGE prefab instances built in LoadResource, and Awake and OnEnable wait, retrying
 * every WAIT_TIME, until the pool is full. Page changes, tab clicks and opening the window all go
 * through MailManager.RequestMailList. Drawing happens when MailManager raises Evn_MailList into
 * ShowMailList, or Evn_RefMailPage into RefCurPage. Detail-panel buttons open, claim or reply to
 * mail through MailManager, whose RefSeachMail raises Evn_MailList again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using SanGuo.Common;


public class UIMail : UIPopupBase
{
    private List<GameObject> itemObjs = new List<GameObject>();
    /// <summary>
    /// Refers to one of MailManager's lists rather than a copy, so it sees later changes the
    /// manager makes.
    /// </summary>
    private List<MailInfo> currentMailInfoAll =new List<MailInfo>();

    public Transform gridTrans;
    public GameObject panelLookObj;
    public GameObject panelObjReply;
    public GameObject btnReply;
    public GameObject btnSysOK;
    public GameObject btnSend;
    public GameObject btnGoRank;
    public GameObject btnSeeFight;

    public UIDraggablePanel dragPanel;

    public GameObject btnFriend;
    public GameObject btnSystem;
    GameObject systemPanel;
    GameObject friendPanel;
    GameObject systemNumber;
    GameObject friendNumber;

    public UILabel labSend;
    public UILabel pageText;
    public UILabel mailText;

    /// <summary>
    /// Tab last shown, 0 for system or 1 for friend. It is used to request further pages and to
    /// decide how the detail panel opens.
    /// </summary>
    public byte byMailType =0;

    /// <summary>
    /// Direction of the drag that led to the pending page change; it is consumed once in
    /// WaitForResetPosition.
    /// </summary>
    UIDraggablePanel.DragonMode currentDragMode = UIDraggablePanel.DragonMode.None;
    MailInfo currentMailInfo = new MailInfo();

    public GameObject m_GObjPrompt;

    /// <summary>
    /// True once LoadResource has created a full page of row objects.
    /// </summary>
    bool IsReady
    {
        get
        {
            return this.itemObjs.Count == GameCommonData.ITEMCOUNT_PERPAGE;
        }
    }

    public override void LoadResource()
    {
        InstantiateList(ref itemObjs, gridTrans, "NewUIPrefab/奖励条", GameCommonData.ITEMCOUNT_PERPAGE, 0);
    }

    void Awake()
    {
        StartCoroutine(WaitForAwake());
    }

    /// <summary>
    /// Subscribes to the manager's static events and wires the buttons only when the pool is ready;
    /// otherwise it waits and calls Awake again, which starts a new coroutine. OnDestroy removes
    /// the subscriptions, which would otherwise keep calling this instance.
    /// </summary>
    IEnumerator WaitForAwake()
    {
        if (this.IsReady)
        {
            MailManager.Evn_MailList += ShowMailList;
            MailManager.Evn_RefMailPage += RefCurPage;

            UIEventListener.Get(btnFriend).onClick = FriendMail;
            UIEventListener.Get(btnSystem).onClick = SystemMail;
            UIEventListener.Get(btnReply).onClick = Reply;
            UIEventListener.Get(btnSysOK).onClick = SysOK;
            UIEventListener.Get(btnSend).onClick = SendToFriend;
            UIEventListener.Get(btnGoRank).onClick = GotoRank;
            UIEventListener.Get(btnSeeFight).onClick = SeeFight;

            systemPanel = btnSystem.transform.FindChild("go").gameObject;
            friendPanel = btnFriend.transform.FindChild("go").gameObject;
            systemNumber = systemPanel.transform.FindChild("Tips").gameObject;
            friendNumber = friendPanel.transform.FindChild("Tips").gameObject;

            dragPanel.onDragFinished = OnDragFinished;
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            Awake();
        }
    }

    void OnDestroy()
    {
        MailManager.Evn_MailList -= ShowMailList;
        MailManager.Evn_RefMailPage -= RefCurPage;
    }

    void OnEnable()
    {
        StartCoroutine(WaitForEnable());
    }

    /// <summary>
    /// Each time the window is shown, it asks for system page 1; that page comes from the cache if
    /// it was fetched before.
    /// </summary>
    IEnumerator WaitForEnable()
    {
        if (this.IsReady)
        {
            MailManager.GetInstance().RequestMailList(0, 1);
        }
        else
        {
            yield return new WaitForSeconds(GameCommonData.WAIT_TIME);
            OnEnable();
        }
    }

    void OnDragFinished(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        currentDragMode = dragonMode;
        MailManager.GetInstance().RequestMailList(byMailType, page);   
    }
  
    /// <summary>
    /// Ignored while the window is inactive. The count sets the paging total and CheckIsMax clamps
    /// the page. Each row slot below GetRangeCount for that page gets the mail at the page's start
    /// index plus the slot, and the remaining slots are hidden. The list must hold mails up to the
    /// highest index reached.
    /// </summary>
    public void ShowMailList(byte type, int page, int count)
    {
        if (!this.gameObject.activeSelf)
            return;

        if (type == 0)
            currentMailInfoAll = MailManager.GetInstance().mailsListSystem;
        else if (type == 1)
            currentMailInfoAll = MailManager.GetInstance().mailsListFriend;

        byMailType = type;

        dragPanel.TotalItem = count;
        dragPanel.mDragLeftOrRightIsPage = true;
        page = dragPanel.CheckIsMax(page);
        dragPanel.CurrentPage = page;

        SetMailContent();

        for (int i = 0; i < dragPanel.ItemPerPage; ++i)
        {
            if (i < dragPanel.GetRangeCount(page))
            {
                int coocecadeIndex = dragPanel.GetStartIndex(dragPanel.CurrentPage) + i;
                itemObjs[i].GetComponent<UIItemInfo>().InitContent(currentMailInfoAll[coocecadeIndex]);
                itemObjs[i].SetActive(true);
            }
            else
            {
                itemObjs[i].SetActive(false);
            }
        }

        if (type == 0)
        {
            UIHelper.ShowPanel(btnFriend, false, friendPanel);
            UIHelper.ShowPanel(btnSystem, true, systemPanel);
        }
        else if (type == 1)
        {
            UIHelper.ShowPanel(btnFriend, true, friendPanel);
            UIHelper.ShowPanel(btnSystem, false, systemPanel);
        }

        ShowMailCount();
        StartCoroutine(WaitForResetPosition());
    }

    /// <summary>
    /// Unread badges use GetNoReadCount per type and are hidden when it is zero or less.
    /// </summary>
    void ShowMailCount()
    {
        if (MailManager.GetInstance().GetNoReadCount(0) > 0)
        {
            systemNumber.GetComponent<UILabel>().text = MailManager.GetInstance().GetNoReadCount(0).ToString();
            systemPanel.SetActive(true);
        }
        else
        {
            systemPanel.SetActive(false);
        }

        if (MailManager.GetInstance().GetNoReadCount(1) > 0)
        {
            friendNumber.GetComponent<UILabel>().text = MailManager.GetInstance().GetNoReadCount(1).ToString();
            friendPanel.SetActive(true);
        }
        else
        {
            friendPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Waits until the end of the frame so the newly shown rows are in place before the panel and
    /// grid are repositioned. It then plays the return move for the drag direction: a left drag
    /// calls RightBack and a right drag calls LeftBack.
    /// </summary>
    IEnumerator WaitForResetPosition()
    {
        yield return new WaitForEndOfFrame();

        dragPanel.ResetPosition();
        gridTrans.GetComponent<UIGrid>().Reposition();

        if (currentDragMode == UIDraggablePanel.DragonMode.Left)
            dragPanel.RightBack();
        else if (currentDragMode == UIDraggablePanel.DragonMode.Right)
            dragPanel.LeftBack();

        currentDragMode = UIDraggablePanel.DragonMode.None;
    }

    /// <summary>
    /// Shows the current and total pages, the total mail count, and the empty prompt when there are
    /// no mails, then logs the cached page numbers for both types.
    /// </summary>
    void SetMailContent()
    {
        pageText.text = dragPanel.CurrentPage + "/" + dragPanel.TotalPage;
        mailText.text = dragPanel.TotalItem.ToString();

        CommonToolScript.SetGameObjectActive(m_GObjPrompt, (dragPanel.TotalItem == 0));

        string s = string.Empty;
        foreach (var num in MailManager.GetInstance().localPagesSystem)
        {
            s += "," + num;
        }
        UIDebug.Log("系统邮件缓存->个数=" + MailManager.GetInstance().mailsListSystem.Count + "，页码=" + s, UIDebugLogType.Debug);
        s = string.Empty;
        foreach (var num in MailManager.GetInstance().localPagesFriend)
        {
            s += "," + num;
        }
        UIDebug.Log("好友邮件缓存->个数=" + MailManager.GetInstance().mailsListFriend.Count + "，页码=" + s, UIDebugLogType.Debug); 
    }

    /// <summary>
    /// Hides the detail panel and redraws the same page with the current total.
    /// </summary>
    void RefCurPage()
    {
        panelLookObj.SetActive(false);
        ShowMailList(byMailType, dragPanel.CurrentPage, dragPanel.TotalItem);  
    }

    void Reply(GameObject obj)
    {
        panelLookObj.SetActive(false);
        panelObjReply.SetActive(true);
    }

    void FriendMail(GameObject obj)
    {
        MailManager.GetInstance().RequestMailList(1, 1);
    }

    void SystemMail(GameObject obj)
    {
        MailManager.GetInstance().RequestMailList(0, 1);
    }

    /// <summary>
    /// Shows the detail panel, passing true for friend mail, and offers the OK button only when the
    /// attachment string is not empty. The open request is made every time; MailManager sends
    /// nothing for mail already opened.
    /// </summary>
    public void ShowPanel(MailInfo info)
    {
        currentMailInfo = info;

        btnSysOK.SetActive(currentMailInfo.SAttment != string.Empty);

        if (byMailType == 0)
        {
            panelLookObj.SetActive(true);
            panelLookObj.GetComponent<UITipPanel>().Show(currentMailInfo, false);
        }
        else if (byMailType == 1)
        {
            panelLookObj.SetActive(true);
            panelLookObj.GetComponent<UITipPanel>().Show(currentMailInfo, true);
        }

        //请求打开已读
        MailManager.GetInstance().OpenMail(currentMailInfo.SId, byMailType);
    }

    void SysOK(GameObject obj)
    {
        MailManager.GetInstance().OperationMail(currentMailInfo.SId);
        panelLookObj.SetActive(false);
    }
    void GotoRank(GameObject obj)
    {
        CharacterManager.GetInst().RequestRankList();
    }
    /// <summary>
    /// Takes the id of the first reward parsed from the mail's attachment and sends it in a
    /// LadderRequest as operation 198. The attachment must parse to at least one reward.
    /// </summary>
    void SeeFight(GameObject obj)
    {
        List<DialogAwardInfo> list = UIHelper.GetRewardInfo(currentMailInfo.SAttment,currentMailInfo.CardWeiyiID);
        Dictionary<byte, object> dic = new Dictionary<byte, object>();
        CardGame.Enums.LadderRequest req = new CardGame.Enums.LadderRequest(SanGuoLogin.UserName, 0, (byte)7, 0, 0, list[0].mID,string.Empty, SanGuoLogin.SSECRET_KEY);
        req.ToDictionary(ref dic);
        bool bSuc =SanGuoClient.GetActiveInst().Request(198,dic, true, 0, false, false);
    }

    /// <summary>
    /// Replies to the mail's sender id, then clears the text and closes both panels without waiting
    /// for an answer.
    /// </summary>
    void SendToFriend(GameObject obj)
    {
        //请求回复
        MailManager.GetInstance().ReplyFriend(labSend.text, currentMailInfo.NFromId);
        labSend.text = string.Empty;
        panelObjReply.SetActive(false);
        panelLookObj.SetActive(false);
    }
}
