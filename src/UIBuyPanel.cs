using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Top dialog choosing how many of a shop item to buy; each further one costs the price step more.
/// The chosen count goes to the handler given to RegisterEventBuy.
/// </summary>
public class UIBuyPanel : UIDialogTopBase
{
    public delegate void Delegate_Buy(int buyCount);

    /// <summary>Buttons whose UIUserData.nData is the count step, such as -10, -1, 1, 10.</summary>
    public List<GameObject> btnChangeCount = new List<GameObject>();
    public GameObject btnBuy;
    public GameObject btnClose;
    public UILabel labCount;
    public UILabel labGoldMy;
    public UILabel labGoldCost;

    private int mPrice;
    private int mPriceUp;
    private int mMaxCount;
    private int mBuyCount;
    private Delegate_Buy mEventBuy;

    void Start()
    {
        UIEventListener.Get(btnBuy).onClick = OnClickBuy;
        UIEventListener.Get(btnClose).onClick = OnClickCancel;
        foreach (GameObject btn in btnChangeCount)
        {
            UIEventListener.Get(btn).onClick = OnClickChangeCount;
        }
    }

    /// <summary>param is int[] { price of the next one, price step, most that can be bought, goods number }; the goods are the caller's.</summary>
    public override void SetParam(object param)
    {
        int[] values = (int[])param;
        mPrice = values[0];
        mPriceUp = values[1];
        mMaxCount = Mathf.Max(1, values[2]);
        mEventBuy = null;
        mBuyCount = 1;
        Refresh();
    }

    public void RegisterEventBuy(Delegate_Buy eventBuy)
    {
        mEventBuy = eventBuy;
    }

    long GetTotalCost()
    {
        long cost = 0;
        for (int i = 0; i < mBuyCount; i++)
        {
            cost += mPrice + i * mPriceUp;
        }
        return cost;
    }

    /// <summary>What the player pays with: his gold.</summary>
    protected virtual long Held()
    {
        return CharacterManager.GetInst().GetCharacterInfo().mGold;
    }

    /// <summary>Too little to pay: the offer to recharge.</summary>
    protected virtual void TooLittle()
    {
        UIHelper.ShowDialogSelect();
    }

    void Refresh()
    {
        long gold = Held();
        long cost = GetTotalCost();
        labCount.text = mBuyCount.ToString();
        labGoldMy.text = gold.ToString();
        labGoldCost.text = cost.ToString();
        labGoldCost.color = gold >= cost ? Color.white : Color.red;
    }

    void OnClickChangeCount(GameObject go)
    {
        UIUserData data = go.GetComponent<UIUserData>();
        if (data == null)
        {
            return;
        }
        mBuyCount = Mathf.Clamp(mBuyCount + data.nData, 1, mMaxCount);
        Refresh();
    }

    void OnClickBuy(GameObject go)
    {
        if (Held() < GetTotalCost())
        {
            TooLittle();
            return;
        }
        OnClickCancel(null);
        if (mEventBuy != null)
        {
            mEventBuy(mBuyCount);
        }
    }
}
