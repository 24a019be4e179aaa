/*
 * Shows a boss challenge popup: the boss's name, level, difficulty, owner, HP bar and countdown,
 * next to the player's team slots, leader skill and warcraft slots. SetParam receives the boss and
 * an attack mode, rebuilds the card lists from TeamConfigManager and the bag, and redraws
 * everything. OnEnable redraws the team part and subscribes to lineup and warcraft-count changes,
 * and OnDisable removes those subscriptions. Dragging one hero slot onto another swaps the two
 * entries in mCardList and asks TeamConfigManager to swap the grids; dragging between warcraft
 * slots requests a re-equip. The start button sends the attack request only while the boss still
 * has both time and HP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Controls.NewUICode.UICoumon;

using CardGame.Enums;

using Assets.Script.Friend;
using Assets.Script.Bag;
using SanGuo.Common;
using Assets.Script.CombatSystem;

public class UIBossStartFight : UIPopupBase
{
    //队伍大小
    private const int nTeamMemberCount = 6;
    /// <summary>
    /// Only one of these two is shown, chosen by whether the boss's role id is the local
    /// character's id.
    /// </summary>
    public GameObject mPlayerBoss;
    public GameObject mFriendBoss;

    public GameObject mSpriteHp;
    //血量
    public UILabel mLblHp;

    public GameObject mBossHead;
    public UILabel bossName;
    public UILabel bossLv;
    public UILabel bossNd;
    public UILabel sUserName;
    public UILabel bossTime;

    public GameObject mSelfText;

    public UILabel mSelfLeaderSkill;
    public UILabel mSelfLeaderSkillDes;

    public GameObject mStartFightBtn;

    public GameObject mLineupBtn;
    public GameObject mWarcraftBtn;
    public GameObject mBackBtn;

    //战斗力
    public UILabel m_LabelLeadNum;
    public UILabel m_LabelFightNum;

    /// <summary>
    /// The slot lists below are indexed by team position; RefSelfCardInfo reads entry i of each for
    /// mCardList[i], so each list needs at least as many entries as the team has cards.
    /// </summary>
    public List<UITexture> mImageList = new List<UITexture>();
    public List<UILabel> mNameList = new List<UILabel>();
    public List<UILabel> mLevelList = new List<UILabel>();

    //战法相关
    public List<UIHead> mWarcraftList = new List<UIHead>();
    public List<UILabel> mWarcraftAmountList = new List<UILabel>();
    //卡牌类型信息列表
    public List<UICardTypeInfo> mCardInfoList = new List<UICardTypeInfo>();
    //已上阵标记
    public List<GameObject> mWaitBtnList = new List<GameObject>();
    public List<GameObject> mWaitGrayBtnList = new List<GameObject>();
    //统领标记
    public List<GameObject> mLeaderMarkList = new List<GameObject>();
    //卡牌品质框
    public List<UISprite> mBackKuangList = new List<UISprite>();
    //拖动界面
    public List<GameObject> mHeroList = new List<GameObject>();
    //战法遮罩
    public List<UISprite> mFadeSpriteList = new List<UISprite>();
    //记录卡牌索引
    private List<NewCardInstanceInfo> mCardList = new List<NewCardInstanceInfo>();
    /// <summary>
    /// mCardList holds the displayed order that hero drags swap. mCardListLocal is rebuilt from the
    /// team on each lineup event and supplies the rids sent with a swap request.
    /// </summary>
    private List<NewCardInstanceInfo> mCardListLocal = new List<NewCardInstanceInfo>();

    /// <summary>
    /// The second element of the SetParam array, passed unchanged as the mode argument of the
    /// attack request.
    /// </summary>
    private int isNormalAttackBoss = 0;
    private BIBossInfo bossInfo;

    /// <summary>
    /// Counts Update calls up to 30 and is never reset, so after the first 30 frames the countdown
    /// label is redrawn every frame.
    /// </summary>
    private int mUpdateCount = 0;

    // Use this for initialization
    void Start()
    {
        // The back button is optional; the start and lineup buttons are bound without a null
        // check.
        if (mBackBtn != null)
        {
            UIEventListener.Get(mBackBtn).onClick = OnClickBack;
        }       
        UIEventListener.Get(mStartFightBtn).onClick = OnClickStartFightBtn;
        UIEventListener.Get(mLineupBtn).onClick = OnClickLineupBtn;
        // Start runs once, so hero drag handlers are bound only for the cards mCardList holds at
        // that moment.
        AddDropListenter();
    }

    void OnEnable() {
        // Redraws the team, leader skill and warcraft slots each time the popup is shown.
        RefPanel();

        // These subscriptions are paired with the removals in OnDisable, so reopening the popup
        // does not stack duplicate handlers.
        TeamConfigManager.Evn_RefLineUp += UpdateTeamMember;
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, RefWarcraft);
    }
    void OnDisable() {
        TeamConfigManager.Evn_RefLineUp -= UpdateTeamMember;
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_WarcraftCountChange, RefWarcraft);
    }

	void Update() {
        // SetSurplus reads bossInfo, so SetParam must have supplied a boss before these 30 frames
        // have passed.
        if (mUpdateCount >= 30)
        {
            SetSurplus();
        }
        else
        {
            ++mUpdateCount;
        }
	}

    //打开面板
    public override void SetParam(System.Object param)
    {
        base.SetParam(param);

        // A null param keeps the previous boss and mode and skips the redraw.
        if (param == null)
        {
            return;
        }
        // Expects element 0 to be a BIBossInfo and element 1 a boxed int; any other element types
        // throw on these casts.
        object[] Param = (object[])param;

        bossInfo = (BIBossInfo)Param[0];
        isNormalAttackBoss = (int)Param[1];
        // The data is rebuilt before the redraw, and fight power is updated last from
        // TeamConfigManager.
        RefreshPanel();
        UpdateFightPower();
    }


    //刷新界面
    void RefreshPanel()
    {
        InitData();
        RefPanel();
        RefBossInfo();
    }

    void RefBossInfo()
    {
        CharacterManager.CharacterInfo characterInfo = CharacterManager.GetInst().GetCharacterInfo();
        NewCardInfo tempInfo = NewCardManager.GetInst().GetCard(bossInfo.m_ExcelId);
        BIBossInitInfo bossInitInfo = BossInvadeManager.GetInstance().GetBossInitInfo(bossInfo.m_InitId);
        bossName.text = tempInfo.mCardName;
        bossLv.text = bossInfo.m_Level.ToString();
        // An init type of 1 shows the normal difficulty text, and any other value shows the
        // difficult text.
        if (bossInitInfo.m_Type == 1)
        {
            bossNd.text = UIHelper.GetString(ErrCodeEnum.Normal);
        }
        else
        {
            bossNd.text = UIHelper.GetString(ErrCodeEnum.Difficult);
        }


        // The owner label shows the local nickname when the boss is the player's own, and
        // otherwise the friend's name; if the friend is not found, the label keeps its old text.
        if (bossInfo.m_RoleId == characterInfo.mId)
        {
            sUserName.text = SanGuoNick.Nickname;
        }
        else
        {
            FriendInfo info = FriendMgr.GetInst().GetFriendInfoByID(bossInfo.m_RoleId);
            if (info != null)
            {


                sUserName.text = info.PlayerName;

            }

        }

        // With zero HP the countdown is not drawn here, although Update still refreshes it later.
        if (bossInfo.m_Hp > 0)
        {
            SetSurplus();
        }

        // Both operands are cast to float so the ratio is not truncated by integer division: 300
        // HP of 1200 gives 0.25, and the label below shows 300/1200.
        mSpriteHp.GetComponent<UIFilledSprite>().fillAmount = (float)bossInfo.m_Hp / (float)bossInitInfo.m_MaxHp;
        UIHelper.SetHeadIconSprite(mBossHead,tempInfo.mHeadID);
        mPlayerBoss.SetActive(bossInfo.m_RoleId == characterInfo.mId);
        mFriendBoss.SetActive(bossInfo.m_RoleId != characterInfo.mId);
        mLblHp.text = bossInfo.m_Hp + "/" + bossInitInfo.m_MaxHp;
    }

    //刷新倒计时
    void SetSurplus()
    {
        // During the guide's ghost step the label shows fixed ghost text and SurplusTime is forced
        // to 10000, so the start and back handlers, which test SurplusTime > 0, treat the boss as
        // still present.
        if (NewhandLeadManager.GetInstance().IsNewUserSpecialStep(NewhandLeadManager.ENewHandSpecialID.IDLeadStepTittleTypeGhost))
        {
            bossTime.text = UIHelper.GetNewString(ErrCodeEnum.GhostTime);
            bossInfo.SurplusTime = 10000;
        }
        else
        {
            if (bossInfo.SurplusTime > 0)
            {
                bossTime.text = UIHelper.GetString(ErrCodeEnum.LeaveByOne, new string[] { UIHelper.FormatTimeBySecond(bossInfo.SurplusTime) });
            }
            else
            {
                // Zero or negative remaining time shows a fixed escaped text instead of a
                // countdown.
                bossTime.text = "已逃走";
            }
        }
    }


    #region 更新面板信息

    //重载刷新数据
    void InitData()
    {
        // mCardList is cleared in place while mCardListLocal gets a new list; both receive the
        // same team cards in the same order, skipping rids the bag cannot resolve.
        mCardList.Clear();
        mCardListLocal = new List<NewCardInstanceInfo>();
       
        List<long> mLst = TeamConfigManager.GetIns().GetAllRoleInTeam(false);
        for (int i = 0; i < mLst.Count; i++)
        {
            NewCardInstanceInfo cardInfo = NewBagManager.getInstance().getCard(mLst[i]);
            if (cardInfo != null)
            {
                mCardListLocal.Add(cardInfo);
                mCardList.Add(cardInfo);
            }
        }
    }

    //更新统领值和战斗力
    private void UpdateFightPower() {
        // The leader value and fight power are read from TeamConfigManager, not computed from the
        // cards listed here.
        m_LabelLeadNum.text = TeamConfigManager.GetIns().GetTeamLeader().ToString();
        m_LabelFightNum.text = TeamConfigManager.GetIns().GetTeamFight().ToString();
    }

    //更新队伍布阵信息
    private void UpdateTeamMember()
    {
        // Lineup change handler: it rebuilds only mCardListLocal and leaves the displayed
        // mCardList and the slot labels as they are.
        List<long> mLst = TeamConfigManager.GetIns().GetAllRoleInTeam(false);
        mCardListLocal = new List<NewCardInstanceInfo>();
        for (int i = 0; i < mLst.Count; i++)
        {
            NewCardInstanceInfo cardInfo = NewBagManager.getInstance().getCard(mLst[i]);
            if (cardInfo != null)
            {
                mCardListLocal.Add(cardInfo);
            }
        }
    }

    //返回
    protected void OnClickBack(GameObject mObj)
    {
        // With time left, this returns to this boss's screen; otherwise it returns to the boss
        // list.
        if (bossInfo.SurplusTime > 0)
        {
            UIManager.GetIns().ShowUI(GameUIType.BossInvade, bossInfo);
        }
        else
        {
            UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Boss);
        }
    }

    //开始挑战(发协议请求挑战)
    private void OnClickStartFightBtn(GameObject obj)
    {
        //发请求连接战斗
        if (bossInfo.SurplusTime > 0 && bossInfo.m_Hp > 0)
        {
            // Records the screen to return to, then requests the attack with the stored mode and
            // the boss id.
            BossInvadeManager.GetInstance().m_BossMainPanelBack = UIBossInvadeReady.m_BackToGameUIType;
            BossInvadeManager.GetInstance().RequestList(GhostRequest.RequestType.RequestType_AttackBoss, isNormalAttackBoss, bossInfo.m_BossId);

           
        }
        else
        {
            // Only negative time shows the escape error. Zero time or no HP falls through to the
            // defeated error; for example, SurplusTime 0 with 500 HP shows BossDead.
            if (bossInfo.SurplusTime < 0)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.BossRun, DialogType.Error);                
            }
            else
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.BossDead, DialogType.Error);
            }
            UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Boss);    
        }
    }

    //打开战法界面
    private void OnClickWarcraftBtn(GameObject obj)
    {
        // Bound as each warcraft slot's click listener in RefWarcraft and as its drag item's click
        // event; it passes Fight_StartBoss to the warcraft screen.
        UIManager.GetIns().ShowUI(GameUIType.Warcraft, GameUIType.Fight_StartBoss);
    }

    //打开阵法界面
    private void OnClickLineupBtn(GameObject obj)
    {
        UIManager.GetIns().ShowUI(GameUIType.Embattle, true);
    }


    #endregion

    #region 拖动

    //添加拖动卡牌列表侦听
    private void AddDropListenter()
    {
        //添加拖动卡牌列表侦听
        int mCount = Math.Min(mHeroList.Count, mCardList.Count);
        // Each slot is bound to mCardList[i], so only slots that have a card are set up.
        for (int i = 0; i < mCount; i++)
        {
            NewDragItem newDragItemScript = mHeroList[i].GetComponent<NewDragItem>();

            newDragItemScript.IsDragable = true;
            newDragItemScript.DragItemType = NewDragItem.EDragItemType.EmTeamHero;
            newDragItemScript.EvnDragItemDrop += OnHeroHeadDrop;
            newDragItemScript.EvnIsDropable += OnIsDropable;
            newDragItemScript.EvnDraging += OnHeroHeadDraging;
            // lData carries the card's rid and Index the slot position that OnHeroHeadDrop swaps
            // by; the handlers are added with += only, and this method is called only from Start.
            newDragItemScript.UserData.lData = mCardList[i].rid;
            newDragItemScript.UserData.Index = i;
        }
    }

    private void OnHeroHeadDraging(GameObject dragGo)
    {
        // Every slot is reset to unit scale first, so only the slot under the touch point is
        // enlarged, by 0.1 per axis (1 becomes 1.1).
        int mCount = mHeroList.Count;

        for (int i = 0; i < mCount; ++i)
        {
            GameObject go = mHeroList[i];
            if (go.transform.localScale != Vector3.one)
            {
                go.transform.localScale = Vector3.one;
            }
        }
        GameObject targetGo = OnIsDropable(dragGo, UICamera.currentTouch.pos);
        if (targetGo != null)
        {
            targetGo.transform.localScale = new Vector3(targetGo.transform.localScale.x + 0.1f,
                targetGo.transform.localScale.y + 0.1f, targetGo.transform.localScale.z + 0.1f);
        }
    }

    //查找拖放位置下的卡牌头像
    private GameObject OnIsDropable(GameObject go, Vector3 dropPos)
    {
        // Builds a screen-space box centred on each slot's screen position and reaching half the
        // collider size each way, edges included: a centre of (400,300) with size (100,120)
        // accepts x from 350 to 450 and y from 240 to 360. Skips the dragged slot and slots
        // without a collider, and returns the first match in list order, or null.
        for (int i = 0; i < mHeroList.Count; i++)
        {
            BoxCollider mBoxCollider = mHeroList[i].GetComponent<BoxCollider>();
            if (mBoxCollider != null && go != mHeroList[i])
            {
                Vector2 mScreenPos = UICamera.currentCamera.WorldToScreenPoint(mHeroList[i].transform.position);
                Vector2 mLeftTop = new Vector2(mScreenPos.x - mBoxCollider.size.x / 2, mScreenPos.y - mBoxCollider.size.y / 2);
                Vector2 mRightTop = new Vector2(mScreenPos.x + mBoxCollider.size.x / 2, mScreenPos.y + mBoxCollider.size.y / 2);
                if (dropPos.x >= mLeftTop.x && dropPos.y >= mLeftTop.y && dropPos.x <= mRightTop.x && dropPos.y <= mRightTop.y)
                {
                    return mHeroList[i];
                }
            }
        }
        return null;
    }

    public bool OnHeroHeadDrop(GameObject from, GameObject to)
    {
        if (from == null || to == null)
        {
            return false;
        }

        // Clears the hover enlargement left on the target by OnHeroHeadDraging.
        to.transform.localScale = Vector3.one;

        NewDragItem newDragItemFromScript = from.GetComponent<NewDragItem>();
        NewDragItem newDragItemToScript = to.GetComponent<NewDragItem>();
        if (newDragItemFromScript == null || newDragItemToScript == null)
        {
            return false;
        }
        // Swaps the displayed cards using the slot indices stored in UserData by AddDropListenter.
        NewCardInstanceInfo temp = mCardList[newDragItemFromScript.UserData.Index];
        mCardList[newDragItemFromScript.UserData.Index] = mCardList[newDragItemToScript.UserData.Index];
        mCardList[newDragItemToScript.UserData.Index] = temp;

        // The grid request takes rids from mCardListLocal, target slot first and source second;
        // RefPanel then redraws from the swapped mCardList.
        TeamConfigManager.GetIns().RequestGridOperat(mCardListLocal[newDragItemToScript.UserData.Index].rid, mCardListLocal[newDragItemFromScript.UserData.Index].rid, 0, 0);

        RefPanel();

        // Returns false on every path, including after a swap.
        return false;
    }

    #endregion

    #region 刷新界面

    //更新整个面板信息
    private void RefPanel()
    {
        RefTeamInfo();
        RefLeaderSkill();
        // Called directly here, so no event parameter is passed.
        RefWarcraft(null);
    }

    //刷新队伍信息
    void RefTeamInfo()
    {
        // Only slots below mCardList.Count are redrawn; slots past the team size keep whatever
        // they showed before.
        for (int i = 0; i < mCardList.Count; i++)
        {
            RefSelfCardInfo(i);
        }
    }

    //刷新统领技能信息
    void RefLeaderSkill()
    {
        // The leader grid holds a card rid; if no card matches it, both skill labels keep their
        // previous text.
        NewCardInstanceInfo teamCard = NewBagManager.getInstance().getCard(TeamConfigManager.GetIns().GetLeaderGrid());
        if (teamCard != null)
        {
            NewSkillInfo leaderInfo = NewSkillManager.GetInst().GetSkill(teamCard.chiefSkillID);

            if (leaderInfo != null)
            {
                mSelfLeaderSkill.text = leaderInfo.GetSkillNameWithColor();
                mSelfLeaderSkillDes.text = leaderInfo.mSkillContent;
            }
            else
            {
                // A leader card without a known chief skill shows the NullLeadSkill text and an
                // empty description.
                mSelfLeaderSkill.text = UIHelper.GetString(ErrCodeEnum.NullLeadSkill);
                mSelfLeaderSkillDes.text = string.Empty;
            }
        }
    }

    //刷新战法
    void RefWarcraft(MsgEventParam parma)
    {
        // Runs both from RefPanel and as the UIMsg_WarcraftCountChange handler, and refreshes the
        // grid count before WarcraftGrid is read.
        TeamConfigManager.GetIns().SetUsingWarcraftGridNum();
        TeamConfigManager.WarcraftInfo[] warcraftGrid = TeamConfigManager.GetIns().WarcraftGrid;
        // Slot i of mWarcraftList, mWarcraftAmountList and mFadeSpriteList mirrors grid entry i,
        // so these lists need at least WarcraftGrid.Length entries.
        for (int i = 0; i < warcraftGrid.Length; i++)
        {
            Assets.Script.Item.Model.BaseItem itemInfo = Assets.Script.Item.ItemManager.getInstance().getItemTemplate(warcraftGrid[i].nWarcraftId);
            WarcraftManager.WarcraftInfo mInfo = WarcraftManager.GetInst().GetWarcraftInfo(warcraftGrid[i].nWarcraftId);
            // Only war-type items fill a slot; anything else, including an id with no template,
            // gives an empty, faded slot that cannot be dragged.
            if (itemInfo != null && itemInfo.itemType == Assets.Script.Item.ItemType.ItemType_War)
            {
                mWarcraftList[i].SetShowHead(itemInfo.nImage);
                // A grid count of 3 displays as x3.
                mWarcraftAmountList[i].text = "x" + warcraftGrid[i].nNum.ToString();
                //判断战法类型 是否遮罩
                if (!mInfo.m_MatchingTaskTypeList.Contains(Assets.Script.Common.BattleReason.Battle_ForBoss))
                {
                    // A warcraft whose task types do not include Battle_ForBoss keeps its sprite
                    // name but is redrawn from the gray atlas.
                    UISprite mSprite = mWarcraftList[i].mHead.GetComponent<UISprite>();

                    UIHelper.SetSprite(mSprite, "NewUI/Atlas/bingfa_hui", mSprite.spriteName);
                   
                }
                mFadeSpriteList[i].gameObject.SetActive(false);
                UIEffectHelper.getInstance().DelFadeOut(mFadeSpriteList[i]);
                // Dragging is turned on here, but RegisterDragEvent still blocks it while a newbie
                // guide is running.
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
            UIEventListener.Get(mWarcraftList[i].gameObject).onClick = OnClickWarcraftBtn;
        }
    }

    //刷新队伍信息
    void RefSelfCardInfo(int index)
    {
        NewCardInstanceInfo cardInstance = mCardList[index];
        mImageList[index].material = null;
        ResourceManager.GetIns().SetImage(cardInstance.tempelateInfo.mZhengfaiconID, mImageList[index], ResUse.EmNormal);
        mCardInfoList[index].setInfo(
            UIHelper.GetCardCounty(cardInstance.tempelateInfo),
            cardInstance.tempelateInfo.mProfession);
        mNameList[index].text = cardInstance.tempelateInfo.mCardName;
        mLevelList[index].text = cardInstance.Level.ToString();
        SetKuang(cardInstance.tempelateInfo, mBackKuangList[index]); //改变卡牌品质框

        // These GameObject tests use Unity's conversion to bool, which is false for null or
        // destroyed objects, so each marker is optional per slot.
        if (mLeaderMarkList[index])
        {
            // The leader mark is shown only for the card whose rid equals the leader grid value.
            mLeaderMarkList[index].SetActive(cardInstance.rid == TeamConfigManager.GetIns().GetLeaderGrid());
        }

        if (mWaitBtnList[index])
        {
            // Every filled slot hides its wait button and shows the gray variant below.
            mWaitBtnList[index].SetActive(false);
        }

        if (mWaitGrayBtnList[index])
        {
            mWaitGrayBtnList[index].SetActive(true);
        }
    }

    //根据卡牌信息改变卡牌框
    protected void SetKuang(NewCardInfo cardInfo, UISprite mKuang)
    {
        if (cardInfo == null || mKuang == null)
        {
            return;
        }

        string mKuangStr = string.Empty;

        // The frame sprite name comes from the card's mReliveMax, cast to E_CardReliveMax.
        mKuangStr = UIHelper.SetHeadFrameSprite((E_CardReliveMax)cardInfo.mReliveMax);
        mKuang.spriteName = mKuangStr;
    }

    #endregion

    #region 战法拖动

    private void RegisterDragEvent(int index, bool isCanDrag)
    {
        // Gets the drag item and user data components or adds them, so a slot works even if they
        // were not set up in the scene.
        NewDragItem mDragItem = mWarcraftList[index].GetComponent<NewDragItem>();
        if (null == mDragItem)
        {
            mDragItem = mWarcraftList[index].gameObject.AddComponent<NewDragItem>();
        }
        // Each handler is removed before it is added, so repeated RefWarcraft calls keep exactly
        // one subscription per event.
        mDragItem.EvnClickItem -= OnClickWarcraftBtn;
        mDragItem.EvnClickItem += OnClickWarcraftBtn;
        mDragItem.EvnDragItemDrop -= OnWarcaraftItemDrop;
        mDragItem.EvnDragItemDrop += OnWarcaraftItemDrop;
        mDragItem.EvnIsDropable -= OnIsWarcraftDropWillFinish;
        mDragItem.EvnIsDropable += OnIsWarcraftDropWillFinish;

        if (isCanDrag)
        {
            // A slot that could be dragged still stays fixed while a newbie guide is running.
            mDragItem.IsDragable = !NewhandLeadManager.GetInstance().IsNewhandLeading();
        }
        else
        {
            mDragItem.IsDragable = false;
        }
        mDragItem.DragItemType = NewDragItem.EDragItemType.EmWarcraftBook;
        mDragItem.EvnDraging -= OnWarcraftDraging;
        mDragItem.EvnDraging += OnWarcraftDraging;

        UIUserData mUserData = mWarcraftList[index].GetComponent<UIUserData>();
        if (null == mUserData)
        {
            mUserData = mWarcraftList[index].gameObject.AddComponent<UIUserData>();
        }
        // The slot index is stored in fData and cast back to int when a drop happens.
        mUserData.fData = index;
    }

    private bool OnWarcaraftItemDrop(GameObject from, GameObject to)
    {
        // Passing null resets every slot's scale without highlighting any slot, and this happens
        // before the early return.
        OnWarcraftDraging(null);
        if (from == null || to == null)
        {
            return false;
        }
        int mFromIndex = (int)from.GetComponent<UIUserData>().fData;
        int mToIndex = (int)to.GetComponent<UIUserData>().fData;
        // Sends the source and target slot indices, with a fixed middle argument of 1.
        TeamConfigManager.GetIns().RequestWarcraftEquip(mFromIndex, 1, mToIndex);
        // Returns false on every path, like the hero drop.
        return false;
    }

    private GameObject OnIsWarcraftDropWillFinish(GameObject go, Vector3 dropPos)
    {
        // Returns the first warcraft slot other than the dragged one whose box, as tested by
        // CheckIsDropable, contains the drop point; returns null if there is none.
        for (int i = 0; i < mWarcraftList.Count; i++)
        {
            if (go != mWarcraftList[i].gameObject && CheckIsDropable(mWarcraftList[i].gameObject, dropPos))
            {
                return mWarcraftList[i].gameObject;
            }
        }
        return null;
    }

    private void OnWarcraftDraging(GameObject dragGo)
    {
        // Unlike the hero version, every slot whose box contains the touch point is enlarged by
        // 0.1 per axis; a null dragGo only resets the scales.
        for (int i = 0; i < mWarcraftList.Count; i++)
        {
            if (mWarcraftList[i].transform.localScale != Vector3.one)
            {
                mWarcraftList[i].transform.localScale = Vector3.one;
            }
            if (dragGo != null)
            {
                if (CheckIsDropable(mWarcraftList[i].gameObject, UICamera.currentTouch.pos))
                {
                    mWarcraftList[i].transform.localScale = new Vector3(mWarcraftList[i].transform.localScale.x + 0.1f,
                        mWarcraftList[i].transform.localScale.y + 0.1f, mWarcraftList[i].transform.localScale.z + 0.1f);
                }
            }
        }
    }

    private bool CheckIsDropable(GameObject aimObject, Vector3 dropPos)
    {
        // Uses the same inclusive half-size box test as OnIsDropable; a target without a
        // BoxCollider is never a drop target.
        BoxCollider mBoxCollider = aimObject.GetComponent<BoxCollider>();
        if (mBoxCollider != null)
        {
            Vector2 mScreenPos = UICamera.currentCamera.WorldToScreenPoint(aimObject.transform.position);
            Vector2 mLeftTop = new Vector2(mScreenPos.x - mBoxCollider.size.x / 2, mScreenPos.y - mBoxCollider.size.y / 2);
            Vector2 mRightDown = new Vector2(mScreenPos.x + mBoxCollider.size.x / 2, mScreenPos.y + mBoxCollider.size.y / 2);
            if (dropPos.x >= mLeftTop.x && dropPos.y >= mLeftTop.y && dropPos.x <= mRightDown.x && dropPos.y <= mRightDown.y)
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    #endregion
}
