/*
 * Configures a tip dialog from an EItemType parameter and acts on its OK button. SetParam sets
 * texts, icon and owned count for the prop id matching the type. OnClickEnter uses the owned item
 * or asks the shop for one, then lets the base dialog close. GetPropID and GetShopPropID map the
 * same type to the item and shop ids.
 */
using UnityEngine;
using Assets.Script.Item;
using Assets.Script.Item.Model;

/// <summary>
/// Tip dialog shown when stamina, energy, plunder or PVP times run out: it shows the item that
/// restores them and how many the player owns; OK uses one, or buys one when none is owned.
/// </summary>
public class CUIDialogItemUse : UIDialogBase
{
    public enum EItemType
    {
        TypePowerTi,
        TypePowerJing,
        TypeJunHao,
        TypeZhanGu
    }

    public UILabel mLblItemName;
    public UILabel mLblItemCount;
    public GameObject mItemIcon;

    private EItemType mItemType = EItemType.TypePowerTi;

    public override void SetParam(object objectParam)
    {
        // Other parameters are ignored, leaving the previous type in place.
        if (!(objectParam is EItemType))
        {
            return;
        }
        mItemType = (EItemType)objectParam;

        // Only the two power types set title and content here. JunHao and ZhanGu keep the current
        // title and take the item description as content when it is non-empty.
        if (mItemType == EItemType.TypePowerTi)
        {
            SetTittle(UIHelper.GetString(ErrCodeEnum.ItemNoPowerTi));
            SetContent(UIHelper.GetString(ErrCodeEnum.ItemNoPowerContentTi));
        }
        else if (mItemType == EItemType.TypePowerJing)
        {
            SetTittle(UIHelper.GetString(ErrCodeEnum.ItemNoPowerJing));
            SetContent(UIHelper.GetString(ErrCodeEnum.ItemNoPowerContentJing));
        }

        BaseItem item = ItemManager.getInstance().getItemTemplate(GetPropID());
        // Without a template, name and icon are left unchanged, but the count is still set.
        if (item != null)
        {
            if (mLblItemName != null) mLblItemName.text = item.name;
            if ((mItemType == EItemType.TypeJunHao || mItemType == EItemType.TypeZhanGu) && !string.IsNullOrEmpty(item.sDes))
            {
                SetContent(item.sDes);
            }
            UIHelper.SetHeadIconSprite(mItemIcon, item.nImage);
        }
        if (mLblItemCount != null)
        {
            mLblItemCount.text = ItemManager.getInstance().GetItemCount(GetPropID()).ToString();
        }
    }

    protected override void OnClickEnter(GameObject go)
    {
        ItemInfo itemInfo = ItemManager.getInstance().getItem(GetPropID());
        // One item is used when at least one is owned; otherwise one is bought. The base handler
        // runs in both cases.
        if (itemInfo != null && itemInfo.getCount() > 0)
        {
            ItemManager.getInstance().UseItemLogic(itemInfo);
        }
        else
        {
            ShopPropManager.GetInst().RequestBuy((int)GetShopPropID(), 1);
        }
        base.OnClickEnter(go);
    }

    private int GetPropID()
    {
        // Any other value falls back to the Ti ids, and GetShopPropID must stay in step.
        switch (mItemType)
        {
            case EItemType.TypePowerJing: return (int)E_PropID.IDPowerJing;
            case EItemType.TypeJunHao: return (int)E_PropID.JunHao;
            case EItemType.TypeZhanGu: return (int)E_PropID.ZhanGu;
            default: return (int)E_PropID.IDPowerTi;
        }
    }

    private EShopPropID GetShopPropID()
    {
        switch (mItemType)
        {
            case EItemType.TypePowerJing: return EShopPropID.IDPowerJing;
            case EItemType.TypeJunHao: return EShopPropID.IDJunHao;
            case EItemType.TypeZhanGu: return EShopPropID.IDZhanGu;
            default: return EShopPropID.IDPowerTi;
        }
    }
}
