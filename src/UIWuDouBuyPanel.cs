using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buy dialog of the battle story shop (DialogType.WuDouBuyPanel): how many of a row to buy
/// for the PVP points the player holds; the buy goes to the server through PVPManager.RequestBuy.
/// </summary>
public class UIWuDouBuyPanel : UIDialogTopBase
{
    /// <summary>Buttons whose UIUserData.nData is the count step, such as -10, -1, 1, 10.</summary>
    public List<GameObject> btnChangeCount = new List<GameObject>();
    public GameObject btnBuy;
    public GameObject btnClose;
    public UILabel labCount;
    public UILabel labPointMy;
    public UILabel labPointCost;

    private int mItemId;
    private int mPrice;
    private int mBuyCount;

    void Start()
    {
        UIEventListener.Get(btnBuy).onClick = OnClickBuy;
        UIEventListener.Get(btnClose).onClick = OnClickCancel;
        foreach (GameObject btn in btnChangeCount)
        {
            UIEventListener.Get(btn).onClick = OnClickChangeCount;
        }
    }

    /// <summary>param is int[] { shop row id, its image id, its price in points }, as UIBattleStory opens it.</summary>
    public override void SetParam(object param)
    {
        int[] values = (int[])param;
        mItemId = values[0];
        mPrice = Mathf.Max(1, values[2]);
        mBuyCount = 1;
        BattleShopItem item = BattleStoryShopManager.GetIns().GetShopItem(mItemId);
        mLblTitle.text = item == null ? string.Empty : item.szName;
        mLblContent.text = item == null ? string.Empty : item.szDesc;
        Refresh();
    }

    void Refresh()
    {
        int points = CharacterManager.GetInst().GetCharacterInfo().mPVPoint;
        labCount.text = mBuyCount.ToString();
        labPointMy.text = points.ToString();
        labPointCost.text = (mPrice * mBuyCount).ToString();
        labPointCost.color = points >= mPrice * mBuyCount ? Color.white : Color.red;
    }

    /// <summary>The count moves by the button's step, from one to as many as the points pay for.</summary>
    void OnClickChangeCount(GameObject go)
    {
        UIUserData data = go.GetComponent<UIUserData>();
        if (data == null)
        {
            return;
        }
        int most = Mathf.Max(1, CharacterManager.GetInst().GetCharacterInfo().mPVPoint / mPrice);
        mBuyCount = Mathf.Clamp(mBuyCount + data.nData, 1, most);
        Refresh();
    }

    void OnClickBuy(GameObject go)
    {
        if (CharacterManager.GetInst().GetCharacterInfo().mPVPoint < mPrice * mBuyCount)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.PVPPointLow);
            return;
        }
        OnClickCancel(null);
        PVPManager.GetIns().RequestBuy(mItemId, mBuyCount);
    }
}
