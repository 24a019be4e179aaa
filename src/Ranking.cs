/*
 * Drives the ranking popup, which lists ladder players and a points shop in two panels that
 * buttons swap between. SetParam passes a server ladder list to UpdateRobotList, which unpacks
 * parallel arrays into RankRoleInfo rows and puts them in rank order. refushItemValue then shows
 * those rows in a fixed pool of row objects and scrolls to the local player. OnEnable registers
 * two message handlers that OnDisable removes, and it starts a countdown to the next day that
 * re-arms itself. The shop panel pages through RankShopManager entries with drag callbacks, and a
 * clicked entry opens the buy dialog with a four-int array. RankingNum turns a number string into
 * digit sprites.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SanGuo.Common;
using CardGame.Enums;
using Assets.Script.Item;
using Assets.Script.Item.Model;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.CombatSystem;
/// <summary>
/// One ladder entry, built from a single index of the server's parallel arrays in UpdateRobotList.
/// </summary>
public class RankRoleInfo
{
    public long nRoleId;
    public string sName;
    public int nLevel;
    public int nLeadCard;
    public int nFightPower;
    public int nSlotType;
    public int nIdx;
    /// <summary>
    /// bFightable and isCR are true only when the server's byte mark equals 1.
    /// </summary>
    public bool bFightable;
    public int rankNum;
    public int rankpoint;
    public int winPoint;
    public bool isCR = false;
    /// <summary>
    /// Six troop slots per role, filled from the flat nTroop array at offset i * 6.
    /// </summary>
    public int[] m_iArrayTroop = new int[6];
}

public class EnemyRoleInfo
{
    public int nRoleImageID;            // ImageID 图片id
    public int nRoleTroopHeadID;          // TroopHeadID头像id
    public int nLevel;                    //等级
    public int nHp;                      //生命值
    public int nSp;                      //体力值
    public string nName;                //名称
    public int nStar;                    //星级 范围 0 ~ 5 
    public int nVocation;              //职业
    public int nCountryCode;            //国籍
    public int nCardFightPower;        //武将卡战斗力信息
    public int nChiefSkill;           //主公技的ID
    public int nPartner;            //助战武将的ID
    public int cardPz;      //武将卡的品阶
}

public class Ranking : UIPopupBase
{
    public GameObject tobar;
    public UILabel m_LbName;
    public UILabel m_LbFight;//战斗力
    public UILabel m_LbFight2;//战斗力
    public GameObject m_btnBack;
    public GameObject m_btnRanking;
    public UILabel m_time;
    public GameObject m_btnLuckRank;
    public UILabel m_fightTimes;
    public UILabel m_SWPoint;
    public UILabel m_SWPoint2;
    public GameObject m_btnShop;
    public GameObject m_ranking;//排名面板
    public GameObject m_shop;//商店面板
    public UIDraggablePanel RscrDrag;
    public UIGrid rankGrid;
    public UIDraggablePanel SscrDrag;
    public UIGrid shopGrid;
    public UILabel pageLb;
    /// <summary>
    /// True while the shop panel is shown; OnclickBack reads it to choose between returning to the
    /// ranking panel and leaving to the home page.
    /// </summary>
    public bool isTrue = false;

    public delegate void Deleg_ShowPage(int page);                //定义委托  “页面变化”
    /// <summary>
    /// Assigned RefreshShop when the shop opens; DragFinish invokes it with the page reached.
    /// </summary>
    protected event Deleg_ShowPage Event_ShowPage;                //定义事件

    public UIDraggablePanel shopDragPanel;
    private List<RankRoleInfo> rankValueList = new List<RankRoleInfo>();
    /// <summary>
    /// Pool of ranking rows created in Awake and reused for every refresh.
    /// </summary>
    private List<GameObject> rankItems = new List<GameObject>();
    private List<GameObject> shopItems = new List<GameObject>();
    /// <summary>
    /// Rows per shop page and also the size of the shop row pool, so a page shows at most 8
    /// entries.
    /// </summary>
    private int nPerPageCount = 8;

    public override void SetParam(object param)
    {
        // The parameter must be a MsgEventParam whose objParam is a LadderListRequest, because
        // UpdateRobotList casts it that way.
        UpdateRobotList((MsgEventParam)param);
    }

    public void RequestRefreshPVPList()
    {
        // InitTime must run first so that RefreshTime finds a timer entry to attach its callbacks
        // to.
        InitTime();
        RefreshTime(null);
    }

    private void InitTime()
    {
        DateTime curTime = CTimeManage.GetInstance().GetCurrentTime();
        CTimeManage.CTimeBaseInfo timeInfo = new CTimeManage.CTimeBaseInfo();
        timeInfo.m_iShowTimeNum = 1;
        // The deadline is the midnight that starts the next day by CTimeManage's clock; for
        // example, a current time of 15:30 gives 00:00 on the following date.
        timeInfo.m_DateOverTime = new DateTime(curTime.Year, curTime.Month, curTime.Day).AddDays(1);
        CTimeManage.GetInstance().AddTimeType(CTimeManage.ETimeType.TypeRand, timeInfo);
    }

    private void RefreshTime(MsgEventParam param)
    {
        // Hooks the label-update and finish callbacks onto the existing timer; with no timer entry
        // it goes straight to TimeFinish, which creates one.
        CTimeManage.CTimeBaseInfo info = CTimeManage.GetInstance().GetTimeInfo(CTimeManage.ETimeType.TypeRand);
        if (info != null)
        {
            info.TimeFinish = TimeFinish;
            info.TimeUpdate = TimeUpdate;
        }
        else
        {
            TimeFinish();
        }
    }

    private void TimeUpdate(string strInfo)
    {
        m_time.text = strInfo;
    }

    private void TimeFinish()
    {
        // Re-arms the countdown for the next day when the current one ends, so the label keeps
        // cycling daily.
        InitTime();
        RefreshTime(null);
    }

    /// <summary>
    /// With a null param it skips parsing and only re-renders the current rankValueList.
    /// </summary>
    private void UpdateRobotList(MsgEventParam param)
    {
        if (param != null)
        {
            rankValueList.Clear();
            List<RankRoleInfo> newData = new List<RankRoleInfo>();
            var rev = (LadderListRequest)param.objParam;
            List<int> listNum = new List<int>();
            // rev.nLeader sets the row count, so every other non-null array must hold at least
            // that many entries.
            for (int i = 0; i < rev.nLeader.Length; i++)
            {
                RankRoleInfo rank = new RankRoleInfo();
                if (rev.nLeader != null)
                {
                    rank.nLeadCard = rev.nLeader[i];
                }
                if (rev.nRoleid != null)
                {
                    rank.nRoleId = rev.nRoleid[i];
                }
                if (rev.nFightPower != null)
                {
                    rank.nFightPower = rev.nFightPower[i];
                }
                if (rev.nLevel != null)
                {
                    rank.nLevel = rev.nLevel[i];
                }
                if (rev.nSlotType != null)
                {
                    rank.nSlotType = rev.nSlotType[i];
                }
                if (rev.sUsername != null)
                {
                    rank.sName = rev.sUsername[i];
                }
                if (rev.bFightMark != null)
                {
                    rank.bFightable = rev.bFightMark[i] == 1 ? true : false;
                }
                if (rev.nRank != null)
                {
                    rank.rankNum = rev.nRank[i];
                }
                if (rev.nRankPoint != null)
                {
                    rank.rankpoint = rev.nRankPoint[i];
                }
                if (rev.nWinPoint != null)
                {
                    rank.winPoint = rev.nWinPoint[i];
                }
                if (rev.bEnemyMark != null)
                {
                    rank.isCR = rev.bEnemyMark[i] == 1 ? true : false;
                }
                for(int index = 0; index < rank.m_iArrayTroop.Length; index++)
                {
                    // nTroop is flat, with six values per role: role 2 reads indices 12 to 17.
                    rank.m_iArrayTroop[index] = rev.nTroop[index + i * rank.m_iArrayTroop.Length];
                }
               
                newData.Add(rank);
                listNum.Add(rank.rankNum);
            }
            // Ranks are sorted ascending, and each rank then pulls its matching rows from newData,
            // so rankValueList ends up in rank order.
            listNum.Sort();

            for (int i = 0; i < listNum.Count; i++)
            {
                for (int j = 0; j < newData.Count; j++)
                {
                    if (newData[j].rankNum == listNum[i])
                    {
                        rankValueList.Add(newData[j]);
                        // Removing a matched row stops a later equal rank from adding the same row
                        // again.
                        newData.RemoveAt(j);
                    }
                }
               
            }
        }
        // refushItemValue runs both for fresh data and for the null re-render path.
        refushItemValue();
    }

    void Awake()
    {
        shopItems = new List<GameObject>();
        rankItems = new List<GameObject>();
        isTrue = false;
        // The prefabs loaded from Resources are cloned into the grids once; these pools are reused
        // instead of creating a row per entry.
        UnityEngine.Object Bar = Resources.Load("NewUIPrefab/Ranking/Ranking_Player");
        UnityEngine.Object ShopBar = Resources.Load("NewUIPrefab/Ranking/Shop_Rank");
        GameObject go = null;
        GameObject go1 = null;
        // 23 ranking rows are created; refushItemValue hides the rows beyond the list length, and
        // entries past the 23rd are not shown.
        for (int i = 0; i < 23; i++)//居然是23个？？？
        {
            go = (GameObject)Instantiate(Bar);
            go.transform.parent = rankGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            rankItems.Add(go);
        }
        for (int i = 0; i < nPerPageCount; i++)
        {
            go1 = (GameObject)Instantiate(ShopBar);
            go1.transform.parent = shopGrid.transform;
            go1.transform.localScale = Vector3.one;
            go1.transform.localPosition = Vector3.zero;
            shopItems.Add(go1);
        }
        // The back, shop, ranking and lucky-rank buttons are wired once here for the popup's
        // lifetime.
        UIEventListener.Get(m_btnBack).onClick = OnclickBack;
        UIEventListener.Get(m_btnShop).onClick = OnClickShop;
        UIEventListener.Get(m_btnRanking).onClick = OnClickRank;
        UIEventListener.Get(m_btnLuckRank).onClick = OnclickLuckRank;
    }
    private void OnDestroy()
    {
    }

    private void refushItemValue()
    {
        // myRank is the 1-based list position of the local player's role id, or 0 when that id is
        // not in the list.
        int myRank = 0;
        for (int i = 0; i < rankValueList.Count; i++)
        {
            if (CharacterManager.GetInst().GetCharacterInfo().mId == rankValueList[i].nRoleId)
            {
                myRank = i + 1;
                break;
            }
        }

        int number = 0;
        // From position 4 onward the list is scrolled so the player sits near the top; position 6
        // gives number = 3 * 138 = 414.
        if (myRank >= 4)
        {
            number = (myRank - 3) * 138;
        }
        for (int i = 0; i < rankItems.Count; i++)
        {
            if (i < rankValueList.Count)
            {
                RankRoleInfo temp = rankValueList[i];
                rankItems[i].SetActive(true);
                rankItems[i].GetComponent<UIRankroleInfo>().setValue(temp);
            }
            else
            {
                rankItems[i].SetActive(false);
            }
        }
        // The scroll position is reset before the offset below is added, so the shift always
        // starts from the reset position.
        if (rankValueList.Count != 0)
        {
            RscrDrag.ResetPosition();
        }

        if (myRank >= 4)
        {
            // The new localPosition is offset from the current localPosition.
            RscrDrag.transform.localPosition = new Vector3(RscrDrag.transform.localPosition.x, RscrDrag.transform.localPosition.y + number, RscrDrag.transform.localPosition.z);
            // The clip rectangle's centre moves down by (myRank - 3) * 140 while the panel moves
            // up by (myRank - 3) * 138; for position 6 these are 420 and 414.
            RscrDrag.GetComponent<UIPanel>().clipRange = new Vector4(RscrDrag.GetComponent<UIPanel>().clipRange.x, RscrDrag.GetComponent<UIPanel>().clipRange.y - (myRank - 3) * 140, RscrDrag.GetComponent<UIPanel>().clipRange.z, RscrDrag.GetComponent<UIPanel>().clipRange.w);
        }
        // Asks the grid to lay out the rows again after some were shown or hidden.
        rankGrid.repositionNow = true;
    }
    void OnEnable()
    {
        // Name, fight power and points are refreshed every time the popup is shown, not only when
        // it is created.
        m_LbName.text = SanGuoNick.Nickname;
        m_LbFight.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd().ToString();
        m_LbFight2.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd().ToString();
        // These registrations are paired with the unregistrations in OnDisable, so the handlers
        // exist only while the popup is active.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RecieveRankbuyTimesCoun, ShopChange);

        tobar.SetActive(false);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshPVPPoint);
        RequestRefreshPVPList();

        m_ranking.SetActive(true);
        m_shop.SetActive(false);
        isTrue = false;
        RefreshPVPPoint(null);
        // Redisplays cached ranking data at once when a list was received earlier.
        if (rankValueList.Count != 0)
        {
            UpdateRobotList(null);
        }
    }


    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RecieveRankbuyTimesCoun, ShopChange);
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefreshPVPPoint);
    }

    private void RefreshPVPPoint(MsgEventParam param)
    {
        m_SWPoint.text = CharacterManager.GetInst().GetCharacterInfo().mCreditPoint + string.Empty;
        m_SWPoint2.text= CharacterManager.GetInst().GetCharacterInfo().mCreditPoint + string.Empty;
        // Remaining fights are 10 minus mRankCount; for example, 3 used gives 7.
        m_fightTimes.text = (10 - CharacterManager.GetInst().GetCharacterInfo().mRankCount).ToString();
    }

    private void ShopChange(MsgEventParam param)
    {
        // Redraws the page currently showing in the shop drag panel, so the buy counts update
        // after a purchase message.
        RefreshShop(shopDragPanel.CurrentPage);
    }

    private void OnclickBack(GameObject go)
    {
        tobar.SetActive(false);
        // When isTrue is set the shop is showing, so back returns to the ranking panel instead of
        // leaving to the home page.
        if (isTrue)
        {
            m_ranking.SetActive(true);
            m_shop.SetActive(false);
            isTrue = false;
        }
        else
        {
            UIManager.GetIns().ShowUI(GameUIType.HomePage, null);
        }
    }

    private void OnClickShop(GameObject go)
    {
        tobar.SetActive(true);
        // The drag callback and the page event are assigned, not added, so opening the shop again
        // does not stack handlers.
        shopDragPanel.onDragFinished = DragFinish;//拖完结果之后的回调方法
        Event_ShowPage = RefreshShop;                 //将刷新界面的方法添加到事件中

        RefreshShop(shopDragPanel.CurrentPage);
        isTrue = true;
        m_ranking.SetActive(false);
        m_shop.SetActive(true);
    }

    private void DragFinish(UIDraggablePanel.DragonMode dragonMode, int page)
    {
        if (Event_ShowPage != null)                                       //一定记得判断当Event_ShowPage为null时，不能调用委托
        {
            Event_ShowPage(page);
        }
        // After the refresh, a Left drag calls RightBack and a Right drag calls LeftBack on the
        // drag panel.
        if (dragonMode == UIDraggablePanel.DragonMode.Left)
        {
            shopDragPanel.RightBack();
        }
        else if (dragonMode == UIDraggablePanel.DragonMode.Right)
        {
            shopDragPanel.LeftBack();
        }
    }
    private void RefreshShop(int nPage)
    {
        // Page metrics come from the full RankShopManager list; the start index is computed for
        // CurrentPage while ItemPerPage is 8.
        List<RankShopItem> list = RankShopManager.GetIns().allList;
        shopDragPanel.ItemPerPage = 8;
        shopDragPanel.TotalItem = list.Count;

        var nStartIndex = shopDragPanel.GetStartIndex(shopDragPanel.CurrentPage);
        shopDragPanel.ItemPerPage = nPerPageCount;

        for (int i = 0; i < shopItems.Count; i++)
        {
            var go = shopItems[i];
            // Rows beyond the page's range count are hidden, so a partial last page shows only its
            // remaining entries.
            if (go != null && i < shopDragPanel.GetRangeCount(shopDragPanel.CurrentPage))
            {
                RankShopItem item = list[nStartIndex + i];
                var shopItem = go.GetComponent<ShopItem>();
                shopItem.lbNeedPoint.text = string.Empty + item.Need;//需要积分
                //设置购买次数
                shopItem.buyTimes.text = (item.PayNum - CharacterManager.GetInst().GetCharacterInfo().GetRankShopRecord(item.GiftID)).ToString();
                UIUserData userData = go.GetComponent<UIUserData>();
                if (userData == null)
                {
                    // Rows are pooled, so UIUserData is added once and its objData is overwritten
                    // on each refresh; OnClickShowBuyDlg reads the gift back from it.
                    userData = go.AddComponent<UIUserData>();
                }
                userData.objData = item;
                UIHead uiHead = shopItem.sp;
                // Gift types 6, 3, 7, 4 and 19 are looked up as item templates, type 2 as
                // equipment and type 1 as a card; any other type leaves the head icon as it was.
                if (item.GiftType == 6 || item.GiftType == 3 || item.GiftType == 7 || item.GiftType == 4 || item.GiftType == 19)
                {
                    BaseItem details = ItemManager.getInstance().getItemTemplate(item.GiftID);
                    if (details != null && uiHead != null)
                    {
                        // A pooled row may have held an equipment or card gift with a click
                        // handler registered, so that handler is removed before an item is shown.
                        uiHead.RemoveClickHeadDelegate(OnClickAwardIcon);
                        uiHead.GetItemInfo(details);
                        uiHead.SetShowItem(details.nImage);
                        var equipTemp = EquipManager.GetInst().GetEquipTemplateInfo(details.cardId);
                        if (equipTemp != null)
                        {
                            uiHead.ShowQuality(equipTemp.quality);
                            // The quality colour prefix is closed by "[-]", so only the name is
                            // tinted.
                            shopItem.lbName.text = UIHelper.GetQualityColor((E_CardReliveMax)equipTemp.quality) + item.Name + "[-]";
                        }
                        else
                        {
                            shopItem.lbName.text = item.Name;//名字
                        }
                        if(details.itemType == ItemType.ItemType_EquipPiece || details.itemType == ItemType.ItemType_RolePiece || details.itemType == ItemType.ItemType_TreasurePiece || details.itemType == ItemType.ItemType_WarcraftPiece)
                        {
                            // Piece-type items also get the clip card icon on the head.
                            uiHead.SetClipCardIcon(true, details);
                        }
                        uiHead.UserData.bData = true;
                    }
                }
                else if(item.GiftType == 2)
                {
                    EquipTemplateInfo temp = EquipManager.GetInst().GetEquipTemplateInfo(item.GiftID);
                    uiHead.Clear();
                    uiHead.SetShowHead(temp.imageHeadId);
                    uiHead.index = item.GiftID;
                    uiHead.m_AwardType = AwardType.Equip;
                    uiHead.ShowQuality(temp.quality);
                    shopItem.lbName.text = UIHelper.GetQualityColor((E_CardReliveMax)temp.quality) + item.Name + "[-]";
                    uiHead.RegisterClickHeadDelegate(OnClickAwardIcon);
                }
                else if(item.GiftType == 1)
                {
                    var cardInfo = NewCardManager.GetInst().GetCard(item.GiftID);
                    uiHead.Clear();
                    uiHead.SetShowHead(cardInfo.mHeadID);
                    uiHead.index = item.GiftID;
                    uiHead.m_AwardType = AwardType.Card;
                    uiHead.ShowQuality(cardInfo.mReliveMax);
                    shopItem.lbName.text = UIHelper.GetQualityColor((E_CardReliveMax)cardInfo.mReliveMax) + item.Name + "[-]";
                    uiHead.RegisterClickHeadDelegate(OnClickAwardIcon);
                }
                UIEventListener.Get(go).onClick = OnClickShowBuyDlg;
                // The cost label is white when current credit points cover one purchase and red
                // otherwise.
                if (item.Need <= CharacterManager.GetInst().GetCharacterInfo().mCreditPoint)
                {
                    shopItem.lbNeedPoint.color = Color.white;
                }
                else
                {
                    shopItem.lbNeedPoint.color = Color.red;
                }
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
        // Layout and position are reset because rows were shown or hidden; the label shows
        // CurrentPage over TotalPage.
        shopGrid.repositionNow = true;
        SscrDrag.m_bIsResetPositionNow = true;
        pageLb.text = shopDragPanel.CurrentPage.ToString() + "/" + shopDragPanel.TotalPage.ToString();
    }
    private void OnClickAwardIcon(long index, AwardType awardType, long count, int onlyId)
    {
        // Opens the award detail popup for the clicked head, using its id, count, type and unique
        // id.
        UIPopupErrorManager.GetInst().OpenAwardDetail(index, count, awardType, onlyId);
        
    }

    private void OnClickShowBuyDlg(GameObject send)//点击购买
    {
        UIUserData ud = send.GetComponent<UIUserData>();
        // The gift comes from the UIUserData that RefreshShop set on the row.
        RankShopItem item = (RankShopItem)ud.objData;
        int itemId = item.GiftID;
        //弹出购买的下坠界面
        int[] dataArr = new int[4];
        // The order matches what UIRankBuyPanle.SetParam reads: gift id, price per exchange,
        // remaining purchases, then amount per exchange.
        dataArr[0] = itemId;
        dataArr[1] = item.Need;
        dataArr[2] = item.PayNum - CharacterManager.GetInst().GetCharacterInfo().GetRankShopRecord(item.GiftID);
        dataArr[3] = item.GiftNum;
        GameObject obj = UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.RankBuy, dataArr);
        Debug.LogError("000000000000000");
    }

    private void OnClickRank(GameObject go)//排行榜事件
    {
        isTrue = false;
        m_ranking.SetActive(true);
        m_shop.SetActive(false);
    }
    private void OnclickLuckRank(GameObject go)//打开幸运礼包界面********
    {
        // With no cached lucky-rank data, a request is sent and the panel opens only once the
        // reply message arrives; otherwise the panel opens at once.
        if (CharacterManager.GetInst().m_LuckRankItemInfo.Count == 0)
        {
            // This is a one-shot listener: OpenLuckRankPanel unregisters itself before it shows
            // the panel.
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RecieveLuckRankData, OpenLuckRankPanel);
            Dictionary<byte, object> param = new Dictionary<byte, object>();
            LadderRequest req = new LadderRequest(SanGuoLogin.UserName, 0,8, 0, 0, 0, string.Empty, SanGuoLogin.SSECRET_KEY);
            req.ToDictionary(ref param);
            bool state = SanGuoClient.GetActiveInst().Request(198, param, true, 0, false, true);
            
        }
        else
        {
            isTrue = false;
            UIManager.GetIns().ShowUI(GameUIType.LuckRank,null);
        }
    }
    private void OpenLuckRankPanel(MsgEventParam param)
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RecieveLuckRankData, OpenLuckRankPanel);
        isTrue = false;
        UIManager.GetIns().ShowUI(GameUIType.LuckRank,null);
    }
}
/// <summary>
/// Shows a number as a row of sprites, one sprite per character.
/// </summary>
public class RankingNum : MonoBehaviour
{
    public UISprite[] numberImages;
    public string numberInput;
    //随机数作为排行榜的被排序的价值
    public void SetNumberInput(string numberInput, string name = "Ranking_first")
    {
        // Only the part before the first dot is kept; for example, "12.5" becomes "12".
        if (numberInput.Contains("."))
        {
            this.numberInput = numberInput.Split('.')[0];
        }
        else
        {
            this.numberInput = numberInput;
        }
        Number2Image(name);
    }

    void Number2Image(string name)
    {
        // Each sprite name is the prefix plus one character, so "Ranking_first" and '1' give
        // "Ranking_first1"; the loop runs over numberImages, so the string needs at least that
        // many characters.
        var data = numberInput.ToCharArray();
        for (int i = 0; i < numberImages.Length; i++)
        {
            numberImages[i].spriteName = name + data[i];
        }
    }

    public void SetNumberInputF(string name)
    {
        // Puts a single named sprite in the first slot and scales it to 120.
        numberImages[0].spriteName = name;
        numberImages[0].transform.localScale = new Vector3(120, 120, 0);
    }
}
