/*
 * Runs a shop popup for five purchases: power, energy, bag limit, friend limit and a month card. A
 * click picks a Prompt, and ShowBuyDialog checks caps and gold before opening one confirmation
 * dialog at a time. On Enter, OnDialogBuy stores the bought stat's current value in mBuyFrontInt
 * and then sends the request. When player info is refreshed, RefBuyObject reads the same stat
 * again, shows a success message if it rose, and redraws the month card labels. The MallManager
 * panel callback separately swaps the month card button for the already-bought marker.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIShop : UIChildPopup 
{
    public enum Prompt {Prompt_Power = 0, Prompt_Energy = 1, Prompt_BagLimit = 2, Prompt_FriendLimit = 3,Prompt_Card = 4}
    /// <summary>
    /// Fixed price for the bag, friend and month card purchases, read by GetBuyCost.
    /// </summary>
    private const int mBuyCost = 50;

    //月卡
    public GameObject mBuyCardBtn;
    public GameObject mAlreadyBuyCard;
    public UILabel mLblDayTime;
    public UILabel mLblBuyCard;

    /// <summary>
    /// A button's position in this list is cast to Prompt, so positions must line up with the
    /// Prompt values.
    /// </summary>
    public List<GameObject> mBtnList = new List<GameObject>();
    private Prompt mPrompt;
    /// <summary>
    /// Index of the open confirmation dialog, or -1 when none is pending.
    /// </summary>
    private int mDialogIndex = -1;
    /// <summary>
    /// Value of the bought stat taken just before the request; RefBuyObject compares against it.
    /// </summary>
    private int mBuyFrontInt;

    /// <summary>
    /// Indexed by Prompt value, so the order must match the enum.
    /// </summary>
    private ErrCodeEnum[] dialogCodeList = new ErrCodeEnum[]
    {
        ErrCodeEnum.ConfirmToBuyPower,
        ErrCodeEnum.ConfirmToBuyEnergy,
        ErrCodeEnum.ConfirmToBuyBag,
        ErrCodeEnum.ConfirmBuyFriend,
        ErrCodeEnum.ConfirmToBuyMonth,
    };

    void Awake()
    {
        MallManager.GetInst().RegisterPanelBack((int)MallManager.EmMallIndex.ShopPanel, RefPanel);
    }

    void OnEnable()
    {
        base.OnEnable();
        // Registered on enable and removed on disable, so purchase results are only checked while
        // the shop is active.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefBuyObject);
        SetMonthCard();
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, RefBuyObject);
    }

    void Start()
    {
        UIEventListener.Get(mBuyCardBtn).onClick = OnClickBuyCard;
        foreach (GameObject btn in mBtnList)
        {
            UIEventListener.Get(btn).onClick = OnClickBtn;
        }
    }

    void RefPanel()
    {
        mBuyCardBtn.SetActive(!MallManager.GetInst().isHasBuyCard());
        mAlreadyBuyCard.SetActive(MallManager.GetInst().isHasBuyCard());
    }

    void RefBuyObject(MsgEventParam param)
    {
        CharacterManager.CharacterInfo characterEntity = CharacterManager.GetInst().GetCharacterInfo();
        int num = 0;
        ErrCodeEnum outHint = ErrCodeEnum.BuySuccess;
        switch (mPrompt)
        {
            case Prompt.Prompt_Power:
                num = characterEntity.mAp;
                break;
            case Prompt.Prompt_Energy:
                num = characterEntity.mHp;
                break;
            case Prompt.Prompt_BagLimit:
                num = characterEntity.mBuyBagCount;
                break;
            case Prompt.Prompt_FriendLimit:
                num = characterEntity.mBuyFriendCount;
                break;
            case Prompt.Prompt_Card:
                // Convert.ToInt32 of the bool gives 1 with an active card and 0 without, so buying
                // the card turns 0 into 1.
                num = Convert.ToInt32(characterEntity.MMonthCard > 0);
                break;
            default:
                break;
        }
        // Success needs a strict rise, e.g. power 40 before and 70 after. This runs on every
        // refresh while enabled, against whatever mPrompt and mBuyFrontInt were last set.
        if (num > mBuyFrontInt)
        {
            UIPopupErrorManager.GetInst().ShowClientError(outHint, DialogType.Error);
        }
        SetMonthCard();
    }

    void OnClickBtn(GameObject obj)
    {
        for (int i = 0; i < mBtnList.Count; i++ )
        {
            if (mBtnList[i] && mBtnList[i] == obj)
            {
                ShowBuyDialog(i);
                break;
            }
        }

    }

    void OnClickBuyCard(GameObject obj)
    {
        ShowBuyDialog((int)Prompt.Prompt_Card);
    }

    void ShowBuyDialog(int index)
    {
        // Only one confirmation can be pending; further clicks are ignored until OnDialogBuy sees
        // the answer.
        if (mDialogIndex != -1)
        {
            return;
        }
        mPrompt = (Prompt)index;
        // Checks run in order, and the first failing one shows its message and stops the call: the
        // stat is already at its maximum, the month card has days left, or there is too little
        // gold for anything but the card.
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        // Power is the stamina (mAp), Energy the force (mHp).
        if (mPrompt == Prompt.Prompt_Power && info.mAp >= info.mMaxAp)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.PowerEnoughDontBuy);
            return;
        }
        else if (mPrompt == Prompt.Prompt_Energy && info.mHp >= info.mMaxHp)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.EnergyEnoughDOntBuy);
            return;
        }
        else if (mPrompt == Prompt.Prompt_BagLimit && info.mBuyBagCount >= info.BuyBagMaxCount)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.YourBagIsMax);
            return;
        }
        else if (mPrompt == Prompt.Prompt_FriendLimit && info.mBuyFriendCount >= info.BuyFriendMaxCount)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.YourBuyFriendBagCapacityIsMax);
            return;
        }else if (mPrompt == Prompt.Prompt_Card && info.MMonthCard > 0)
        {
            // Passes the remaining month card days into the message.
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.CantBuyMonthCard, info.MMonthCard.ToString()));
            return;
        }
        else if (mPrompt != Prompt.Prompt_Card && info.mGold < GetBuyCost(mPrompt))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoEnoughYuanBao);
            return;
        }
        // The dialog text comes from dialogCodeList at the Prompt's index, filled with
        // GetDialogStrParam's values; the returned dialog index is kept to match the answer.
        mDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(dialogCodeList[index], GetDialogStrParam(mPrompt)), DialogType.AskAbout);
        UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogBuy);
    }

    void OnDialogBuy(int index, SelectType selectType)
    {
        if (mDialogIndex == index)
        {
            // Cleared on any answer, so a cancel also frees the shop for a new dialog.
            mDialogIndex = -1;
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogBuy);
            CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
            if (selectType == SelectType.Enter)
            {
                switch (mPrompt)
                {
                    case Prompt.Prompt_Power:
                        mBuyFrontInt = info.mAp;
                        MallManager.GetInst().RequestBuyPower();
                        break;
                    case Prompt.Prompt_Energy:
                        mBuyFrontInt = info.mHp;
                        MallManager.GetInst().RequestBuyEnergy();
                        break;
                    case Prompt.Prompt_BagLimit:
                        mBuyFrontInt = info.mBuyBagCount;
                        MallManager.GetInst().RequestBuyBagLimit();
                        break;
                    case Prompt.Prompt_FriendLimit:
                        mBuyFrontInt = info.mBuyFriendCount;
                        MallManager.GetInst().RequestBuyFriendLimit();
                        break;
                    case Prompt.Prompt_Card:
                        mBuyFrontInt = Convert.ToInt32(info.MMonthCard > 0);
                        MallManager.GetInst().RequestBuyMonthCard();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    private void SetMonthCard()
    {
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        // A positive MMonthCard marks an active card, and the labels then show the days left;
        // otherwise they show the buy text and an empty day line.
        if (info.MMonthCard > 0)
        {
            mLblBuyCard.text = UIHelper.GetString(ErrCodeEnum.Buyed2);
            mLblDayTime.text = UIHelper.GetString(ErrCodeEnum.MonthCardOddDay, info.MMonthCard.ToString());
        }
        else
        {
            mLblBuyCard.text = UIHelper.GetString(ErrCodeEnum.Buy);
            mLblDayTime.text = string.Empty;
        }
    }

    /// <summary>
    /// Power and energy messages show the current stat value, and the other three show their cost;
    /// an unknown Prompt returns null.
    /// </summary>
    public static string[] GetDialogStrParam(Prompt prompt)
    {
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        string[] strParams = null;
        switch (prompt)
        {
            case Prompt.Prompt_Power:
                strParams = new string[] { info.mAp.ToString() };
                break;
            case Prompt.Prompt_Energy:
                strParams = new string[] { info.mHp.ToString() };
                break;
            case Prompt.Prompt_BagLimit:
                strParams = new string[] { GetBuyCost(prompt).ToString() };
                break;
            case Prompt.Prompt_FriendLimit:
                strParams = new string[] { GetBuyCost(prompt).ToString() };
                break;
            case Prompt.Prompt_Card:
                strParams = new string[] { GetBuyCost(prompt).ToString() };
                break;
            default:
                break;
        }
        return strParams;
    }

    /// <summary>
    /// Power and energy prices come from player info, and the other three all use mBuyCost; an
    /// unknown Prompt costs 0.
    /// </summary>
    public static int GetBuyCost(Prompt prompt)
    {
        CharacterManager.CharacterInfo info = CharacterManager.GetInst().GetCharacterInfo();
        int iCost = 0;
        switch (prompt)
        {
            case Prompt.Prompt_Power:
                iCost = info.BuyAPNeedMoney;
                break;
            case Prompt.Prompt_Energy:
                iCost = info.BuyHPNeedMoney;
                break;
            case Prompt.Prompt_BagLimit:
                iCost = mBuyCost;
                break;
            case Prompt.Prompt_FriendLimit:
                iCost = mBuyCost;
                break;
            case Prompt.Prompt_Card:
                iCost = mBuyCost;
                break;
            default:
                break;
        }

        return iCost;
    }
}
