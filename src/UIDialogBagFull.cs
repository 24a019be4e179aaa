/*
 * Drives the bag-full dialog for role cards, equipment or treasures, chosen by the int passed to
 * SetParam. For role cards the confirm button offers to buy more bag space after checking the
 * purchase cap and gold, and the popup's answer comes back to OnDialogBuy. The two other buttons
 * open the matching strengthen, smelting or selling screen, or show a lock message while a task
 * lock holds, and the dialog closes either way. SetParam styles the buttons with the same lock
 * checks the buttons use.
 */
using System.Text;
using UnityEngine;
using ProtoBuf;
using Assets.Script.Bag;
public class UIDialogBagFull : UIDialogBase
{
    #region UIDialogBagFull UI
    public GameObject mBtnEnter3;
    public GameObject BtnEnter3
    {
        get
        {
            return mBtnEnter3;
        }
    }
    #endregion

    //UIDialogBagFull
    #region UIDialogBagFull
    public GameObject[] m_LockUI;
    private int mDialogIndex = 0;
    protected override void Awake()
    {
        base.Awake();
        // Awake hooks OnClickEnter3 only when BtnEnter3 is assigned.
        if (BtnEnter3 != null)
        {
            UIEventListener.Get(BtnEnter3).onClick += OnClickEnter3;
        }
    }
    
    void OnEnable()
    {
        // The content label is forced visible every time the dialog is enabled.
        mLblContent.gameObject.SetActive(true);
    }

    private ErrCodeEnum m_ErrCodeEnumFlag = ErrCodeEnum.RoleCard;
    /// <summary>
    /// objectParam must hold a boxed int. Flags other than RoleCard, Equip and Treasure only hide
    /// the confirm button and leave both sprites unchanged.
    /// </summary>
    public override void SetParam(object objectParam)
    {
        m_ErrCodeEnumFlag = (ErrCodeEnum)(int)objectParam;
        BtnEnter.SetActive(m_ErrCodeEnumFlag == ErrCodeEnum.RoleCard);
        if (m_ErrCodeEnumFlag == ErrCodeEnum.RoleCard)
        {
             // The Enter sprite follows the lock that OnClickEnter3 checks for the same flag, and
             // the OnCanel sprite follows the one OnClickEnter2 checks.
             bool isEnter = NewhandLeadManager.GetInstance().IsLockUI(null, 1010106, LockTerm.Task);
             SetSpriteName(m_SpriteEnterBg, isEnter);
        }
        else if (m_ErrCodeEnumFlag == ErrCodeEnum.Equip)
        {
            bool isEnter = NewhandLeadManager.GetInstance().IsLockUI(null, 1010111, LockTerm.Task);
            bool isOnCanel = NewhandLeadManager.GetInstance().IsLockUI(null, 1010118, LockTerm.Task);
            SetSpriteName(m_SpriteOnCanelBg, isOnCanel);
            SetSpriteName(m_SpriteEnterBg, isEnter);
        }
        else if(m_ErrCodeEnumFlag == ErrCodeEnum.Treasure)
        {
            bool isOnCanel = NewhandLeadManager.GetInstance().IsLockUI(null, 1040107, LockTerm.Task);
            bool isEnter2 = NewhandLeadManager.GetInstance().IsLockUI(null, 1020114, LockTerm.Task);
            SetSpriteName(m_SpriteOnCanelBg, isOnCanel);
            SetSpriteName(m_SpriteEnterBg, isEnter2);
        }
    }
    /// <summary>
    /// A locked state gets the sprite name ending in 3 and an open one the name ending in 1. A null
    /// sprite is skipped.
    /// </summary>
    void SetSpriteName(UISprite sprite, bool bState)
    {
        if(sprite != null)
        {
             if (bState)
            {
                sprite.spriteName = "按钮普通样式3";
            }
            else
            {
                sprite.spriteName = "按钮普通样式1";
            }
        }
    }

    /// <summary>
    /// Closes this dialog first. It then stops with an error if purchases have reached
    /// BuyBagMaxCount or gold is below the bag-limit cost; otherwise it asks for confirmation and
    /// keeps the popup's index.
    /// </summary>
    protected override void OnClickEnter(GameObject go)
    {
        OnClickCancel(null);
        CharacterManager.CharacterInfo cInfo = CharacterManager.GetInst().GetCharacterInfo();
        if (cInfo.mBuyBagCount >= cInfo.BuyBagMaxCount)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.YourBagIsMax);
            return;
        }

        if (cInfo.mGold < UIShop.GetBuyCost(UIShop.Prompt.Prompt_BagLimit))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoEnoughYuanBao);
            return;
        }

        mDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.ConfirmToBuyBag, UIShop.GetDialogStrParam(UIShop.Prompt.Prompt_BagLimit)), DialogType.AskAbout);
        UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogBuy);
    }

    private void OnDialogBuy(int index, SelectType selectType)
    {
        // Selections from other dialogs are ignored. On a match the index resets to -1 and the
        // handler is removed, so one question sends at most one purchase request, and only for
        // Enter.
        if (mDialogIndex == index)
        {
            mDialogIndex = -1;
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogBuy);
            if (selectType == SelectType.Enter)
            {
                MallManager.GetInst().RequestBuyBagLimit();
            }
        }
    }
    /// <summary>
    /// RoleCard opens the strengthen screen without a lock check. Equip and Treasure open their
    /// screens only while lock 1010118 or 1040107 respectively does not hold.
    /// </summary>
    protected override void OnClickEnter2(GameObject go)
    {       
        //卡牌锻造
       
        if (m_ErrCodeEnumFlag == ErrCodeEnum.RoleCard)
        {
            object[] objs = new object[] { true, null, SanGuo.Common.GameUIType.HomePage };
            UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StrengthUP, objs);
        }
        else if (m_ErrCodeEnumFlag == ErrCodeEnum.Equip)
        {
            //装备熔炉-装备界面趣味性引导
            bool isEnter = NewhandLeadManager.GetInstance().IsLockUI(null, 1010118, LockTerm.Task);
            if (!isEnter)
            {
                UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.StoveEquip, null);
            }
            else
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.LockNameEquipTiLian));
            }
        }
        else if (m_ErrCodeEnumFlag == ErrCodeEnum.Treasure)
        {
            //宝物熔炉点击进入判断宝物强化是否被锁
            bool isLock = NewhandLeadManager.GetInstance().IsLockUI(null, 1040107, LockTerm.Task);
            if (isLock)
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.LockNameTreasureStrength));
            }
            else
            {
                object[] objs = new object[] { EquipUIType.Treasure, false };
                UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.EquipBag, objs);
            }
        }

        // Closes the dialog for every flag, including after a lock message.
        OnClickCancel(null);
    }
    /// <summary>
    /// Each flag checks its own lock (1010106, 1010111 or 1020114). An open lock shows its bag
    /// screen with true as the extra argument, and a held one shows the matching lock message.
    /// </summary>
    private void OnClickEnter3(GameObject go)
    {        
        //卡牌回收
        if (m_ErrCodeEnumFlag == ErrCodeEnum.RoleCard)
        {
            //卡牌熔炉
            bool isLock = NewhandLeadManager.GetInstance().IsLockUI(null, 1010106, LockTerm.Task);
            if (!isLock)
                UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.NormalBag, true);//卡牌熔炉
            else
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.LockNameSellWuJiang));
            }
        }
        else if (m_ErrCodeEnumFlag == ErrCodeEnum.Equip)
        {
            //装备熔炉-出售界面趣味性引导
            bool isLock = NewhandLeadManager.GetInstance().IsLockUI(null, 1010111, LockTerm.Task);
            if (!isLock)
            {
                object[] objs = new object[] { EquipUIType.Equip, true };
                UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.EquipBag, objs);
            }

            else
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.LockNameSellEquip));
            }
        }
        else if(m_ErrCodeEnumFlag == ErrCodeEnum.Treasure)
        {
            //宝物熔炉
            bool isLock = NewhandLeadManager.GetInstance().IsLockUI(null, 1020114, LockTerm.Task);
            if (isLock)
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.LockNameTreasureSell));
            }
            else
            {
                object[] objs = new object[] { EquipUIType.Treasure, true };
                UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.EquipBag, objs);
            }
        }

        OnClickCancel(null);
    }
    #endregion


}
