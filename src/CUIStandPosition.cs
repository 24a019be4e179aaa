/*
 * Fills a stand-position popup from one table entry. It shows the current and maximum level, the
 * current effect percentage, which stat the effect boosts, an optional best bonus, and the cost
 * item's name with its held and needed counts. Init also records whether the player holds enough
 * of that item, and IsFullItem reports this afterwards.
 */
using Assets.Script.Item;
using UnityEngine;

public class CUIStandPosition : UIPopupBase
{
    public UILabel m_LabelEffetStatic;
    public UILabel m_LabelEffect;
    public UILabel m_LabelCurrentLevel;
    public UILabel m_LabelMaxLevel;
    public UILabel m_LabelCurrentPercent;
    public UILabel m_LabelBestPercent;
    public UILabel m_LabelName;
    public UILabel m_LabelNum;
    public CUIButtonMessage m_OnLevel;
    /// <summary>
    /// Set only by Init when the cost item template exists; it stays false until then.
    /// </summary>
    private bool m_bIsFullItem;

    private void OnEnable()
    {
    }
    public CUIStandPosition()
    {
    }
    public void Init(CTabeStandPosistion.CStandPositionInfo info, CUISecondHero.ESecondHeroType type, RelationInfo[] grid, int MaxLevel, bool bBestSecond = false)
    {
        this.m_LabelEffetStatic.text = UIHelper.GetString(ErrCodeEnum.StandPositionStatic, null);
        this.m_LabelCurrentLevel.text = info.m_iStandPositionID.ToString();
        this.m_LabelMaxLevel.text = MaxLevel.ToString();
        this.m_LabelCurrentPercent.text = info.GetCurrentEffect(type).ToString() + "%";
        if (type == CUISecondHero.ESecondHeroType.TypeAttack)
        {
            this.m_LabelEffect.text = UIHelper.GetString(ErrCodeEnum.AddAtttack, null);
        }
        else if (type == CUISecondHero.ESecondHeroType.TypeHP)
        {
            this.m_LabelEffect.text = UIHelper.GetString(ErrCodeEnum.AddHP, null);
        }
        else if (type == CUISecondHero.ESecondHeroType.TypeSpeed)
        {
            this.m_LabelEffect.text = UIHelper.GetString(ErrCodeEnum.AddSpeed, null);
            this.m_LabelBestPercent.text = grid[2].mAddProperty.ToString() + "%";
        }
        // The bonus comes from grid at the index (int)type, so grid must have an entry for that
        // enum value. For example, an mAddProperty of 5 shows "+5%".
        if (bBestSecond)
        {
            this.m_LabelBestPercent.text = "+";
            UILabel bestLabel = this.m_LabelBestPercent;
            bestLabel.text += grid[(int)type].mAddProperty.ToString();
            UILabel bestLabelSuffix = this.m_LabelBestPercent;
            bestLabelSuffix.text += "%";
        }
        else
        {
            this.m_LabelBestPercent.text = string.Empty;
        }
        // If no template matches the cost ID, the name and count labels and m_bIsFullItem keep
        // their earlier values.
        Assets.Script.Item.Model.BaseItem itemTemplate = ItemManager.getInstance().getItemTemplate(info.m_iCostID);
        if (itemTemplate != null)
        {
            this.m_LabelName.text = itemTemplate.name;
            if (ItemManager.getInstance().getItem(info.m_iCostID) != null)
            {
                this.m_LabelNum.text = ItemManager.getInstance().getItem(info.m_iCostID).getCount().ToString();
            }
            else
            {
                this.m_LabelNum.text = "0";
            }
            // Builds the text held/needed. Holding 3 of a cost of 5 shows "3/5".
            this.m_LabelNum.text += "/";
            UILabel numLabel = this.m_LabelNum;
            numLabel.text += info.m_iCostNum;
            // A missing item counts as not enough. The count turns green only when held is at
            // least needed.
            if (ItemManager.getInstance().getItem(info.m_iCostID) != null && ItemManager.getInstance().getItem(info.m_iCostID).getCount() >= info.m_iCostNum)
            {
                this.m_bIsFullItem = true;
                this.m_LabelNum.color = Color.green;
            }
            else
            {
                this.m_LabelNum.color = Color.red;
                this.m_bIsFullItem = false;
            }
        }
    }
    /// <summary>
    /// Returns the value left by the last Init.
    /// </summary>
    public bool IsFullItem()
    {
        return this.m_bIsFullItem;
    }
}
