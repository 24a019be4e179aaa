/*
 * Shows a card's rebirth preview and sends the rebirth request. SetInfoByTeam fills the labels and
 * caches the card and its ReliveInfo. The click handler checks those cached values against the
 * player's mGold and item counts before calling reqHeroRelive. When a UIMsg_ReliveSuc message
 * arrives, the panel is filled again with the reborn card, or with the cached card if the bag does
 * not have it.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Bag;
using Assets.Script.Item;

namespace Assets.Script.Controls.NewUICode.Strength
{
    /// <summary>
    /// Rebirth panel: shows a max-level card, the card it becomes and the silver and items that
    /// the StageNeed table asks for its stage, and sends the rebirth request.
    /// </summary>
    class UIZhuanSheng : UIChildPopup
    {
        public UITexture mImg;
        public UILabel mCardName;
        public UILabel mLevel;
        public UILabel mTargetName;
        public UILabel mGold;
        public UILabel mItemNeed;
        public GameObject mBtnZhuanSheng;

        private NewCardInstanceInfo mCardInfo = null;
        private ReliveInfo mReliveInfo = null;

        void Awake()
        {
            UIEventListener.Get(mBtnZhuanSheng).onClick = OnClickZhuanSheng;
        }

        void OnEnable()
        {
            base.OnEnable();
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_ReliveSuc, OnReliveSuc);
        }

        void OnDisable()
        {
            base.OnDisable();
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_ReliveSuc, OnReliveSuc);
        }

        public void SetInfoByTeam(NewCardInstanceInfo info)
        {
            mCardInfo = info;
            // A null info clears the cached card, so later clicks do nothing, but leaves the
            // labels as they were.
            if (info == null)
            {
                return;
            }
            mCardName.text = info.tempelateInfo.mCardName;
            mLevel.text = info.Level + "/" + info.tempelateInfo.mMaxLevel;
            UIHelper.SetRoleTexture(mImg, info.tempelateInfo.mImageID, ResUse.EmNormal);

            NewCardInfo target = NewCardManager.GetInst().GetCard(info.tempelateInfo.mReliveTarget);
            mTargetName.text = target != null ? target.mCardName : string.Empty;

            // The last digit of the card id is its rebirth stage, the key of the StageNeed table.
            mReliveInfo = ReliveManager.GetInst().getReliveInfo(info.tempelateInfo.mCardID % 10);
            // Example: a card id of 10023 looks up stage 3; with no row for that stage the cost
            // labels are cleared.
            if (mReliveInfo != null)
            {
                mGold.text = mReliveInfo.Cost.ToString();
                // Shows owned over needed for the first item only, e.g. 4/5 when 4 are owned and 5
                // are needed.
                mItemNeed.text = ItemManager.getInstance().GetItemCount(mReliveInfo.ItemId) + "/" + mReliveInfo.ItemCount;
            }
            else
            {
                mGold.text = string.Empty;
                mItemNeed.text = string.Empty;
            }
            UIHelper.SetBtnEnable(mBtnZhuanSheng, UIHelper.CardIsZhuanSheng(info));
        }

        private void OnClickZhuanSheng(GameObject go)
        {
            // Clicks do nothing unless a card and its stage row are cached and the card still
            // qualifies for rebirth.
            if (mCardInfo == null || mReliveInfo == null || !UIHelper.CardIsZhuanSheng(mCardInfo))
            {
                return;
            }
            // Too little gold opens the select dialog rather than an error popup; after that, both
            // required items must be owned in full.
            if (CharacterManager.GetInst().GetCharacterInfo().mGold < mReliveInfo.Cost)
            {
                UIHelper.ShowDialogSelect();
                return;
            }
            if (ItemManager.getInstance().GetItemCount(mReliveInfo.ItemId) < mReliveInfo.ItemCount
                || ItemManager.getInstance().GetItemCount(mReliveInfo.ItemId2) < mReliveInfo.ItemCount2)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RelivePropLow, DialogType.Error);
                return;
            }
            ReliveManager.GetInst().reqHeroRelive(mCardInfo, new List<long>());
        }

        // lParam holds the reborn card's id.
        private void OnReliveSuc(MsgEventParam param)
        {
            NewCardInstanceInfo card = NewBagManager.getInstance().getCard(param.lParam);
            SetInfoByTeam(card != null ? card : mCardInfo);
        }
    }
}
