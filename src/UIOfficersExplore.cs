/*
 * Lets the player choose one hero from the bag popup and send it exploring, then shows the hero
 * pieces the explore gained. Before the request it records every role piece count. When the
 * explore message arrives, OnExplore compares the current counts to that record and lists only the
 * increases in an award dialog. Awake subscribes to the message and OnDestroy removes the
 * subscription.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Controls.NewUICode.Bag;
using Assets.Script.Item;
using Assets.Script.Strength;
using SanGuo.Common;

public class UIOfficersExplore : MonoBehaviour
{
    public static bool MIsEffectBack = false;
    public enum EType
    {
        NoExplore = 0, RollIng, Select,
    }

    public GameObject mBtnSelectOfficers;
    public GameObject mSelectObject;
    public GameObject mBtnStartExplore;

    public GameObject mBtnRule;
    public UILabel mLblHeroName;
    public GameObject mShadow;
    public UITexture mImg;
    public GameObject mRuleObject;
    public GameObject mParentBarObject;
    public GameObject mEffectObject;
    public GameObject mExploreObject;

    public List<GameObject> mAnimationList = new List<GameObject>();
    public List<GameObject> mTDRList = new List<GameObject>();
    public List<GameObject> officersList = new List<GameObject>();
    public List<GameObject> mCountyList = new List<GameObject>();
    public List<GameObject> mBingZhongList = new List<GameObject>();
    public List<GameObject> mQualityList = new List<GameObject>();

    /// <summary>The hero chosen to explore with.</summary>
    private NewCardInstanceInfo mCard;

    /// <summary>The hero pieces held when the explore was sent, to show what it found.</summary>
    private Dictionary<int, int> mPiecesBefore = new Dictionary<int, int>();

    void Awake()
    {
        UIEventListener.Get(mBtnSelectOfficers).onClick = OnClickSelect;
        UIEventListener.Get(mBtnStartExplore).onClick = OnClickStart;
        // The explore message handler is registered here and removed in OnDestroy, so an answer
        // reaches only a live panel.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_OfficersExplore, OnExplore);
    }

    void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_OfficersExplore, OnExplore);
    }

    /// <summary>The card chooser on the heroes that may explore (NewBagManager.exploreBagSort), one to choose.</summary>
    private void OnClickSelect(GameObject go)
    {
        UIManager.GetIns().ShowUI(GameUIType.StrengthBag);
        UIStrengthBag select = (UIStrengthBag)UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        // Sorting comes before ShowPage(1) so that the first page is drawn from the sorted list.
        NewBagManager.getInstance().exploreBagSort();
        select.setNeedCount(1);
        select.clearSelect();
        select.setItemType(UIItem.EItemType.EItemType_Explore);
        select.registerShowPage(ShowPage);
        ShowPage(1);
        select.SetHelpPromptState(UIItem.EItemType.EItemType_Explore);
        // Pressing OK hands the chosen cards to OnSelected.
        select.registerOKBtn(OnSelected);
    }

    private void ShowPage(int page)
    {
        UIStrengthBag bag = (UIStrengthBag)UIManager.GetIns().GetUI(GameUIType.StrengthBag).GetComponent<UIPopupBase>();
        // Gives the bag this page's cards and the size of the whole sorted list, then reapplies
        // the selection marks.
        bag.ReflushItemList(NewBagManager.getInstance().getCardByPage(page), page, NewBagManager.getInstance().SortedCardList.Count);
        bag.setSelect();
    }

    private void OnSelected(List<NewCardInstanceInfo> cardList)
    {
        // The popup is closed first, even when nothing was chosen; an empty choice keeps the
        // earlier hero.
        UIManager.GetIns().BackToPreUI();
        if (cardList.Count == 0)
        {
            return;
        }
        mCard = cardList[0];
        mLblHeroName.text = mCard.tempelateInfo.mCardName;
        UIHelper.SetRoleTexture(mImg, mCard.tempelateInfo.mImageID);
    }

    private void OnClickStart(GameObject go)
    {
        // Nothing is sent until a hero has been chosen.
        if (mCard == null)
        {
            return;
        }
        // Snapshot of every role piece count, replaced on each start, so OnExplore can tell what
        // the explore added.
        mPiecesBefore.Clear();
        foreach (ItemInfo piece in ItemManager.getInstance().getItemList(ItemType.ItemType_RolePiece))
        {
            mPiecesBefore[piece.getId()] = piece.getCount();
        }
        OfficersManger.GetInstance().RequestExplore(mCard.rid);
    }

    /// <summary>The explore's answer: the pieces it found, in the award dialog.</summary>
    private void OnExplore(MsgEventParam param)
    {
        List<DialogAwardInfo> list = new List<DialogAwardInfo>();
        foreach (ItemInfo piece in ItemManager.getInstance().getItemList(ItemType.ItemType_RolePiece))
        {
            int before;
            // A piece missing from the snapshot leaves before at 0, so a new kind counts in full:
            // none before and 3 now gives an award of 3, and 5 before with 8 now also gives 3.
            mPiecesBefore.TryGetValue(piece.getId(), out before);
            // Unchanged or lower counts are left out of the dialog.
            if (piece.getCount() > before)
            {
                list.Add(new DialogAwardInfo(AwardType.CardChip, piece.getId(), piece.getCount() - before, 0));
            }
        }
        UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.Award, null, null, list);
    }
}
