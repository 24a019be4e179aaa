/*
 * Runs the quantity dialog for buying a ranking-shop gift with credit points. SetParam takes the
 * four ints sent by Ranking.OnClickShowBuyDlg and caps the quantity by the affordable count and
 * the daily remaining buys. ResetValue then fills the title, text and icon. The step buttons pass
 * their nData deltas to SetValue, which clamps the quantity and recomputes the cost, and
 * ButtonLockRefresh updates the buy button and flags. ClickBuy checks the cost against points
 * again before it sends request 198 with a LadderRequest.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Controls.NewUICode.Head;

public class UIRankBuyPanle : UIDialogTopBase
{
    /// <summary>
    /// Step buttons; each one carries its quantity delta in the nData of a UIUserData.
    /// </summary>
    public List<GameObject> btnChangeCount ;
    public GameObject btnBuy;
    public GameObject btnClose;

    public UILabel labCount;
    public UILabel labGoldMy;
    public UILabel labGoldCost;
    public UIHead m_Head;

    private bool isCanBuy;
    private int buyCount;
    private int buyCost;

	//每次兑换需要的胜场点数
    private int buyPrice;
	//当日可兑换的次数
    private int daybuytimes;
	//每次兑换获得的数量
	private int count;
	//兑换的道具ID
    private int nItemId;

    /// <summary>
    /// Step limits that ButtonLockRefresh computes and CanClickChange reads.
    /// </summary>
    private bool isCanCutOne;
    private bool isCanCutTen;
    private bool isCanAddOne;
    private bool isCanAddTen;

    //当前可购买最大数目
    private int buyCountMax;
    

    void Start()
    {
        UIEventListener.Get(btnBuy).onClick += ClickBuy;
        UIEventListener.Get(btnClose).onClick += ClickClose;
        foreach(var value in btnChangeCount)
        {
            UIEventListener.Get(value).onClick += ClickChangeCount;
        }
    }

    public override void SetParam(object param)
    {
        var tempValue = (int[])param;
		//兑换道具的ID
        nItemId = tempValue[0];
		//每次兑换需要的胜场点数
        buyPrice = tempValue[1];
		//当日可兑换的次数
        daybuytimes = tempValue[2];
		//每次兑换获得的数量
		count = tempValue[3];

        // The affordable count uses integer division: 250 points at 40 each gives 6, which the
        // clamp then caps at daybuytimes, say 3. Points below the price give 0, which the clamp
        // raises to 1.
        buyCountMax = CharacterManager.GetInst().GetCharacterInfo().mCreditPoint / buyPrice;
        buyCountMax = Mathf.Clamp(buyCountMax, 1, daybuytimes);
        labGoldMy.text = CharacterManager.GetInst().GetCharacterInfo().mCreditPoint.ToString();

        ResetValue();
        ButtonLockRefresh();
    }

    void ResetValue()
    {
        // buyCount starts at 1, and SetValue(0) then applies the clamp and refreshes the labels
        // without changing it.
        buyCount = 1;

        var gift = RankShopManager.GetIns().GetShopItem(nItemId);
        if (gift != null)
        {

            mLblTitle.text = gift.Name;
            mLblContent.gameObject.SetActive(true);
            mLblContent.text = gift.szDesc;

            // Same gift type split as Ranking.RefreshShop: types 6, 3, 7, 4 and 19 as item
            // templates, type 2 as equipment and type 1 as a card.
            if (gift.GiftType == 6 || gift.GiftType == 3 || gift.GiftType == 7 || gift.GiftType == 4 || gift.GiftType == 19)
            {
                var item = Assets.Script.Item.ItemManager.getInstance().getItemTemplate(gift.GiftID);
                if (item != null)
                {
                    int nItemCount = Assets.Script.Item.ItemManager.getInstance().GetItemCount(item.tableId);
                    int nNeedCount = item.NeedPieceNum;
                    m_Head.SetShowItem(item.nImage);
                    var equipTemp = EquipManager.GetInst().GetEquipTemplateInfo(item.cardId);
                    if (equipTemp != null)
                    {
                        m_Head.ShowQuality(equipTemp.quality);
                    }
                    if (item.itemType == Assets.Script.Item.ItemType.ItemType_EquipPiece || item.itemType == Assets.Script.Item.ItemType.ItemType_RolePiece 
                        || item.itemType == Assets.Script.Item.ItemType.ItemType_TreasurePiece || item.itemType == Assets.Script.Item.ItemType.ItemType_WarcraftPiece)
                    {
                        // Piece items get an extra title suffix from the Clips string.
                        mLblTitle.text = mLblTitle.text + UIHelper.GetString(ErrCodeEnum.Clips);
                        m_Head.SetClipCardIcon(true, item);
                    }
                }
            }
            else if (gift.GiftType == 2)
            {
                var item = EquipManager.GetInst().GetEquipTemplateInfo(gift.GiftID);
                m_Head.Clear();
                m_Head.SetShowHead(item.imageHeadId);
                m_Head.ShowQuality(item.quality);
                
            }
            else if (gift.GiftType == 1)
            {
                var item = NewCardManager.GetInst().GetCard(gift.GiftID);
                m_Head.Clear();
                m_Head.SetShowHead(item.mHeadID);
                m_Head.ShowQuality(item.mReliveMax);
            }
        }

        SetValue(0);
    }

    void ClickBuy(GameObject obj)
    {
        if (CanClickBuy())
        {
            // The total cost is compared with the points at click time, not with the value shown
            // when the dialog opened.
            if (GetTotalCost() > CharacterManager.GetInst().GetCharacterInfo().mCreditPoint)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RankPointNotEnoug);
                return;
            }

            var param = new System.Collections.Generic.Dictionary<byte, object>();
            // The request carries the gift id, the amount per exchange and the chosen quantity; it
            // is sent as request 198, and the dialog closes without waiting for a reply.
            var _request = new CardGame.Enums.LadderRequest(SanGuoLogin.UserName, nItemId ,
                (byte)3, count,
                  buyCount, 0, string.Empty,
                SanGuoLogin.SSECRET_KEY);
            _request.ToDictionary(ref param);
            bool _state = SanGuoClient.GetActiveInst().Request(198, param, true);

            base.OnClickCancel(null);
        }
    }

    int GetTotalCost()
    {
        // Adds buyPrice buyCount times, which equals buyCount * buyPrice; for example, 3 * 40 =
        // 120.
        int num = 0;
        for (int i = 1; i <= buyCount; i++)
        {
            num = num + buyPrice;
        }
        return num;
    }

    bool CanClickBuy()
    {
        // Either failure closes the dialog before showing its error.
        if (!isCanBuy)
        {
            base.OnClickCancel(null);
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RankPointNotEnoug);
            return isCanBuy;
        }
        if (buyCountMax <= 0)
        {
            base.OnClickCancel(null);
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RankShopBuyTimesNot);
            return false;
        }
        return true;
    }

    void ClickClose(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    void ClickChangeCount(GameObject obj)
    {
        // The delta comes from the button's UIUserData, for example 10 for a plus-ten button.
        int changed = obj.GetComponent<UIUserData>().nData;

        SetValue(changed);
    }

    void SetValue(int changeCount)
    {
        buyCount += changeCount;
        // The clamp keeps the quantity between 1 and buyCountMax; for example, 2 plus 10 with a
        // maximum of 6 gives 6.
        buyCount = Mathf.Clamp(buyCount, 1, buyCountMax);

        if (buyCount <= 0)
        {
            buyCount = 1;
        }

        buyCost = GetTotalCost();

        labCount.text = buyCount.ToString();

        labGoldCost.text = buyCost.ToString();

        ButtonLockRefresh();

    }

    //更新_____按钮可点击状态
    void ButtonLockRefresh()
    {
        // Buying needs points that cover the cost, a nonzero point total and a nonzero quantity.
        isCanBuy = CharacterManager.GetInst().GetCharacterInfo().mCreditPoint >= buyCost && CharacterManager.GetInst().GetCharacterInfo().mCreditPoint != 0&& buyCount != 0;
        if(buyCountMax <= 0)
        {   
            isCanCutOne = false;
        }
        else
        {
            isCanCutOne = true;
        }

        if(buyCountMax < 10)
        {
            isCanCutTen = false;
        }
        else
        {
            isCanCutTen = true;
        }
        if(buyCount < buyCountMax)
        {
            isCanAddOne = true;
        }
        else
        {
            isCanAddOne = false;
        }
        // Adding ten is allowed only while the result stays within the maximum; a maximum of 12
        // allows it up to a count of 2.
        if (buyCount > buyCountMax - 10)
        {
            isCanAddTen = false;
        }
        else
        {
            isCanAddTen = true;
        }

        UIHelper.SetBtnEnable(btnBuy, isCanBuy);

        // The cost label turns red when the purchase is not allowed.
        if(isCanBuy)
        {
            labGoldCost.color = Color.white;
        }
        else
        {
            labGoldCost.color = Color.red;
        }
    }

    bool CanClickChange(int changeCount)
    {
        // Each known delta maps to its flag and shows an out-of-range error when blocked; any
        // other delta passes.
        if (changeCount == -1)
        {
            if(!isCanCutOne)
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectOutRange);
            return isCanCutOne;
        }
        if (changeCount == -10)
        {
            if (!isCanCutTen)
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectOutRange);
            return isCanCutTen;
        }
        if (changeCount == 1)
        {
            if (!isCanAddOne)
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectOutRange);
            return isCanAddOne;
        }
        if (changeCount == 10)
        {
            if (!isCanAddTen)
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SelectOutRange);
            return isCanAddTen;
        }
        return true;
    }
}
