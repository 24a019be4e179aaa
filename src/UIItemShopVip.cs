/*
 * Shows one VIP gift box row. It fills the name, description and old and new prices from the item
 * template, and sets the button and colors from ShopVipManager.CheckCanBuyVip. The row is hidden
 * when the box ID has no item template. Clicking buy checks again with full tips and sends the
 * purchase; clicking the icon opens the box's content dialog for the same VIP level.
 */
using UnityEngine;

public class UIItemShopVip : MonoBehaviour
{
    public UILabel labName;
    public UILabel labNeed;
    public UILabel labPriceOld;
    public UILabel labPriceNew;
    public GameObject objBtnBuy;

    public UISprite scrSpriteBtn;               // 已购买用
    public UISprite scrSprite;

    /// <summary>
    /// Set from the box's VIPLV by InitInfo. It is the box ID sent when buying and the index into
    /// mVIPRecord.
    /// </summary>
    public int vipId;                       // VIP等级（Vip礼包和自己等级一样）
    public bool isBuyed;                    // 购买标记

    private VipFunctionInfo currInfo;

    #region Unity事件
    void Start()
    {
        UIEventListener.Get(objBtnBuy).onClick = ClickBuy;
        // The click listener sits on the icon sprite's parent object, not on the sprite itself.
        UIEventListener.Get(scrSprite.transform.parent.gameObject).onClick += ClickIcon;
    }
    #endregion

    #region 初始化信息
    public void InitInfo(VipFunctionInfo info)
    {
        currInfo = info;
        vipId = currInfo.VIPLV;

        // 从itemMananger中获取信息
        Assets.Script.Item.Model.BaseItem item = Assets.Script.Item.ItemManager.getInstance().getItemTemplate(currInfo.VIPBoxID);

        // A missing template hides the row and skips all other setup.
        if (null == item)
        {
            UIDebug.LogError("VIP" + vipId + "没有找到对应的礼包信息");
            gameObject.SetActive(false);

            return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        // 赋值
        labName.text = item.name;

        labNeed.text = item.sDes.ToString();

        labPriceOld.text = currInfo.VIPBoxPriceOld.ToString();
        labPriceNew.text = currInfo.VIPBoxPriceNow.ToString();

        UIHelper.SetHeadIconSprite(scrSprite.gameObject, item.nImage);

        // The button is disabled when the VIP level is too low or the box was already bought. Gold
        // is ignored, so a player short of gold can still press it and get the gold dialog.
        bool isEnable = ShopVipManager.GetInst().CheckCanBuyVip(false, currInfo, true, true);
        UIHelper.SetBtnEnable(objBtnBuy, isEnable);

        // With the bought check off and gold ignored, only the VIP level check can fail. The
        // description is therefore green exactly when the player's VIP level is high enough.
        bool canBuy = ShopVipManager.GetInst().CheckCanBuyVip(false, currInfo, false, true);
        labNeed.color = canBuy ? Color.green : Color.red;

        // Drives which button sprite is shown: the bought sprite or the normal buy sprite.
        isBuyed = CharacterManager.GetInst().GetCharacterInfo().mVIPRecord[vipId];

        scrSpriteBtn.spriteName = isBuyed ? "已购买" : "购买2";
    }
    #endregion

    #region 事件

    private void ClickBuy(GameObject obj)
    {
        // Uses the default flags, so tips are shown and both the bought flag and gold are
        // enforced.
        if (ShopVipManager.GetInst().CheckCanBuyVip(true, currInfo))
        {
            ShopVipManager.GetInst().RequestBuy(vipId);
        }
    }

    private void ClickIcon(GameObject obj)
    {
        // Passes the VIP level so the dialog shows that level's box.
        UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.VipGiftBoxPanel, vipId);
    }
    #endregion
}
