/*
 * Shows one prop shop row and handles its buy button. InitInfo fills the labels and hides the row
 * when the player's VIP level allows no purchases or the daily limit is used up. The remaining
 * count and the price are derived from the player's purchase record, the VIP-level limit and
 * either the shared price table or the linear Price/PriceUp formula. A click buys one item
 * directly when only one remains, and otherwise opens a quantity panel whose confirmation sends
 * the request through ShopPropManager.
 */
using UnityEngine;

public class UIItemShopProp : MonoBehaviour
{
    public UILabel labName;
    public UILabel labCount;
    public UILabel labDesc;
    public UILabel labPrice;
    public GameObject objBtnBuy;

    public Transform traAwardFather;
    public UIDialogAwardItem scrAward;

    /// <summary>
    /// Set by InitInfo; every later query and purchase uses this row's item.
    /// </summary>
    private ShopPropInfo currInfo;
    private UIBuyPanel scrBuy;

    void Start()
    {
        // Registered in Start, so clicks go to ClickBuy only after the component has started.
        UIEventListener.Get(objBtnBuy).onClick = ClickBuy;
    }

    #region 初始化信息

    public void InitInfo(ShopPropInfo info)
    {
        currInfo = info;

        labName.text = currInfo.GoodsName;

        int countCanBuy = GetCanBuyCount();
        // VIPBuyTime must have an entry for the current VIP level, or this index throws.
        int countDayCanBuy = currInfo.VIPBuyTime[VipManager.GetInstance().VipLevel];
        // The count label is set before the visibility check, so it is already current when a
        // hidden row is shown again.
        labCount.text = UIHelper.GetString(ErrCodeEnum.TodayCanBuy, countCanBuy.ToString());

        // Rows the player cannot buy from are hidden rather than disabled, and the rest of the
        // setup is skipped.
        if (0 == countDayCanBuy || 0 == countCanBuy)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }
        labDesc.text = currInfo.PSWord;

        labPrice.text = GetGoodsPrice().ToString();
        // Shows the item's icon. The -1 is passed as the award amount, and the name is hidden.
        scrAward.InitContent(new DialogAwardInfo((AwardType)currInfo.GoodsType, currInfo.GoodsID, -1), AwardStyle.None);
        scrAward.InitShowName(false);

        // Called with no tip, so the button state updates quietly.
        CheckBtnEnable();
    }
    #endregion

    #region 获取

    private int GetCanBuyCount()
    {
        int buyedCount = CharacterManager.GetInst().GetCharacterInfo().GetPropShopRecord(currInfo.GoodsNumber);
        // The current VIP level's limit minus purchases so far; for example, a limit of 5 with 2
        // bought leaves 3.
        int countCanBuy = currInfo.VIPBuyTime[VipManager.GetInstance().VipLevel] - buyedCount;

        return countCanBuy;
    }

    #region 获得物品的价格

    int GetGoodsPrice()
    {
        int returnValue = 0;

        // The shared tier table takes priority and gives the price of the next single purchase.
        if (ShopPropManager.GetInst().DicAllPrice.ContainsKey(currInfo.GoodsNumber))
        {
            returnValue = ShopPropManager.GetInst().DicAllPrice[currInfo.GoodsNumber].GetPrice(1);
        }
        else
        {
            // Without a tier entry the price rises linearly. For example, Price 50, PriceUp 10 and
            // 2 bought gives 50 + 2*10 = 70.
            returnValue = currInfo.Price + CharacterManager.GetInst().GetCharacterInfo().GetPropShopRecord(currInfo.GoodsNumber) * currInfo.PriceUp;
        }
        return returnValue;

    }
    #endregion
    #endregion

    #region 按钮事件

    private void CheckBtnEnable()
    {
        UIHelper.SetBtnEnable(objBtnBuy, BoolBtnEnable(false));
    }

    #region 能不能点击按钮

    private bool BoolBtnEnable(bool isTip)
    {
        int countCanBuy = GetCanBuyCount();
        // The count is checked before gold, so an exhausted item shows the count error and not the
        // gold dialog.
        if (0 == countCanBuy)//购买次数不足
        {
            if (isTip)
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoEnoughCount, DialogType.Error);
            return false;
        }
        // Compares against the price of one more unit only.
        if (CharacterManager.GetInst().GetCharacterInfo().mGold < GetGoodsPrice())	//筹码不够
        {
            if (isTip)
                UIHelper.ShowDialogSelect();
            return false;
        }

        return true;
    }
    #endregion

    #region 点击购买

    private void ClickBuy(GameObject obj)
    {
        if (BoolBtnEnable(true))
        {
            int maxCount = GetCanBuyCount();
            // Buying one item needs no quantity choice, so the request is sent at once.
            if (maxCount > 1)
            {
                // The buy panel receives, in this order: next unit price, per-purchase increment,
                // maximum quantity and GoodsNumber.
                int[] objects = new int[] { GetGoodsPrice(), currInfo.PriceUp, maxCount, currInfo.GoodsNumber };
                GameObject objBuy = UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.BuyPanel, objects);
                scrBuy = objBuy.GetComponent<UIBuyPanel>();
                // The panel calls ClickBuyOK with the chosen quantity.
                scrBuy.RegisterEventBuy(ClickBuyOK);
            }
            else
            {
                ShopPropManager.GetInst().RequestBuy(currInfo.GoodsNumber, 1);
            }
        }
    }

    private void ClickBuyOK(int buyCount)
    {
        // A zero quantity shows an error and sends no request.
        if (buyCount == 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectLeastOne, DialogType.Error);
            return;
        }

        ShopPropManager.GetInst().RequestBuy(currInfo.GoodsNumber, buyCount);
    }
    #endregion

    #endregion
}
