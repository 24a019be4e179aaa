/*
 * Runs the pre-battle screen for PVP, plunder and ladder fights. SetParam takes the opponent's
 * PVPRoleInfo and fills the enemy heads first. It then loads the player's own team into mCardList
 * and calls RefPanel, which redraws the team slots, the warcraft slots and the restraint arrows.
 * Dragging one hero head onto another swaps the two cards locally and asks TeamConfigManager to
 * swap their grids. Dragging a warcraft book asks it to move the equipped book. The start button
 * sends mCardList as the troop, with a request that depends on the battle reason. Warcraft count
 * change events redraw the warcraft slots while the screen is enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SanGuo.Common;
using UnityEngine;
using SanGuo.Common;
using Assets.Script.Controls.NewUICode.UICoumon;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Friend;
using CardGame.Enums;
using Assets.Script.Bag;
using Assets.Script.Item;
using Assets.Script.Item.Model;
using Assets.Script.Common;
using Assets.Script.CombatSystem;
//说明：战斗开始界面
    //	来自战役和PVP
public class UIBattleStoryFightStart : UIPopupBase
{
    private const int nTeamMemberCount = 6;

    public UILabel m_LabelEnmeyPName;
   public GameObject SWPoint;
   public UILabel point;
    public GameObject mStartFightBtn;
    public GameObject mBackBtn;
    public UILabel m_LabelLeadNum;
    public UILabel m_LabelFightNum;
    public UILabel m_LabelLevelNum;
    public UILabel m_LabelEnmeyLevelNum;
    public UILabel m_LabelEnmeyFightNum;
    private PVPRoleInfo m_PVPRoleInfo;
    public List<UILabel> m_LabelEnemyNameList = new List<UILabel>();
    public List<UIHead> m_UIHeadEnemyScriptList = new List<UIHead>();
    /// <summary>
    /// Holds the opponent's card templates with empty slots left out, so its positions can differ
    /// from the enemy troop array. It is only used for the restraint comparison.
    /// </summary>
    private List<NewCardInfo> mEnemyCardList = new List<NewCardInfo>();
    public List<UITexture> mImageList = new List<UITexture>();
    public List<UILabel> mNameList = new List<UILabel>();
    public List<UILabel> mLevelList = new List<UILabel>();
    public List<UIHead> mWarcraftList = new List<UIHead>();
    public List<UILabel> mWarcraftAmountList = new List<UILabel>();
    public List<UICardTypeInfo> mCardInfoList = new List<UICardTypeInfo>();
    public List<GameObject> mLeaderMarkList = new List<GameObject>();
    public List<UISprite> mBackKuangList = new List<UISprite>();
    public List<GameObject> mHeroList = new List<GameObject>();
    public List<UISprite> mFadeSpriteList = new List<UISprite>();
    /// <summary>
    /// Makes sure the hero drag handlers are attached only once for this component's lifetime.
    /// Attaching them on every SetParam would stack duplicate += subscriptions on the same
    /// NewDragItem.
    /// </summary>
    private bool m_bHaveAddDropEvent = false;
    /// <summary>
    /// The player's cards in team order. Position i drives hero slot i in mHeroList, mImageList,
    /// mNameList and the other per-slot lists, and a hero drop reorders it.
    /// </summary>
    private List<NewCardInstanceInfo> mCardList = new List<NewCardInstanceInfo>();
    private ItemInfo m_ItemInfo;
    public List<UISprite> m_SpriteListArrow = new List<UISprite>();
    private static int mDialogIndex = 0;

    void Awake()
    {
        m_ShowOperation = ShowOperation.HideUpDownUI;
    }

	// Use this for initialization
	void Start ()
	{
	    if (mBackBtn != null)
	    {
	        UIEventListener.Get(mBackBtn).onClick = OnClickBack;
	    }
	    
        UIEventListener.Get(mStartFightBtn).onClick = OnClickStartFightBtn;
	}

    void OnDestroy()
    {
    }

    /// <summary>
    /// Registering here and unregistering in OnDisable means RefWarcraft is only called by events
    /// while the screen is active.
    /// </summary>
    void OnEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, RefWarcraft);
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, RefWarcraft);
    }

    public override void SetParam(object param)
    {
        base.SetParam(param);

        // A null param only redraws the player's side from the stored mCardList and m_PVPRoleInfo.
        // RefWarcraft reads m_PVPRoleInfo.battleReasonType, so a non-null SetParam must have come
        // first.
        if (param == null)
        {
            RefPanel();
            return;
        }

        m_PVPRoleInfo = (PVPRoleInfo)param;


        // The rank point row is shown only for ladder fights.
        if (m_PVPRoleInfo.battleReasonType == BattleReason.Battle_ForLadder)
        {
            SWPoint.SetActive(true);
            point.text = m_PVPRoleInfo.rankPoint.ToString();
        }
        else
        {
            SWPoint.SetActive(false);
        }
        // The enemy list has to be built before InitSelfInfo, because RefPanel's restraint arrows
        // compare the player's cards with mEnemyCardList.
        RefEnemyCardInfo();


        InitSelfInfo();
        //显示战力编制
        UpdateFightPower();
    }

    //更新画面上的战力_包括对方与自己
    private void UpdateFightPower()
    {
        m_LabelLeadNum.text = TeamConfigManager.GetIns().GetTeamLeader().ToString();
        m_LabelFightNum.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd().ToString();
        m_LabelLevelNum.text = CharacterManager.GetInst().GetCharacterInfo().mLevel.ToString();

        m_LabelEnmeyLevelNum.text = m_PVPRoleInfo.nLevel.ToString();
        m_LabelEnmeyFightNum.text = m_PVPRoleInfo.nFightPower.ToString();
        m_LabelEnmeyPName.text = m_PVPRoleInfo.sName;
    }

    void RefEnemyCardInfo()
    {
        mEnemyCardList.Clear();
        // The enemy head and name widgets are indexed by troop position i, not by the count of
        // cards found, so each widget stays under its own lineup slot.
        for (int i = 0; i < m_PVPRoleInfo.m_iArrayTroop.Length; i++)
        {
            NewCardInfo tempCard = NewCardManager.GetInst().GetCard(m_PVPRoleInfo.m_iArrayTroop[i]);
            // An empty slot of the opponent's lineup (card 0) shows no card.
            if (tempCard == null)
            {
                continue;
            }
            mEnemyCardList.Add(tempCard);

            HeadInfo hi = NewCardManager.GetInst().GetCardHeadInfo(tempCard);
            m_UIHeadEnemyScriptList[i].SetShowHead(hi);

            m_LabelEnemyNameList[i].text = tempCard.mCardName;
        }
    }
    void InitSelfInfo()
    {
        GetSelfTroopData();
        RefPanel();
    }

    void GetSelfTroopData()
    {
        mCardList.Clear();
        List<long> teamId = TeamConfigManager.GetIns().GetAllRoleInTeam(false);
        // Ids with no card in the bag are skipped, which moves later cards up one slot in
        // mCardList.
        for( int i = 0; i < teamId.Count; ++i )
        {
            NewCardInstanceInfo card = NewBagManager.getInstance().getCard(teamId[i]);
            if (card != null)
            {
                mCardList.Add(card);
            }
        }
        if (!m_bHaveAddDropEvent)
        {
            AddDropListenter();
        }
    }

    void RefPanel()
    {
        RefTeamInfo();
        RefWarcraft(null);
        RefRestrainRelationship();
    }

    void RefTeamInfo()
    {
        // Only the first mCardList.Count slots are redrawn; slots past that keep whatever they
        // showed before.
        for (int i = 0; i < mCardList.Count; i++)
        {
            NewCardInstanceInfo card = mCardList[i];
            RefSelfCardInfo(i);
        }
    }

    void RefSelfCardInfo(int index)
    {
        NewCardInstanceInfo card = mCardList[index];

        // The material is cleared so no material left on the slot from an earlier draw stays on
        // the new image.
        mImageList[index].material = null;
        ResourceManager.GetIns().SetImage(card.tempelateInfo.mZhengfaiconID, mImageList[index], ResUse.EmNormal);
        
        mCardInfoList[index].setInfo(UIHelper.GetCardCounty(card.tempelateInfo), card.tempelateInfo.mProfession);
        mNameList[index].text = card.tempelateInfo.mCardName;
        mLevelList[index].text = card.Level.ToString();
        SetKuang(card.tempelateInfo, mBackKuangList[index]);

        // The leader mark is turned on only for the card whose rid equals TeamConfigManager's
        // leader grid value.
        if (mLeaderMarkList[index])
        {
            mLeaderMarkList[index].SetActive(card.rid == TeamConfigManager.GetIns().GetLeaderGrid());
        }
    }

    protected void SetKuang(NewCardInfo cardInfo, UISprite mKuang)
    {
        if (cardInfo == null || mKuang == null)
        {
            return;
        }

        string sImage = string.Empty;
        // The frame sprite comes from the card's mReliveMax, read as E_CardReliveMax.
        sImage = UIHelper.SetHeadFrameSprite((E_CardReliveMax)cardInfo.mReliveMax);
        mKuang.spriteName = sImage;
    }

    /// <summary>
    /// The parameter is unused, so the method can serve both as the event handler and as a direct
    /// call with null from RefPanel.
    /// </summary>
    void RefWarcraft(MsgEventParam parma)
    {
        TeamConfigManager.GetIns().SetUsingWarcraftGridNum();
        TeamConfigManager.WarcraftInfo[] mCurrWarcrafts = TeamConfigManager.GetIns().WarcraftGrid;
        for (int i = 0; i < mCurrWarcrafts.Length; i++)
        {
            BaseItem item = ItemManager.getInstance().getItemTemplate(mCurrWarcrafts[i].nWarcraftId);
            WarcraftManager.WarcraftInfo info = WarcraftManager.GetInst().GetWarcraftInfo(mCurrWarcrafts[i].nWarcraftId);
            // Only an existing item of the war type fills a slot. Any other id leaves the slot
            // blank, fading out and not draggable.
            if (item != null && item.itemType == ItemType.ItemType_War)
            {
                mWarcraftList[i].SetShowHead(item.nImage);

                mWarcraftAmountList[i].text = "x" + mCurrWarcrafts[i].nNum.ToString();

                //判断任务类型设置黑白
                if (!info.m_MatchingTaskTypeList.Contains(m_PVPRoleInfo.battleReasonType))
                {
                    UISprite sprite = mWarcraftList[i].mHead.GetComponent<UISprite>();
                    UIHelper.SetSprite(sprite, "NewUI/Atlas/bingfa_hui", sprite.spriteName);
                }

                mFadeSpriteList[i].gameObject.SetActive(false);
                UIEffectHelper.getInstance().DelFadeOut(mFadeSpriteList[i]);
                RegisterDragEvent(i, true);
            }
            else
            {
                mWarcraftList[i].SetHeadAtlasNull();
                mWarcraftAmountList[i].text = string.Empty;
                mFadeSpriteList[i].gameObject.SetActive(true);
                UIEffectHelper.getInstance().FadeOut(mFadeSpriteList[i]);
                RegisterDragEvent(i, false);
            }
            // The click handler is assigned with =, so repeated refreshes replace it instead of
            // adding another.
            UIEventListener.Get(mWarcraftList[i].gameObject).onClick = OnClickWarcraftBtn;
        }
    }

    void OnClickWarcraftBtn(GameObject obj)
    {
        UIManager.GetIns().ShowUI(GameUIType.Warcraft, GameUIType.Fight_StartPK);
    }

    //拖拽
    void AddDropListenter()
    {
        m_bHaveAddDropEvent = true;
        // Only slots that hold a card get handlers, since each slot reads
        // mCardList[i].
        int count = Math.Min(mHeroList.Count, mCardList.Count);
        for (int i = 0; i < count; i++)
        {
            NewDragItem dragItem = mHeroList[i].GetComponent<NewDragItem>();
            dragItem.IsDragable = true;
            dragItem.DragItemType = NewDragItem.EDragItemType.EmTeamHero;
            dragItem.EvnDragItemDrop += new NewDragItem.Delegate_DragDrop(OnHeroHeadDrop);
            dragItem.EvnIsDropable += new NewDragItem.Delegate_IsDropable(OnIsDropable);
            dragItem.EvnDraging += new NewDragItem.Delegate_Drag(OnHeroHeadDraging);
            dragItem.UserData.lData = mCardList[i].rid;
            dragItem.UserData.Index = i;
        }
    }

    /// <summary>
    /// Swaps the two cards at the slot indices stored in each NewDragItem's UserData, sends both
    /// rids to RequestGridOperat, then redraws. For example, dropping slot 0 onto slot 2 moves the
    /// card from slot 0 into slot 2 and the card from slot 2 into slot 0. UserData.Index stays
    /// fixed per slot, so later drags still address positions, not cards.
    /// </summary>
    public bool OnHeroHeadDrop(GameObject from, GameObject to)
    {
        if (from == null || to == null)
        {
            return false;
        }
        // Undoes the hover enlargement that OnHeroHeadDraging applied to the target.
        to.transform.localScale = Vector3.one;
        NewDragItem itemfrom = from.GetComponent<NewDragItem>();
        NewDragItem itemto = to.GetComponent<NewDragItem>();
        if (itemfrom == null || itemto == null)
        {
            return false;
        }
        NewCardInstanceInfo temp = mCardList[itemfrom.UserData.Index];
        mCardList[itemfrom.UserData.Index] = mCardList[itemto.UserData.Index];
        mCardList[itemto.UserData.Index] = temp;

        TeamConfigManager.GetIns().RequestGridOperat(mCardList[itemto.UserData.Index].rid, mCardList[itemfrom.UserData.Index].rid, 0, 0);
        RefPanel();
        return false;
    }

    /// <summary>
    /// Treats each hero slot as a screen rectangle centred on its screen position, using the
    /// BoxCollider size as pixels. It returns the first slot, other than the dragged one, that
    /// contains the point. For a centre of (400,300) and a 100x120 box, x 350 to 450 and y 240 to
    /// 360 hit.
    /// </summary>
    GameObject OnIsDropable(GameObject go, Vector3 dropPos)
    {
        for (int i = 0; i < mHeroList.Count; i++)
        {
            BoxCollider box = mHeroList[i].GetComponent<BoxCollider>();
            if (box != null && go != mHeroList[i].gameObject)
            {
                Vector2 origin = UICamera.currentCamera.WorldToScreenPoint(mHeroList[i].transform.position);
                Vector2 min = new Vector2(origin.x - box.size.x / 2, origin.y - box.size.y / 2);
                Vector2 max = new Vector2(origin.x + box.size.x / 2, origin.y + box.size.y / 2);
                if (dropPos.x >= min.x && dropPos.y >= min.y && dropPos.x <= max.x && dropPos.y <= max.y)
                {
                    return mHeroList[i].gameObject;
                }
            }
        }
        return null;
    }

    void OnHeroHeadDraging(GameObject dragGo)
    {
        // Every slot is reset to unit scale first, so only the slot under the touch is enlarged
        // and the +0.1 does not add up on each drag update.
        int totalCount = mHeroList.Count;
        for (int i = 0; i < totalCount; i++)
        {
            GameObject go = mHeroList[i];
            if (go.transform.localScale != Vector3.one)
            {
                go.transform.localScale = Vector3.one;
            }
        }
        GameObject dropObject = OnIsDropable(dragGo, UICamera.currentTouch.pos);
        if (dropObject != null)
        {
            dropObject.transform.localScale = new Vector3(
                dropObject.transform.localScale.x + 0.1f,
                dropObject.transform.localScale.y + 0.1f,
                dropObject.transform.localScale.z + 0.1f);
        }
    }

    protected void OnClickBack(GameObject mObj)
    {
        // Battle reasons other than these three do nothing on back.
        if (m_PVPRoleInfo.battleReasonType == BattleReason.Battle_ForPVP)
        {
            UIManager.GetIns().ShowUI(GameUIType.PVP, null);
        }
        else if (m_PVPRoleInfo.battleReasonType == BattleReason.Battle_ForPLunder)
        {
            UIManager.GetIns().ShowUI(GameUIType.GrabTreasure, null);
        }
            //情侣竞技场
        else if (m_PVPRoleInfo.battleReasonType == BattleReason.Battle_ForLadder)
        {
            UIManager.GetIns().ShowUI(GameUIType.Rank, null);
        }
    }

	
    void OnClickStartFightBtn(GameObject obj)
    {
        // The troop array has exactly as many entries as mCardList, in the current dragged order.
        // A null entry is sent as rid 0.
        long[] iTroop = new long[mCardList.Count];
        for (int i = 0; i < mCardList.Count; i++)
        {
            if (mCardList[i] == null)
            {
                iTroop[i] = 0;
            }
            else
            {
                iTroop[i] = mCardList[i].rid;
            }
        }
        // The chosen troop is stored on FightManager before any request is sent.
        FightManager.GetInst().ICurArray = iTroop;

        if (m_PVPRoleInfo.battleReasonType == BattleReason.Battle_ForPVP)
        {
            PVPManager.GetIns().RequestFight(m_PVPRoleInfo.nIdx, iTroop);
        }
        //时污夺宝
        else if (m_PVPRoleInfo.battleReasonType == BattleReason.Battle_ForPLunder)
        {
            Dictionary<byte, object> parameter = new Dictionary<byte, object>();
            PVPRequest request = new PVPRequest(SanGuoLogin.UserName, m_PVPRoleInfo.nIdx, PVPRequest.RequestType.TR_RUN_ROBBERY, 0, null, SanGuoLogin.SSECRET_KEY);
            request.ToDictionary(ref parameter);
            bool bRequest = SanGuoClient.GetActiveInst().Request(184, parameter, true, 0, false, true);
        }

        //情侣竞技场
        else if (m_PVPRoleInfo.battleReasonType == BattleReason.Battle_ForLadder)
        {
            Dictionary<byte, object> parameter = new Dictionary<byte, object>();
            LadderRequest request = new LadderRequest(SanGuoLogin.UserName,
                                                               m_PVPRoleInfo.nIdx,
                                                               2,
                                                               (int)m_PVPRoleInfo.byFightableTimes,
                                                               0,m_PVPRoleInfo.nRoleId,m_PVPRoleInfo.sName,
                                                               SanGuoLogin.SSECRET_KEY);
            request.ToDictionary(ref parameter);
            bool bRequest = SanGuoClient.GetActiveInst().Request(198, parameter, true, 0, false, false);
        }
    }

    /// <summary>
    /// Only the dialog whose index equals mDialogIndex is handled. The callback is removed before
    /// acting, so one response is handled at most once, and only Enter requests use of m_ItemInfo.
    /// </summary>
    void OnDialogSelect(int index, SelectType selectType)
    {
        if (mDialogIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect);
            if (selectType == SelectType.Enter)
            {
                ItemManager.getInstance().RequestUseItem(m_ItemInfo);
            }
        }
    }

    void RefRestrainRelationship()
    {
        // The player's templates are passed in team order, against the compacted enemy list, to
        // set the arrow sprites.
        List<NewCardInfo> myCard = new List<NewCardInfo>();
        for (int i = 0; i < mCardList.Count; i++)
        {
            myCard.Add(mCardList[i].tempelateInfo);
        }

        UIHelper.SetRestrainRelationship(myCard, mEnemyCardList, m_SpriteListArrow);
    }

    /// <summary>
    /// Each handler is removed before it is added, so calling this on every refresh leaves exactly
    /// one subscription of each. Missing NewDragItem and UIUserData components are added on first
    /// use.
    /// </summary>
    void RegisterDragEvent(int index, bool isCanDrag)
    {
        NewDragItem dragItem = mWarcraftList[index].GetComponent<NewDragItem>();
        if (null == dragItem)
        {
            dragItem = mWarcraftList[index].gameObject.AddComponent<NewDragItem>();
        }

        dragItem.EvnClickItem -= OnClickWarcraftBtn;
        dragItem.EvnClickItem += OnClickWarcraftBtn;
        dragItem.EvnDragItemDrop -= OnWarcaraftItemDrop;
        dragItem.EvnDragItemDrop += OnWarcaraftItemDrop;
        dragItem.EvnIsDropable -= OnIsWarcraftDropWillFinish;
        dragItem.EvnIsDropable += OnIsWarcraftDropWillFinish;
        if (isCanDrag)
        {
            // A filled slot can be dragged only while no new-player guide is running.
            dragItem.IsDragable = !NewhandLeadManager.GetInstance().IsNewhandLeading();
        }
        else
        {
            dragItem.IsDragable = false;
        }
        dragItem.DragItemType = NewDragItem.EDragItemType.EmWarcraftBook;
        dragItem.EvnDraging -= OnWarcraftDraging;
        dragItem.EvnDraging += OnWarcraftDraging;

        UIUserData userData = mWarcraftList[index].GetComponent<UIUserData>();
        if (null == userData)
        {
            userData = mWarcraftList[index].gameObject.AddComponent<UIUserData>();
        }
        // The slot index is stored as a float in fData and cast back to int by
        // OnWarcaraftItemDrop.
        userData.fData = index;
    }

    bool OnWarcaraftItemDrop(GameObject from, GameObject to)
    {
        // Passing null resets every warcraft slot to unit scale without enlarging any, which
        // clears the drag highlight before the drop is handled.
        OnWarcraftDraging(null);
        if (from == null || to == null)
        {
            return false;
        }
        int fromIndex = (int)from.GetComponent<UIUserData>().fData;
        int toIndex = (int)to.GetComponent<UIUserData>().fData;

        // Asks TeamConfigManager to move the book from the source slot to the target slot. The
        // slots are redrawn when the count change event arrives.
        TeamConfigManager.GetIns().RequestWarcraftEquip(fromIndex, 1, toIndex);
        return false;
    }

    GameObject OnIsWarcraftDropWillFinish(GameObject go, Vector3 dropPos)
    {
        for (int i = 0; i < mWarcraftList.Count; i++)
        {
            if (go != mWarcraftList[i].gameObject && CheckIsDropable(mWarcraftList[i].gameObject, dropPos))
            {
                return mWarcraftList[i].gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Resets each slot's scale and then enlarges, by 0.1 per axis, every slot whose rectangle
    /// contains the current touch.
    /// </summary>
    void OnWarcraftDraging(GameObject dragGo)
    {
        for (int i = 0; i < mWarcraftList.Count; i++)
        {
            if (mWarcraftList[i].transform.localScale != Vector3.one)
            {
                mWarcraftList[i].transform.localScale = Vector3.one;
            }
            if (dragGo != null && 
                CheckIsDropable(mWarcraftList[i].gameObject, UICamera.currentTouch.pos))
            {
                mWarcraftList[i].transform.localScale = new Vector3(
                    mWarcraftList[i].transform.localScale.x + 0.1f,
                    mWarcraftList[i].transform.localScale.y + 0.1f,
                    mWarcraftList[i].transform.localScale.z + 0.1f);
            }
        }
    }

    /// <summary>
    /// Uses the same centred-rectangle test as OnIsDropable. An object without a BoxCollider is
    /// never a drop target.
    /// </summary>
    bool CheckIsDropable(GameObject aimObject, Vector3 dropPos)
    {
        BoxCollider box = aimObject.GetComponent<BoxCollider>();
        if (box != null)
        {
            Vector2 origin = UICamera.currentCamera.WorldToScreenPoint(aimObject.transform.position);
            Vector2 min = new Vector2(origin.x - box.size.x / 2, origin.y - box.size.y / 2);
            Vector2 max = new Vector2(origin.x + box.size.x / 2, origin.y + box.size.y / 2);
            if (dropPos.x >= min.x && dropPos.y >= min.y && dropPos.x <= max.x && dropPos.y <= max.y)
            {
                return true;
            }
            return false;
        }
        return false;
    }
}
