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

    // Each fight opens the bar again, so the counters start from zero.
    void OnEnable()
    {
        mDropCard = 0;
        mDropItem = 0;
        mDropMoney = 0;
        RefreshLabels();
    }

    public void addDropCard(int nCount)
    {
        mDropCard += nCount;
        RefreshLabels();
    }

    public void addDropItem(int nCount)
    {
        mDropItem += nCount;
        RefreshLabels();
    }

    public void addDropMoney(int nMoney)
    {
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

    private void RefreshLabels()
    {
        if (mLabelDropCard != null) mLabelDropCard.text = mDropCard.ToString();
        if (mLabelDropItem != null) mLabelDropItem.text = mDropItem.ToString();
        if (mLabelDropMoney != null) mLabelDropMoney.text = mDropMoney.ToString();
    }
}
