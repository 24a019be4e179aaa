/*
 * Shows one main card with its three deputy slots and lets the player fill, change or clear them.
 * refSecondHero draws the main card's stats, then refSeconHeroInfo and RefreshRelationData draw
 * the slots and the relation bonuses. Clicking a slot opens the StrengthBag popup with a filtered,
 * sorted list of 20 cards per page, and the popup's OK callback sends an assign or clear request
 * through TeamConfigManager. onClickAllOff instead requests the highest-scoring candidate for each
 * empty slot. Shared state is curCardInfo, the slot index curSecondHero, filterHeroList, and the
 * static mLastSecondCardInfo, which outlives disabling so OnEnable and the refresh event can
 * redraw the last card.
 */
using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;
using System;
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.Bag;
using assets.script.bag;
using Assets.Script.Controls.NewUICode;
using Assets.Script.Controls.NewUICode.TeamContent;
using Assets.Script.CombatSystem;

public class UISecondHero : UIPopupBase {

    public UILabel mLeader;
    public UILabel mFighting;
    public UILabel mName;
    public Assets.Script.Controls.NewUICode.UICoumon.UICardTypeInfo m_countrySprite;
    
    public UILabel mHeroHp;
    public UILabel mHeroAttack;
    public UILabel mHeroSpeed;
    public UILabel mHeroLevel;
    public UITexture mImg;
    public UILabel[] secondHeroNameList;
    public UILabel[] secondHeroEffList;
    public GameObject[] secondFlagList;
    public GameObject mBtnAllOff;
    public GameObject mBackBtn;
    public NewCardInstanceInfo curCardInfo = null;
    /// <summary>
    /// Slot index (0 to 2) of the deputy being edited; it is set in onClickBtn and read by
    /// onSelectSecondHero.
    /// </summary>
    private int curSecondHero = 0;
    public GameObject mStarBar;

    public List<UILabel> mNameList = new List<UILabel>();
    public List<UILabel> mInfo = new List<UILabel>();
    public List<GameObject> mBtnList = new List<GameObject>();
    public List<UIHero> heroList = new List<UIHero>();

    /// <summary>
    /// Eligible candidates for the slot being edited, built by FilterHeroList; OnShowPage and
    /// GetCardByPage page through it, so it must be set before the first page is shown.
    /// </summary>
    private List<NewCardInstanceInfo> filterHeroList = null;

    private bool[] bStartEffect = new bool[3];



    void Awake()
    {
        m_UIType = GameUIType.SecondHero;
    }

    void Start()
    {
        UIEventListener.Get(mBackBtn).onClick = this.onClickBack;
        foreach (GameObject temp in mBtnList)
        {
            // Every slot button shares onClickBtn, which tells the buttons apart through
            // UIButtonIndex.
            UIEventListener.Get(temp).onClick = this.onClickBtn;
        }
        UIEventListener.Get(mBtnAllOff).onClick = onClickAllOff;

        for (int i = 0; i < 3; i++)
        {
            bStartEffect[i] = false;
            // Slot flags start hidden; RefreshRelationData shows them for slots whose relation is
            // met.
            secondFlagList[i].SetActive(false);
        }
    }

	/// <summary>
	/// Static, so the last main card shown is kept across disable and enable; OnEnable and
	/// RefreshSecondHeroByMsg redraw from it.
	/// </summary>
	public static NewCardInstanceInfo mLastSecondCardInfo =null;
    void OnEnable()
    {
        // Each subscription is paired with a removal in OnDisable, so a disabled panel receives no
        // refresh events.
        UITeamFormation.Evn_RefSecondRole += refSecondHero;
        TeamConfigManager.Evn_RefSecondHero += RefreshSecondHeroByMsg;
		if (mLastSecondCardInfo != null) {
			refSecondHero(mLastSecondCardInfo);
		}
    }

    void OnDisable()
    {
        UITeamFormation.Evn_RefSecondRole -= refSecondHero;
        TeamConfigManager.Evn_RefSecondHero -= RefreshSecondHeroByMsg;
    }

    void Update()
    {
        
    }

    public void refSecondHero(NewCardInstanceInfo cardInfo)
    {
        // IsVisible comes from UIPopupBase; a call made while hidden is dropped, and its card is
        // not recorded as current.
        if(!IsVisible)
        {
            return;
        }

        mFighting.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd()+"";
        // Leader text reads as used/maximum, for example 35/60.
        mLeader.text = TeamConfigManager.GetIns().GetTeamLeader() + "/" + CharacterManager.GetInst().GetCharacterInfo().mMaxLeader;

        TeamConfigManager.GridInfo mGridInfo = TeamConfigManager.GetIns().GetGridInfo(cardInfo.rid);
        // Stat labels are refreshed only for a card with a grid entry; otherwise they keep the
        // previous card's text.
        if (mGridInfo != null)
        {
            mHeroHp.text = cardInfo.GetCardInstanceActualHpWithColor(false);
            mHeroAttack.text = cardInfo.GetCardInstanceActualATKWithColor(false);
            mHeroSpeed.text = cardInfo.GetCardInstanceActualSpeedWithColor(false);
        }
        
        mHeroLevel.text = cardInfo.Level.ToString();
		
        // Takes the ten-thousands digit of the card id: 123456 / 10000 = 12, and 12 % 10 = 2.
        int m_cardquality = cardInfo.tempelateInfo.mCardID / 10000 % 10;
		m_countrySprite.setInfo(m_cardquality,cardInfo.tempelateInfo.mProfession);
        mName.text =  cardInfo.tempelateInfo.mCardName;
        curCardInfo = cardInfo;
		mLastSecondCardInfo = curCardInfo;
        setImg(mImg, cardInfo.tempelateInfo.mImageID);
        int nStar = UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID, false);
        int nStarMax = UIHelper.GetCardStarMax(cardInfo.tempelateInfo.mCardID);
        UIHelper.SetStarBar(mStarBar, nStar, nStarMax);
        //更新副将显示
        refSeconHeroInfo();
    }

    public void updateSecondHero(NewCardInstanceInfo cardInfo)
    {
        if (cardInfo == null || curCardInfo == null)
        {
            return;
        }

        // Only an update to the card currently shown triggers a redraw; updates for other cards
        // are ignored.
        if (cardInfo.rid != curCardInfo.rid)
        {
            return;
        }

        refSecondHero(cardInfo);
    }

    public void refSeconHeroInfo()
    {
        // Slots and relation labels are drawn only while the main card is still in the bag.
        NewCardInstanceInfo leader = NewBagManager.getInstance().getCard(curCardInfo.rid);
        if (leader != null)
        {
            TeamConfigManager.GridInfo mGridInfo = TeamConfigManager.GetIns().GetGridInfo(curCardInfo.rid);
            if (mGridInfo != null)
            {
                int i = 0;
                long[] array = mGridInfo.RelativeCardsID;
                // Slot i follows RelativeCardsID order, and an id with no card in the bag empties
                // its slot; heroList needs one entry per id.
                for (int j = 0; j < array.Length; j++)
                {
                    int nSecondId = (int)array[j];
                    NewCardInstanceInfo card = NewBagManager.getInstance().getCard(nSecondId);
                    if (card != null)
                    {
                        SelectSecondHero(i, card);
                    }
                    else
                    {
                        setHeroNull(i);
                    }
                    i++;
                }
            }
            // Runs even without a grid entry, so relation labels refresh whenever the main card is
            // in the bag.
            RefreshRelationData(curCardInfo);
        }
    }

    //刷新天时地利人和
    private void RefreshRelationData(NewCardInstanceInfo info)
    {
        // Buckets the main card's relations by the related card's profession into the three slot
        // positions (2 to slot 0, 5 to slot 1, 1 to slot 2); if two relations share a profession,
        // the later one wins.
        List<RelationInfo> mList = RelationManager.GetInst().GetRelationList(UIHelper.GetCardIdWhitchHaveFuJiang(info.tempelateInfo.mCardID));
        RelationInfo[] arr = new RelationInfo[3];
        foreach(RelationInfo temp in mList)
        {
            NewCardInfo card = NewCardManager.GetInst().GetCard(temp.mRelationID);
            if(card.mProfession == 2)
            {
                arr[0] = temp;
            }
            if (card.mProfession == 5)
            {
                arr[1] = temp;
            }
            if (card.mProfession == 1)
            {
                arr[2] = temp;
            }
        }

        for (int i = 0; i < arr.Length; i++)
        {
            // A slot is lit only when the deputy assigned to it has the same base card id as the
            // relation's card; its text and matching stat label then turn green and its flag
            // shows, otherwise both turn grey.
            NewCardInfo card = NewCardManager.GetInst().GetCard(arr[i].mRelationID);
            secondHeroNameList[i].text = card.mCardName;
            NewCardInstanceInfo temp = NewBagManager.getInstance().getCard(info.secondHero[i]);
            if(temp != null && UIHelper.GetCardID(temp.tempelateInfo.mCardID) == UIHelper.GetCardID(arr[i].mRelationID))
            {
                // The percentage is mAddProperty as stored, so a relation of 20 ends the label
                // with 20%.
                secondHeroEffList[i].text = "[00ff00]"+ UIHelper.GetString(ErrCodeEnum.ResultBeBetter, new string[] { card.mCardName }) + arr[i].mAddProperty + "%[-]";

                if (i == 0)
                {
                    mHeroHp.text = mHeroHp.text;
                    mHeroHp.color = Color.green;
                }
                else if (i == 1)
                {
                    mHeroAttack.text = mHeroAttack.text;
                    mHeroAttack.color = Color.green;
                }
                else
                {
                    mHeroSpeed.text = mHeroSpeed.text;
                    mHeroSpeed.color = Color.green;

                }

                secondFlagList[i].SetActive(true);
            }
            else
            {
                secondHeroEffList[i].text = "[646464]" + UIHelper.GetString(ErrCodeEnum.ResultBeBetter, new string[] { card.mCardName }) + arr[i].mAddProperty + "%[-]";
                if (i == 0)
                {
                    mHeroHp.text = mHeroHp.text;
                    mHeroHp.color = Color.gray;
                }
                else if (i == 1)
                {
                    mHeroAttack.text = mHeroAttack.text;
                    mHeroAttack.color = Color.gray;
                }
                else
                {
                    mHeroSpeed.text = mHeroSpeed.text;
                    mHeroSpeed.color = Color.gray;

                }
            }

        }
    }

    public void onClickBtn(GameObject sender)
    {
        // UIButtonIndex on the pressed button gives the slot index, 0 to 2.
        UIButtonIndex btnIndex = sender.GetComponent<UIButtonIndex>();
        if (btnIndex != null)
        {
            curSecondHero = btnIndex.Index;
            UIManager.GetIns().ShowUI(GameUIType.StrengthBag);
            UIStrengthBag bagScript = (UIStrengthBag)UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>();
            bagScript.showStrengthCardBag();

            // Must come before OnShowPage(1), which reads filterHeroList.Count and pages through
            // the list.
            filterHeroList = FilterHeroList(btnIndex.Index);

            bagScript.setItemType(UIItem.EItemType.EItemType_SecondHero);
            bagScript.clearSelect();
            bagScript.setNeedCount(1);
            OnShowPage(1);
            // The slot's current deputy, if any, starts selected in the popup, so confirming
            // without a change is recognised as the same card.
            NewCardInstanceInfo mCardHeroInfo = NewBagManager.getInstance().getCard(curCardInfo.secondHero[btnIndex.Index]);
            if (mCardHeroInfo != null)
            {
                bagScript.addSelectCard(mCardHeroInfo);
				bagScript.mLastSelectId = mCardHeroInfo.rid;
            }
            bagScript.registerShowPage(OnShowPage);
            // The OK callback receives the popup's selection; the needed count was set to 1 above.
            bagScript.registerOKBtn(onSelectSecondHero);  
        }
    }

    public void OnShowPage(int page)
    {
        // Asks the popup to draw the requested page of filterHeroList and passes the full list
        // size as the total.
        UIStrengthBag mUIStrength = (UIStrengthBag)UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        int nMaxCount = NewBagManager.getInstance().getMaxItemCount();//最大背包数量
        List<NewCardInstanceInfo> cardList = GetCardByPage(page);
        mUIStrength.ReflushItemList(cardList, page, filterHeroList.Count);
    }

    //选择副将成功
    protected void onSelectSecondHero(List<NewCardInstanceInfo> cardList)
    {
        if(curCardInfo == null)
        {
            return;
        }

        // Only the first selected card is used; an empty selection means the player cleared the
        // slot.
        if (cardList.Count > 0)
        {
            NewCardInstanceInfo mCardHeroInfo = cardList[0];
            // Choosing the deputy the slot already holds sends nothing and only logs.
            if (curCardInfo.secondHero[curSecondHero] != mCardHeroInfo.rid)
            {
                heroList[curSecondHero].mIsPlayEffect = true;
                // Slot positions are 7 plus the slot index, so slots 0, 1 and 2 go to 7, 8 and 9,
                // matching onClickAllOff; mIsPlayEffect makes the slot play its effect the next
                // time it is filled.
                TeamConfigManager.GetIns().RequestGridSecondHero(mCardHeroInfo.rid, curCardInfo.rid, 7 + curSecondHero);
            }
            else
            {
                UIDebug.Log("相同的卡牌", UIDebugLogType.Debug);
            }
        }
        else
        {
            TeamConfigManager.GridInfo mGridInfo = TeamConfigManager.GetIns().GetGridInfo(curCardInfo.rid);
            if (mGridInfo != null)
            {
                // A clear is requested only if the grid still lists a bag card in that slot.
                NewCardInstanceInfo mOldCardInfo = NewBagManager.getInstance().getCard(mGridInfo.RelativeCardsID[curSecondHero]);
                if (mOldCardInfo != null)
                {
                    // Clearing uses a 1-based slot number, so slot 0 is sent as 1, unlike the
                    // 7-based position used to assign.
                    TeamConfigManager.GetIns().RequestClearSecondHero(curCardInfo.rid, curSecondHero + 1);
                }
            }
        }
		// Returns to this panel whether or not a request was sent.
		UIManager.GetIns().ShowUI(GameUIType.SecondHero);
    }

    protected void SelectSecondHero(int secondHero, NewCardInstanceInfo cardInfo)
    {
        // setEmpty first turns off every indicator, because setContent only switches on the ones
        // for the new card.
        heroList[secondHero].setEmpty();
        heroList[secondHero].setContent(cardInfo, secondHero, false);
    }

    public void setHeroNull(int index)
    {
        heroList[index].setEmpty();
    }

    //设置图片
    public void setImg(UITexture uiTexture, int nImgId)
    {
        UIHelper.SetRoleTexture(uiTexture, nImgId);
    }

    public void onClickBack(GameObject sender)
    {
		UIManager.GetIns().ShowUI(GameUIType.TeamFirst);
    }

    void RefreshSecondHeroByMsg()
    {
        refSecondHero(mLastSecondCardInfo);
    }

    void onClickAllOff(GameObject go)
    {
        // With all three slots filled nothing is requested; the filled slots just replay their
        // effect.
        if(curCardInfo.secondHero[0] != 0 && curCardInfo.secondHero[1] != 0 && curCardInfo.secondHero[2] != 0)
        {
            foreach(UIHero temp in heroList)
            {
                if(temp.mCardInfo != null)
                {
                    temp.PlayEffect();
                }
            }
            return;
        }
        

        NewCardInstanceInfo mCardHeroInfo = null;
        NewCardInstanceInfo mCardHeroInfo1 = null;
        NewCardInstanceInfo mCardHeroInfo2 = null;
        // Each empty slot gets the best candidate of its soldier type (slot 0 Infantry, slot 1
        // Archer, slot 2 Rider), sent to positions 7, 8 and 9.
        if (curCardInfo.secondHero[0] == 0)
        {
            mCardHeroInfo = GetBestSecondHero(UIHelper.EmSoldierType.Infantry);
            if(mCardHeroInfo != null)
            {
                heroList[0].mIsPlayEffect = true;
                TeamConfigManager.GetIns().RequestGridSecondHero(mCardHeroInfo.rid, curCardInfo.rid, 7);
            }
        }
        if (curCardInfo.secondHero[1] == 0)
        {
            mCardHeroInfo1 = GetBestSecondHero(UIHelper.EmSoldierType.Archer);
            if (mCardHeroInfo1 != null)
            {
                heroList[1].mIsPlayEffect = true;
                TeamConfigManager.GetIns().RequestGridSecondHero(mCardHeroInfo1.rid, curCardInfo.rid, 8);
            }
        }
        if (curCardInfo.secondHero[2] == 0)
        {
            mCardHeroInfo2 = GetBestSecondHero(UIHelper.EmSoldierType.Rider);
            if (mCardHeroInfo2 != null)
            {
                heroList[2].mIsPlayEffect = true;
                TeamConfigManager.GetIns().RequestGridSecondHero(mCardHeroInfo2.rid, curCardInfo.rid, 9);
            }
        }
        // When no empty slot found a candidate, an error is shown and no effect flags are set.
        if (mCardHeroInfo == null && mCardHeroInfo1 == null && mCardHeroInfo2 == null)
        {           
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoUsedCard, DialogType.Error);
            return;
        }
        // Arms the effect flag on every slot, so each slot plays its effect the next time
        // setContent fills it.
        foreach (UIHero temp in heroList)
        {
            temp.mIsPlayEffect = true;
        }
    }

    //筛选出可用的副将
    private List<NewCardInstanceInfo> FilterHeroList(int nBtnIdx)
    {
        // Slot index maps to a profession value: 0 to 2, 1 to 5 and 2 to 1; any other index leaves
        // 0.
        int nSoldierType =0;
        if (nBtnIdx == 0)
        {
            nSoldierType = 2;
        }
        else if (nBtnIdx == 1)
        {
            nSoldierType = 5;
        }
        else if (nBtnIdx == 2)
        {
            nSoldierType = 1;
        }

        List<NewCardInstanceInfo> canUseSecondHeroList = new List<NewCardInstanceInfo>();
        List<NewCardInstanceInfo> allCardList = new List<NewCardInstanceInfo>();
        allCardList.AddRange(NewBagManager.getInstance().AllCardList.Values);
        // Works on a copy of the bag's values; each eligible card gets mIsUse and a description of
        // its share, for example 70% for a relation with mAddProperty 20 and 50% with no relation.
        for (int i = allCardList.Count - 1; i >= 0; --i)
        {
            if (IsUseSecondHero(allCardList[i], curCardInfo,(UIHelper.EmSoldierType)nSoldierType))
            {
                RelationInfo temp = IsSugGestSecondHero(allCardList[i], curCardInfo);
                if (temp != null)
                {
                    allCardList[i].mSecondHeroDesc = "[00ff00]" + UIHelper.GetString(ErrCodeEnum.DeputyCard, new string[] { GetAddPer(temp) + "%" }) + "[-]";
                    allCardList[i].mIsUse = true;
                }
                else
                {
                    allCardList[i].mIsUse = false;
                    allCardList[i].mSecondHeroDesc = "[ffffff]" + UIHelper.GetString(ErrCodeEnum.DeputyCard, new string[] { GetAddPer(temp) + "%" }) + "[-]";
                }
                
                // Ineligible cards are dropped; eligible ones are collected in reverse bag order
                // until the sort below.
                canUseSecondHeroList.Add(allCardList[i]);
            }
        }
        // 增加排序，选中 > 可用 > 状态 > 星级 > 等级 > RID排序
        BagCardSort heroCardSort = new BagCardSort();
        int nOldId = 0;
        // Marks as selected the candidate already assigned to this main card in a slot of the same
        // profession, so the sort puts it first.
        foreach(long temp in curCardInfo.secondHero)
        {
            nOldId = (int)temp;
            NewCardInstanceInfo tempCardInstance = NewBagManager.getInstance().getCard(nOldId);
            if (tempCardInstance != null && tempCardInstance.tempelateInfo.mProfession == nSoldierType)
            {
                foreach (NewCardInstanceInfo heroInfo in canUseSecondHeroList)
                {
                    heroInfo.mIsSelect = false;
                    if (heroInfo.rid == nOldId)
                    {
                        heroInfo.mIsSelect = true;
                    }
                }
            }
        }
        

        heroCardSort.addSortParam(SortType.SortType_Select);
        heroCardSort.addSortParam(SortType.SortType_ISUse);
        heroCardSort.addSortParam(SortType.SortType_StatusUp);
        heroCardSort.addSortParam(SortType.SortType_StarDown);
        heroCardSort.addSortParam(SortType.SortType_LevelDown);
        heroCardSort.addSortParam(SortType.SortType_IDUp);
        canUseSecondHeroList.Sort(heroCardSort);
        return canUseSecondHeroList;
    }

    //筛选在显示页的NewCardInstanceInfo
    private List<NewCardInstanceInfo> GetCardByPage(int page)
    {
        List<NewCardInstanceInfo> tempList = new List<NewCardInstanceInfo>();
        // Pages are 1-based with 20 cards each: with 45 cards, page 3 covers indices 40 to min(59,
        // 44) = 44; an empty list or a page past the end yields no items.
        int nStartIndex = (page - 1) * 20;
        int nEndIndex = page * 20 - 1;
        nEndIndex = nEndIndex < filterHeroList.Count ? nEndIndex : filterHeroList.Count - 1;
        for (int i = nStartIndex; i <= nEndIndex; ++i)
        {
            tempList.Add(filterHeroList[i]);
        }
        return tempList;
    }

    private NewCardInstanceInfo GetBestSecondHero(UIHelper.EmSoldierType soldierType)
    {
        List<NewCardInstanceInfo> allCardList = new List<NewCardInstanceInfo>();
        allCardList.AddRange(NewBagManager.getInstance().AllCardList.Values);
        NewCardInstanceInfo mBestHerothis = null;
        int nMaxValue = 0;
        // A card's score is its base stat at its level (Hp for Infantry, Attack for Archer, Speed
        // for Rider) times its share; Hp 1000 with a relation of 20 gives 1000 * 0.7 = 700.
        for (int i = allCardList.Count, j = 0; j < i; ++j)
        {
            if (IsUseSecondHero(allCardList[j], curCardInfo, soldierType))
            {
                float mInherticeScale = (float)GetAddPer(IsSugGestSecondHero(allCardList[j], curCardInfo)) / 100f;
                int nCoumonValue = 0;
                if (soldierType == UIHelper.EmSoldierType.Infantry)
                {
                    nCoumonValue = (int)(((int)NewCardManager.GetInst().GetNewCardHp(allCardList[j].tempelateInfo.mCardID, allCardList[j].Level)) * mInherticeScale);
                }else if(soldierType == UIHelper.EmSoldierType.Archer)
                {
                    nCoumonValue = (int)(((int)NewCardManager.GetInst().GetNewCardAttack(allCardList[j].tempelateInfo.mCardID, allCardList[j].Level)) * mInherticeScale);
                }else if(soldierType == UIHelper.EmSoldierType.Rider)
                {
                    nCoumonValue = (int)(((int)NewCardManager.GetInst().GetNewCardSpeed(allCardList[j].tempelateInfo.mCardID, allCardList[j].Level)) * mInherticeScale);
                }
                // Strictly greater, so the first card wins a tie and a card scoring 0 is never
                // chosen; null means no candidate scored above 0.
                if (nCoumonValue > nMaxValue)
                {
                    nMaxValue = nCoumonValue;
                    mBestHerothis = allCardList[j];
                }
            }            
        }
        return mBestHerothis;
    }

    private bool IsUseSecondHero(NewCardInstanceInfo secondHero, NewCardInstanceInfo carInfo,UIHelper.EmSoldierType soldierType)
    {        
        int nMainCardStar = UIHelper.GetCardStarMax(carInfo.tempelateInfo.mCardID);
        int nSecondCardStar = UIHelper.GetCardStarMax(secondHero.tempelateInfo.mCardID);
        ArymPosState armyState = NewCardManager.GetInst().GetArmyState(secondHero);
        // A candidate must match the slot's profession, pass the star rule and be free of other
        // duties.
        if (secondHero.tempelateInfo.mProfession == (int)soldierType)
        {
            // Star rule on maximum stars: a main card of 5 or more takes deputies of at most 1,
            // and one of 9 or more takes deputies of at most 5; main 9 with deputy 4 passes, while
            // main 6 with deputy 3 fails.
            if(((nMainCardStar>=5) &&(nSecondCardStar<=1)) ||((nMainCardStar>=9) &&(nSecondCardStar<=5)))
            {
                if (armyState != ArymPosState.APS_BUSY_LEADER && armyState != ArymPosState.APS_BUSY_MAJOR)
                {
                    // A card already serving as a deputy qualifies only if it serves this main
                    // card, so the current deputies stay listed.
                    if (armyState != ArymPosState.APS_BUSY_RELATIVE || secondHero.relative == carInfo.rid)
                    {
                        return true;
                    }
                }
            }
                
        }
        return false;
    }

    private RelationInfo IsSugGestSecondHero(NewCardInstanceInfo secondHero, NewCardInstanceInfo carInfo)
    {
        // Returns the first relation of the main card whose card shares both the candidate's
        // profession and its base card id, or null.
        List<RelationInfo> mList = RelationManager.GetInst().GetRelationList(UIHelper.GetCardIdWhitchHaveFuJiang(carInfo.tempelateInfo.mCardID));
        foreach (RelationInfo temp in mList)
        {
            NewCardInfo card = NewCardManager.GetInst().GetCard(temp.mRelationID);
            if (card.mProfession == secondHero.tempelateInfo.mProfession && UIHelper.GetCardID(secondHero.tempelateInfo.mCardID) == UIHelper.GetCardID(temp.mRelationID))
            {                
                return temp;
            }

        }
        return null;
    }

    private int GetAddPer(RelationInfo relationInfo)
    {
        if(relationInfo != null)
        {
            // Share in percent: a base of 50 plus the relation's mAddProperty, for example 50 + 20
            // = 70.
            return relationInfo.mAddProperty + 50;
        }
        return 50;
    }

}
