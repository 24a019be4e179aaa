/*
 * Shows a main hero's stats, its three best partner relations and the second hero equipped in the
 * slot (attack, HP or speed) picked on screen. It lets the player open a bag to change that hero
 * and raise the slot's stand position level. Enabling the popup subscribes to refresh events and
 * wires the buttons. Every refresh runs RefreshMainData, then RefreshRelationData, then
 * refSeconHeroInfo, which also redraws the stand position and slot buttons. Choosing a slot opens
 * the bag with a filtered, sorted, 20-per-page candidate list; confirming sends a set or clear
 * request and reopens this popup.
 */
using CardGame.Enums;
using Assets.Script.Controls.NewUICode.Bag;
using Assets.Script.Controls.NewUICode.TeamContent;
using Assets.Script.Controls.NewUICode.UICoumon;
using assets.script.bag;
using Assets.Script.Item;
using Assets.Script.Bag;
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.CombatSystem;

public class CUISecondHero : UIPopupBase
{
    public delegate void DelegateRefSecondRole();

    /// <summary>
    /// Values double as array indexes for the slot buttons, RelativeCardsID, secondHero and
    /// secondStandPos, so Attack, HP and Speed must stay 0, 1 and 2.
    /// </summary>
    public enum ESecondHeroType
    {
        TypeNONO = -1,
        TypeAttack = 0,
        TypeHP = 1,
        TypeSpeed = 2,
    }

    public float m_Movedistance = 270f;
    public float m_fMoveTime = 1.5f;

    public GameObject btnLookDetail;

    public GameObject m_TweenPos;

    public UILabel mLabelMainHeroName;
    public UILabel m_LabelMainHeroLeader;
    public UILabel m_LabelMainHeroFight;
    public UILabel m_LabelMainHeroAttack;
    public UILabel m_LabelMainHeroHp;
    public UILabel m_LabelMainHeroSpeed;
    public UILabel m_LabelMainHeroLevel;
    public UILabel m_LabelMainHeroStar;

    public UICardTypeInfo m_SpriteCountry;
    public UITexture m_TextureMainHero;
    public GameObject m_objectStar;

    public UILabel[] m_LabelBestSecondHeroName;
    public UILabel[] m_LabelBestSecondHeroPercent;

    public CUIHeroHead m_SecondHead;
    public CUIButtonMessage m_OnBestSecondHero, m_OnChanageSecondHero, m_OnLevelUp;
    public CUIButtonMessage[] m_OnSecondHeroType;
    public CUIButtonMessage m_OnBack;
    public CUIStandPosition m_StandPosition;
    public Vector3 m_vecLevelUpEffectPosition = Vector3.one;
    private UIImageButton m_ObjectImage;
    public List<UIImageButton> m_ListObjectBtn = new List<UIImageButton>();
    private NewCardInstanceInfo m_curMainHeroInfo;
    private NewCardInstanceInfo m_curSecoHeroInfo;
    private RelationInfo[] m_relationList;
    /// <summary>
    /// Whether the tweened panel is shifted left; OnMovePos flips it on each press.
    /// </summary>
    private bool m_bMove = false;
    /// <summary>
    /// Selected slot; it only changes when refSeconHeroInfo passes its star checks, and it resets
    /// to attack when a different main hero arrives.
    /// </summary>
    private ESecondHeroType m_CurrentType = ESecondHeroType.TypeAttack;
    /// <summary>
    /// Refilled on every RefreshRelationData with the bag card in each of the three slots, which
    /// may be null.
    /// </summary>
    private Dictionary<ESecondHeroType, NewCardInstanceInfo> m_DicBestSecondInfo = new Dictionary<ESecondHeroType, NewCardInstanceInfo>();

    //当前列表  
    List<Assets.Script.Controls.NewUICode.TeamContent.UIHero> heroList = new List<Assets.Script.Controls.NewUICode.TeamContent.UIHero>();
    /// <summary>
    /// Built by FilterHeroList when the bag opens; OnShowPage and GetCardByPage page through it.
    /// </summary>
    List<NewCardInstanceInfo> filterHeroList;

    /// <summary>
    /// Pointed at this popup's RefAllInfo on every enable, so other code can ask for a full
    /// refresh.
    /// </summary>
    public static DelegateRefSecondRole Evn_RefSecondRole;

    private bool m_bFirstOpen;

    void Awake()
    {
        UIEventListener.Get(btnLookDetail).onClick = OnClickLookDetail;
        m_bFirstOpen = true;
        // The first slot button is the starting highlighted one, so the list needs at least one
        // entry.
        m_ObjectImage = m_ListObjectBtn[0];
    }

    void OnEnable()
    {
        Evn_RefSecondRole = RefAllInfo;
        RefAllInfo();
    }

    void OnClickLookDetail(GameObject obj)
    {
        UIPopupErrorManager.GetInst().OpenAwardDetail(4200002, 1, AwardType.Item, 0);
    }

    void RefAllInfo()
    {
        // This runs on every enable and every external refresh, so handlers can be added more than
        // once; the TeamConfigManager one is removed before it is added, and OnDisable removes both.
        UITeamFormation.Evn_RefSecondRole += refSecondHero;
        TeamConfigManager.Evn_RefSecondHero -= RefreshSecondHeroByMsg;
        TeamConfigManager.Evn_RefSecondHero += RefreshSecondHeroByMsg;
        if (m_curMainHeroInfo != null)
        {
            refSecondHero(m_curMainHeroInfo);
        }
        // Buttons are bound by position, so m_OnSecondHeroType must hold the attack, HP and speed
        // buttons in that order.
        m_OnSecondHeroType[0].Finish = OnAddAttack;
        m_OnSecondHeroType[1].Finish = OnAddHP;
        m_OnSecondHeroType[2].Finish = OnAddSpeed;
        m_OnBestSecondHero.Finish = OnMovePos;
        m_OnChanageSecondHero.Finish = onClickBtn;
        m_OnBack.Finish = OnBack;
        m_OnLevelUp.Finish = OnLevelUp;
    }

    void OnDisable()
    {
        UITeamFormation.Evn_RefSecondRole -= refSecondHero;
        TeamConfigManager.Evn_RefSecondHero -= RefreshSecondHeroByMsg;
    }

    public void refSecondHero(NewCardInstanceInfo cardInfo)
    {
        // Event-driven refreshes are ignored while the popup is hidden.
        if (!IsVisible)
        {
            return;
        }
        // A new main hero starts on the attack slot; the same hero keeps the slot the player
        // chose.
        if (m_curMainHeroInfo != cardInfo)
        {
            m_curMainHeroInfo = cardInfo;
            m_CurrentType = ESecondHeroType.TypeAttack;
        }
        RefreshMainData(cardInfo);
        RefreshRelationData(cardInfo);
        refSeconHeroInfo(cardInfo, m_CurrentType, false);
    }

    void RefreshSecondHeroByMsg()
    {
        refSecondHero(m_curMainHeroInfo);
    }

    void RefreshMainData(NewCardInstanceInfo cardInfo)
    {
        m_LabelMainHeroFight.text = TeamConfigManager.GetIns().GetTeamFightAfterAdd().ToString();

        m_LabelMainHeroLeader.text = TeamConfigManager.GetIns().GetTeamLeader() + "/" + CharacterManager.GetInst().GetCharacterInfo().mMaxLeader;

        TeamConfigManager.GridInfo tempInfo = TeamConfigManager.GetIns().GetGridInfo(cardInfo.rid);
        // Stats with color are only written when the hero sits in a team grid; otherwise the
        // labels keep their last values.
        if (tempInfo != null)
        {
            m_LabelMainHeroHp.text = cardInfo.GetCardInstanceActualHpWithColor();
            m_LabelMainHeroAttack.text = cardInfo.GetCardInstanceActualATKWithColor();
            m_LabelMainHeroSpeed.text = cardInfo.GetCardInstanceActualSpeedWithColor();
        }

        m_LabelMainHeroLevel.text = cardInfo.Level.ToString();

        // Takes the fifth digit from the right of the card id, e.g. 123457 / 10000 = 12, 12 % 10 =
        // 2.
        int cardIDZ = cardInfo.tempelateInfo.mCardID / 10000 % 10;
        m_SpriteCountry.setInfo(cardIDZ, cardInfo.tempelateInfo.mProfession);

        mLabelMainHeroName.text = cardInfo.tempelateInfo.mCardName;
        UIHelper.SetRoleTexture(m_TextureMainHero, cardInfo.tempelateInfo.mImageID, ResUse.EmNormal);

        // The shown star count is one more than GetCardStar returns.
        m_LabelMainHeroStar.text = (UIHelper.GetCardStar(cardInfo.tempelateInfo.mCardID) + 1).ToString();
    }

    void RefreshRelationData(NewCardInstanceInfo info)
    {
        List<RelationInfo> relationList = RelationManager.GetInst().GetRelationList(UIHelper.GetCardIdWhitchHaveFuJiang(info.tempelateInfo.mCardID));

        // Relations are bucketed by mRelationPos 0–2; a later relation with the same position
        // replaces an earlier one and other positions are skipped.
        RelationInfo[] m_relationRefresh = new RelationInfo[3];
        foreach (RelationInfo relation in relationList)
        {
            if (relation.mRelationPos == 1)
            {
                m_relationRefresh[1] = relation;
            }
            if (relation.mRelationPos == 0)
            {
                m_relationRefresh[0] = relation;
            }
            if (relation.mRelationPos == 2)
            {
                m_relationRefresh[2] = relation;
            }
        }
        m_relationList = m_relationRefresh;

        // Every slot is read through mRelationID, so this relies on each position 0–2 having a
        // relation.
        for (int i = 0; i < m_relationRefresh.Length; i++)
        {
            NewCardInfo tempCardInfo = NewCardManager.GetInst().GetCard(m_relationRefresh[i].mRelationID);
            m_LabelBestSecondHeroName[i].text = tempCardInfo.mCardName;
            // A name is gray unless the main hero reports that slot as holding its best second
            // hero.
            if (!m_curMainHeroInfo.IsBestSecondHero(i))
            {
                m_LabelBestSecondHeroName[i].color = Color.gray;
            }
            else
            {
                m_LabelBestSecondHeroName[i].color = Color.white;
            }
            NewCardInstanceInfo tempSecondInfo = NewBagManager.getInstance().getCard(info.secondHero[i]);
            m_DicBestSecondInfo[(ESecondHeroType)i] = tempSecondInfo;
            if (tempSecondInfo != null && UIHelper.GetCardID(tempSecondInfo.tempelateInfo.mCardID) == UIHelper.GetCardID(m_relationRefresh[i].mRelationID))
            {
                m_LabelBestSecondHeroPercent[i].text = "+" + (m_relationRefresh[i].mAddProperty).ToString() + "%";
            }
            else
            {
                m_LabelBestSecondHeroPercent[i].text = "+" + (m_relationRefresh[i].mAddProperty).ToString() + "%";
            }
        }
    }

    void refSeconHeroInfo(NewCardInstanceInfo curCardInfo, ESecondHeroType type, bool isShowError)
    {
        // HP needs a star level of at least 6 and speed at least 7; errors pop up only for button
        // clicks, and a failed check leaves m_CurrentType unchanged.
        if (type == ESecondHeroType.TypeHP && UIHelper.GetCardStar(curCardInfo.tempelateInfo.mCardID, true) < 6)
        {
            if (isShowError) UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HPLevelNoFull);
            return;
        }
        if (type == ESecondHeroType.TypeSpeed && UIHelper.GetCardStar(curCardInfo.tempelateInfo.mCardID, true) < 7)
        {
			if (isShowError) UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SpeedLevelNoFull);
            return;
        }
        m_CurrentType = type;
        RefreshRelationData(curCardInfo);
        bool bBest = false;

        // The stand position and button images are only updated when the main hero is found in the
        // bag.
        NewCardInstanceInfo tempInfo = Assets.Script.Bag.NewBagManager.getInstance().getCard(curCardInfo.rid);
        if (tempInfo != null)
        {
            TeamConfigManager.GridInfo gridInfo = TeamConfigManager.GetIns().GetGridInfo(curCardInfo.rid);
            if (gridInfo != null)
            {
                m_curSecoHeroInfo = null;
                m_curSecoHeroInfo = Assets.Script.Bag.NewBagManager.getInstance().getCard(gridInfo.RelativeCardsID[(int)type]);
                if (m_curSecoHeroInfo != null)
                {
                    // Counts as best only when a suggested relation exists for this second hero
                    // and its position equals the selected slot.
                    if (IsSugGestSecondHero(m_curSecoHeroInfo, m_curMainHeroInfo) != null && IsSugGestSecondHero(m_curSecoHeroInfo, m_curMainHeroInfo).mRelationPos == (int)type)
                    {
                        bBest = true;
                    }
                    m_SecondHead.SetSecondHero(m_curMainHeroInfo, m_curSecoHeroInfo, m_relationList, (int)type, bBest);
                }
                else
                {
                    m_SecondHead.setEmpty((int)type);
                }
            }
            SetStandPosition(type, bBest);
            ChangeBtnChild();
        }
    }

    void SetStandPosition(ESecondHeroType type, bool bBest)
    {
        // The slot's stand position level selects the table row passed to m_StandPosition.
        CTabeStandPosistion.CStandPositionInfo tempStandPositionInfo = CTableManage.GetTableMng().GetTableStandPos().GetStandPositionInfo((byte)m_curMainHeroInfo.secondStandPos[(int)type]);
        TeamConfigManager.GridInfo gridInfo = TeamConfigManager.GetIns().GetGridInfo(m_curMainHeroInfo.rid);
        m_StandPosition.Init(tempStandPositionInfo, type, m_relationList, m_curMainHeroInfo.Level, bBest);
    }

    void ChangeBtnChild()
    {
        // All slot buttons are reset, then the current one is switched off and remembered in
        // m_ObjectImage if it is enabled.
        for (int i = 0; i < m_ListObjectBtn.Count; i++)
        {
            m_ListObjectBtn[i].UpdateImage(true);
        }
        if (m_ListObjectBtn[(int)m_CurrentType].enabled)
        {
            if (m_ObjectImage != null)
            {
                m_ObjectImage.UpdateImage(true);
            }
            m_ListObjectBtn[(int)m_CurrentType].UpdateImage(false);
            m_ObjectImage = m_ListObjectBtn[(int)m_CurrentType];
        }
        else
        {
            // If the current slot's button is disabled, the last remembered button is switched off
            // instead.
            if (m_ObjectImage != null)
            {
                m_ObjectImage.UpdateImage(false);
            }
        }
    }

    void OnAddHP()
    {
        refSeconHeroInfo(m_curMainHeroInfo, ESecondHeroType.TypeHP, true);
    }

    void OnAddAttack()
    {
        refSeconHeroInfo(m_curMainHeroInfo, ESecondHeroType.TypeAttack, true);
    }

    void OnAddSpeed()
    {
        refSeconHeroInfo(m_curMainHeroInfo, ESecondHeroType.TypeSpeed, true);
    }

    public void OnLevelUp()
    {
        // A slot's stand position level cannot pass the main hero's level.
        if (m_curMainHeroInfo.secondStandPos[(int)m_CurrentType] >= m_curMainHeroInfo.Level)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.StandPositionMaxLevel);
            return;
        }
        if (m_StandPosition != null && m_StandPosition.IsFullItem())
        {
            Dictionary<byte, object> dic = new Dictionary<byte, object>();
            // Sends request 21 for the current slot; the effect plays right after sending, not on
            // a reply.
            RelativeLevelUpRequestInfo info = new RelativeLevelUpRequestInfo(m_curMainHeroInfo.rid, (int)m_CurrentType, SanGuoLogin.UserName, SanGuoLogin.SSECRET_KEY);
            info.ToDictionary(ref dic);
            SanGuoClient.GetActiveInst().Request(21, dic, true, 0, false, false);
            PlayLevelUpEffect();
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ItemNoFull);

        }
    }

    public void OnBack()
    {
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.TeamFirst);
    }

    /// <summary>
    /// Each press slides the panel from where it is: x 0 goes to -270 with the default distance,
    /// and the next press back to 0.
    /// </summary>
    void OnMovePos()
    {
        if (m_bMove)
        {
            m_bMove = false;
            TweenPosition.Begin(m_TweenPos, m_fMoveTime, new Vector3(m_TweenPos.transform.localPosition.x + m_Movedistance, m_TweenPos.transform.localPosition.y, m_TweenPos.transform.localPosition.z));
        }
        else
        {
            m_bMove = true;
            TweenPosition.Begin(m_TweenPos, m_fMoveTime, new Vector3(m_TweenPos.transform.localPosition.x - m_Movedistance, m_TweenPos.transform.localPosition.y, m_TweenPos.transform.localPosition.z));
        }
    }

    void onClickBtn()
    {
        // The slot and main hero are handed to the bag before it is configured.
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthBag, new object[] { m_CurrentType, m_curMainHeroInfo });

        UIStrengthBag bag = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        bag.showStrengthCardBag();
        // Must be built before OnShowPage(1), which pages through filterHeroList.
        filterHeroList = FilterHeroList((int)m_CurrentType);
        bag.setItemType(UIItem.EItemType.EItemType_SecondHero);
        bag.clearSelect();
        bag.setNeedCount(1);
        OnShowPage(1);

        //获取当前选中的卡牌
        NewCardInstanceInfo selectCard = NewBagManager.getInstance().getCard(m_curMainHeroInfo.secondHero[(int)m_CurrentType]);
        if (selectCard != null)
        {
            bag.addSelectCard(selectCard);
            bag.mLastSelectId = selectCard.rid;
        }
        bag.registerShowPage(OnShowPage);
        bag.registerOKBtn(onSelectSecondHero);
    }

    void OnShowPage(int page)
    {
        UIStrengthBag tempBag = (UIStrengthBag)UIManager.GetIns().GetUI(SanGuo.Common.GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        int cardCount = NewBagManager.getInstance().getMaxItemCount();

        List<NewCardInstanceInfo> pageFilterHeroList = GetCardByPage(page);
        tempBag.ReflushItemList(pageFilterHeroList, page, filterHeroList.Count);

    }

    /// <summary>
    /// Pages hold 20 cards and start at 1: with 45 cards, page 2 is indexes 20–39 and page 3 is
    /// 40–44 because endIndex is clamped to the last index.
    /// </summary>
    List<NewCardInstanceInfo> GetCardByPage(int page)
    {
        List<NewCardInstanceInfo> cardList = new List<NewCardInstanceInfo>();
        int startIndex = (page - 1) * 20;
        int endIndex = page * 20 - 1;
        endIndex = endIndex < filterHeroList.Count ? endIndex : filterHeroList.Count - 1;
        for (int i = startIndex; i <= endIndex; i++)
        {
            cardList.Add(filterHeroList[i]);
        }
        return cardList;
    }

    /// <summary>
    /// 获取当前列表
    /// </summary>
    /// <returns></returns>
    List<NewCardInstanceInfo> FilterHeroList(int nBtnIdx)
    {
        // Maps slot index to soldier type: attack 5, HP 2, speed 1, the same numbers
        // IsBestPosBestSecondHero checks as professions.
        int nCurHeroIndex = 0;
        if (nBtnIdx == 1)
        {
            nCurHeroIndex = 2;
        }
        else if (nBtnIdx == 0)
        {
            nCurHeroIndex = 5;
        }
        else if (nBtnIdx == 2)
        {
            nCurHeroIndex = 1;
        }

        List<NewCardInstanceInfo> list = new List<NewCardInstanceInfo>();

        List<NewCardInstanceInfo> activeCardDict = new List<NewCardInstanceInfo>();
        activeCardDict.AddRange(NewBagManager.getInstance().AllCardList.Values);
        // Each accepted card gets mIsUse, mIsBest and mSecondHeroDesc set on the shared bag object
        // before it is listed.
        for (int i = activeCardDict.Count - 1; i >= 0; i--)
        {
            if (IsUseSecondHero(activeCardDict[i], m_curMainHeroInfo, (UIHelper.EmSoldierType)nCurHeroIndex))
            {
                RelationInfo relationInfo = IsBestPosBestSecondHero(activeCardDict[i], m_curMainHeroInfo, m_CurrentType);
                if (relationInfo != null)
                {
                    activeCardDict[i].mIsUse = true;
                }
                else
                {
                    activeCardDict[i].mIsUse = false;
                }
                activeCardDict[i].mSecondHeroDesc = GetAddPer(relationInfo).ToString();
                activeCardDict[i].mIsBest = GetIsBest(relationInfo);
                list.Add(activeCardDict[i]);
            }
        }

        BagCardSort sort = new BagCardSort();
        // The select sort key and mIsSelect are only set when the slot already holds a second
        // hero.
        if (m_curSecoHeroInfo != null)
        {
            foreach (NewCardInstanceInfo info in list)
            {
                if (info.rid == m_curSecoHeroInfo.rid)
                {
                    info.mIsSelect = true;
                }
                else
                {
                    info.mIsSelect = false;
                }
            }
            sort.addSortParam(SortType.SortType_Select);
        }
        // The stat the slot boosts is added as the next sort key.
        if (m_CurrentType == ESecondHeroType.TypeAttack)
        {
            sort.addSortParam(SortType.SortType_AttackUp);
        }
        else if (m_CurrentType == ESecondHeroType.TypeHP)
        {
            sort.addSortParam(SortType.SortType_HpUp);
        }
        else if (m_CurrentType == ESecondHeroType.TypeSpeed)
        {
            sort.addSortParam(SortType.SortType_SpeedUp);
        }
        list.Sort(sort);
        //排序
        int bestPosId = RelationManager.GetInst().GetBestCardIdFromMain(m_curMainHeroInfo.tempelateInfo.mCardID, m_CurrentType);
        List<NewCardInstanceInfo> bestCardList = new List<NewCardInstanceInfo>();
        List<int> deleteIndex = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            // Drops the last digit of the card id, e.g. 123457 becomes 123450, before comparing
            // with the best card id.
            int cardId = list[i].tempelateInfo.mCardID;
            cardId = cardId / 10;
            cardId = cardId * 10; ;
            if (bestPosId == cardId)
            {
                // The equipped card stays where sorting put it, even if it is the best match.
                if (m_curSecoHeroInfo != null && list[i].mIsSelect == true)
                {
                    continue;
                }
                else
                {
                    NewCardInstanceInfo info = list[i];
                    deleteIndex.Add(i);
                    bestCardList.Add(info);
                }
            }
        }
        // Indexes are ascending, so each earlier removal shifts the rest left by one: indexes 2
        // and 5 remove at 2, then at 4.
        for (int i = 0; i < deleteIndex.Count; i++)
        {
            list.RemoveAt(deleteIndex[i] - i);
        }
        // Best matches go to the front, or right after position 0 when a second hero is set.
        if (m_curSecoHeroInfo != null)
            list.InsertRange(1, bestCardList);
        else
            list.InsertRange(0, bestCardList);
        return list;
    }


    void onSelectSecondHero(List<NewCardInstanceInfo> cardList)
    {
        if (cardList.Count > 0)
        {
            NewCardInstanceInfo info = cardList[0];
            // Picking the card already in the slot sends nothing; otherwise the request uses code
            // 7 plus the slot, i.e. 7, 8 or 9.
            if (m_curMainHeroInfo.secondHero[(int)m_CurrentType] != info.rid)
            {
                TeamConfigManager.GetIns().RequestGridSecondHero(info.rid, m_curMainHeroInfo.rid, 7 + (int)m_CurrentType);
            }
            else
            {
                UIDebug.Log("相同的卡牌", UIDebugLogType.Debug);
            }
        }
        else
        {
            // An empty selection clears the slot with code slot + 1 (1 to 3), but only if the grid
            // slot holds a card in the bag.
            TeamConfigManager.GridInfo gridInfo = TeamConfigManager.GetIns().GetGridInfo(m_curMainHeroInfo.rid);
            if (gridInfo != null)
            {
                NewCardInstanceInfo tempInfo = NewBagManager.getInstance().getCard(gridInfo.RelativeCardsID[(int)m_CurrentType]);
                if (tempInfo != null)
                {
                    TeamConfigManager.GetIns().RequestClearSecondHero(m_curMainHeroInfo.rid, ((int)m_CurrentType + 1));
                }
            }
        }
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.SecondHero);
    }

    /// <summary>
    /// 判断第二武将是否可用
    /// </summary>
    /// <param name="secondHero"></param>
    /// <param name="carInfo"></param>
    /// <param name="soldierType"></param>
    /// <returns></returns>
    bool IsUseSecondHero(NewCardInstanceInfo secondHero, NewCardInstanceInfo carInfo, UIHelper.EmSoldierType soldierType)
    {
        int mainStarMax = UIHelper.GetCardStarMax(carInfo.tempelateInfo.mCardID);
        int secondStarMax = UIHelper.GetCardStarMax(secondHero.tempelateInfo.mCardID);
        ArymPosState bagArrayType = NewCardManager.GetInst().GetArmyState(secondHero);
        // Only cards whose template mReliveMax is 6 are accepted; the star maximums and army state
        // fetched above don't affect the result.
        if (secondHero.tempelateInfo.mReliveMax == 6)
        {
            return true;
        } 
        return false;
    }

    RelationInfo IsSugGestSecondHero(NewCardInstanceInfo secondHero, NewCardInstanceInfo carInfo)
    {
        List<RelationInfo> relationList = RelationManager.GetInst().GetRelationList(UIHelper.GetCardIdWhitchHaveFuJiang(carInfo.tempelateInfo.mCardID));
        foreach (RelationInfo relation in relationList)
        {
            NewCardInfo tempCardInfo = NewCardManager.GetInst().GetCard(relation.mRelationID);
            
            // Returns the first relation of the main hero whose card shares the candidate's
            // profession and GetCardID.
            if (tempCardInfo.mProfession == secondHero.tempelateInfo.mProfession && UIHelper.GetCardID(secondHero.tempelateInfo.mCardID) == UIHelper.GetCardID(relation.mRelationID))
            {
                return relation;
            }
        }
        return null;
    }

    RelationInfo IsBestPosBestSecondHero(NewCardInstanceInfo secondHero, NewCardInstanceInfo carInfo, ESecondHeroType secondHeroType)
    {
        RelationInfo relationInfo = IsSugGestSecondHero(secondHero, carInfo);
        if (relationInfo != null && secondHeroType != ESecondHeroType.TypeNONO)
        {
            NewCardInfo tempCardInfo = NewCardManager.GetInst().GetCard(relationInfo.mRelationID);
            // A suggested relation also needs its card's profession to match the slot: attack 5,
            // HP 2, speed 1.
            if (secondHeroType == ESecondHeroType.TypeAttack && tempCardInfo.mProfession == 5)
            {
                return relationInfo;
            }
            else
                if (secondHeroType == ESecondHeroType.TypeHP && tempCardInfo.mProfession == 2)
                {
                    return relationInfo;
                }
                else
                    if (secondHeroType == ESecondHeroType.TypeSpeed && tempCardInfo.mProfession == 1)
                    {
                        return relationInfo;
                    }
            return null;
        }
        else
        {
            return null;
        }
    }

    int GetAddPer(RelationInfo relationInfo)
    {
        CTabeStandPosistion.CStandPositionInfo tempStandPositionInfo = CTableManage.GetTableMng().GetTableStandPos().GetStandPositionInfo((byte)m_curMainHeroInfo.secondStandPos[(int)m_CurrentType]);
        if (relationInfo != null)
        {
            // The relation bonus adds to the stand position effect for the slot, e.g. 10 + 5 = 15;
            // without a relation only 5 is shown.
            return relationInfo.mAddProperty + tempStandPositionInfo.GetCurrentEffect(m_CurrentType);
        }
        else
        {
            return tempStandPositionInfo.GetCurrentEffect(m_CurrentType);
        }
    }

    /// <summary>
    /// Result is just whether a relation was found; the table row read here does not change it.
    /// </summary>
    bool GetIsBest(RelationInfo relationInfo)
    {
        CTabeStandPosistion.CStandPositionInfo tempStandPositionInfo = CTableManage.GetTableMng().GetTableStandPos().GetStandPositionInfo((byte)m_curMainHeroInfo.secondStandPos[(int)m_CurrentType]);
        if (relationInfo != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void PlayLevelUpEffect()
    {
        // The effect is parented to the level-up button and placed at m_vecLevelUpEffectPosition
        // with unit scale.
        GameObject obj = (GameObject)Instantiate(Resources.Load("Effect/TX_UI_zhanhouxingji"));
        obj.transform.parent = m_OnLevelUp.transform;
        obj.transform.localPosition = m_vecLevelUpEffectPosition;
        obj.transform.localScale = Vector3.one;
    }
}
