using UnityEngine;

/// <summary>
/// Fight top bar: counts the cards, items and silver dropped during the current fight.
/// </summary>
public class UIFightTop : MonoBehaviour
{
    public UILabel mLabelDropCard;
    public UILabel mLabelDropItem;
    public UILabel mLabelDropMoney;

    private int mDropCard = 0;
    private int mDropItem = 0;
    private int mDropMoney = 0;
    private BattleQueueInfo mBattle = null;

    void OnEnable()
    {
        CheckBattle();
        RefreshLabels();
    }

    public void addDropCard(int nCount)
    {
        CheckBattle();
        mDropCard += nCount;
        RefreshLabels();
    }

    public void addDropItem(int nCount)
    {
        CheckBattle();
        mDropItem += nCount;
        RefreshLabels();
    }

    public void addDropMoney(int nMoney)
    {
        CheckBattle();
        mDropMoney += nMoney;
        RefreshLabels();
    }

    /// <summary>
    /// Puts the bar and all its children back on the Default layer, under the result screen.
    /// </summary>
    public void SetDefaultLayer()
    {
        SetLayer(transform, LayerMask.NameToLayer("Default"));
    }

    private void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            SetLayer(trans.GetChild(i), layer);
        }
    }

    // The counters start from zero in each new battle; the bar itself is hidden and shown during one.
    private void CheckBattle()
    {
        BattleQueueInfo battle = BattleManager.GetInst().GetCurrentBattle();
        if (battle != mBattle)
        {
            mBattle = battle;
            mDropCard = 0;
            mDropItem = 0;
            mDropMoney = 0;
        }
    }

    private void RefreshLabels()
    {
        if (mLabelDropCard != null) mLabelDropCard.text = mDropCard.ToString();
        if (mLabelDropItem != null) mLabelDropItem.text = mDropItem.ToString();
        if (mLabelDropMoney != null) mLabelDropMoney.text = mDropMoney.ToString();
    }
}
