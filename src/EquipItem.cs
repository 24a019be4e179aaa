/*
 * Fills one row of an equipment bag list and handles its refine button. InitEquipItem stores the
 * item in the inherited currEquipInfo, then writes the name with refine level, price, bonus value,
 * icon and wearer, and the relation to the team card currently picked in EquipManager. Last, it
 * hands the bag type to the base ShowItem, which sets the lock. ChangeStateEuqip switches which
 * sub-panels and buttons the row shows for each list mode. The click handlers read currEquipInfo,
 * so InitEquipItem must run before the row is used.
 */
using Assets.Script.Bag;
using SanGuo.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.CombatSystem;

public class EquipItem : EquipItemBase
{
    #region 配置

    public Transform spriteName;
    public Transform spriteAdd;

    public UILabel labName;
    public UILabel labLevel;
    public UILabel labPrice;

    public UISprite sprAdd;
    public UILabel labAdd;

    //UILabel控件用于显示相生相克
    public UILabel labEquipRelation;
    public UISprite m_SpriteNameBg;
    #endregion

    #region 控件
    public GameObject btnStove;
    #endregion

    void Start()
    {
        // base.Start registers the row, checkbox and strengthen listeners. SetCheckLock(false)
        // then shows the checkbox unless the item is already marked mIsLock.
        base.Start();
        SetCheckLock(false);
        UIEventListener.Get(btnStove).onClick += ClickStove;

    }

    /// <summary>
    /// 初始化装备条目
    /// </summary>
    /// <param name="info">装备数据</param>
    /// <param name="Index">第几个</param>
    /// <param name="type">背包类型</param>
    public void InitEquipItem(NewCardInstanceInfo info, int Index = 0, EquipBagType type = EquipBagType.None)
    {
        try
        {
            currEquipInfo = info;
            currEquipRID = (int)currEquipInfo.rid;
            labName.text = currEquipInfo.equipTemplate.name;
            string qiancengString = "";
            // Refine level is added in NGUI colour markup, green above zero and grey otherwise.
            // For example, refineLevel 3 appends " [00ff00]+3[-]".
            if (currEquipInfo.refineLevel>0)
            {
                qiancengString = " [00ff00]+" + currEquipInfo.refineLevel + "[-]";
            }
            else
            {
                qiancengString = " [808080]+" + currEquipInfo.refineLevel + "[-]";
            }
            labName.text += qiancengString;
            labPrice.text = currEquipInfo.GetEquipSellPrice().ToString();
            sprAdd.spriteName = currEquipInfo.equipTemplate.GetIconNameAdd();

            labAdd.text = "+" + currEquipInfo.GetEquipAddValueBag();
            //进行ICON设置


            InitIcon();

            // The wearer label is shown here first. ShowItem, run at the end, can hide it again
            // when a lock message is set.
            labEquipOn.gameObject.SetActive(true);
            List<long> teamCardInfo = TeamConfigManager.GetIns().GetAllRoleInTeam();
            long cardID = 0;
            // index is a 1-based slot into the team list, and 0 means the item is not worn. For
            // example, index 2 reads teamCardInfo[1].
            if (currEquipInfo.index > 0)
            {
                cardID = teamCardInfo[currEquipInfo.index - 1];
            }

            NewCardInstanceInfo tempNewCardInfo = new NewCardInstanceInfo();
            // A cardID of 0 shows the "no wearer" text in white in place of a card name.
            if (cardID > 0)
            {
                tempNewCardInfo = NewBagManager.getInstance().getCard(cardID);
                labEquipOn.text = UIHelper.GetString(ErrCodeEnum.EquipOn, " " + tempNewCardInfo.tempelateInfo.mCardName);
                labEquipOn.color = Color.yellow;
            }
            else
            {
                labEquipOn.text = UIHelper.GetString(ErrCodeEnum.HaveNoEquip);
                labEquipOn.color = Color.white;
            }

            //相生相克模块===============================>

            //从总管理类中取出当前选中的卡牌，然后去判断是否与装备相生相克

            tempNewCardInfo = NewBagManager.getInstance().getCard(EquipManager.GetInst().selectTeamCardId);

            //用装备ID去查询相生相克的表格,得到对应的卡牌Combination
            List<EquipCollocationInfo> dicCombinationEquip = EquipManager.GetInst().GetEquipCollocationInfo(currEquipInfo.equipTemplate.id);
            bool isRelation = false;
            if (dicCombinationEquip != null)
            {
                foreach (var item in dicCombinationEquip)
                {
                    if (tempNewCardInfo == null)
                        break;
                    // Integer division drops the last digit, so 10234 becomes 10230. Card IDs
                    // differing only in that digit match the same collocation row.
                    int cardIDTmp = tempNewCardInfo.tempelateInfo.mCardID / 10 * 10;
                    if (item.cardID == cardIDTmp)
                    {
                        labEquipRelation.text = UIHelper.GetString(ErrCodeEnum.RelationEquip);
                        labEquipRelation.color = Color.green;
                        // Leaving the loop here keeps the relation text and still runs the
                        // remaining steps of this method for that row.
                        isRelation = true;
                        break;
                    }
                }
            }
            // This also covers a null collocation list and a null selected card.
            if (!isRelation)
            {
                labEquipRelation.text = UIHelper.GetString(ErrCodeEnum.RelationEquipNo);
                labEquipRelation.color = Color.grey;
            }
            //----<

            if (Index == 0)
            {
                // Only the first row (Index 0) renames its stove and strengthen buttons. The other
                // rows keep the names they already have.
                btnStove.name = "ImageButtonStoveNewHand";
                btnStrengh.name = "ImageButtonStrenghNewHand";
            }
            // The type defaults to None, which ShowItem ignores, so the lock state stays as it
            // was.
            ShowItem(type);
        }
        catch (Exception e)
        {
            // A failure anywhere above is logged only, and the row keeps whatever fields were
            // written before it.
            UIDebug.LogError("装备条目错误:" + e.ToString());
        }
    }

    /// <summary>
    /// 更新装备状态
    /// </summary>
    /// <param name="state"></param>
    public void ChangeStateEuqip(EquipItemState state)
    {
        // Normal mode shows the stove and strengthen buttons and hides price, relation and lock.
        // Select shows relation and lock. Sell shows price and lock. The two modes with a lock
        // also narrow the name background from 200 to 145 and move the wearer label from x 53 to x
        // -2.
        switch (state)
        {
            case EquipItemState.Normal:
                labPrice.transform.parent.gameObject.SetActive(false);
                labEquipRelation.transform.parent.gameObject.SetActive(false);
                objLock.transform.parent.gameObject.SetActive(false);
                btnStove.SetActive(true);
                btnStrengh.SetActive(true);
                m_SpriteNameBg.transform.localScale = new Vector3(200f, 38f, 1f);
                labEquipOn.transform.parent.localPosition = new Vector3(53f, 24f, 0f);
                break;
            case EquipItemState.Select:
                labPrice.transform.parent.gameObject.SetActive(false);
                labEquipRelation.transform.parent.gameObject.SetActive(true);
                objLock.transform.parent.gameObject.SetActive(true);
                btnStove.SetActive(false);
                btnStrengh.SetActive(false);
                m_SpriteNameBg.transform.localScale = new Vector3(145f, 38f, 1f);
                labEquipOn.transform.parent.localPosition = new Vector3(-2f, 24f, 0f);
                break;
            case EquipItemState.Sell:
                labPrice.transform.parent.gameObject.SetActive(true);
                labEquipRelation.transform.parent.gameObject.SetActive(false);
                objLock.transform.parent.gameObject.SetActive(true);
                btnStove.SetActive(false);
                btnStrengh.SetActive(false);
                m_SpriteNameBg.transform.localScale = new Vector3(145f, 38f, 1f);
                labEquipOn.transform.parent.localPosition = new Vector3(-2f, 24f, 0f);
                // Only Sell resets the lock. It still stays locked when mIsLock is set.
                SetCheckLock(false);
                break;
            default:
                break;
        }
    }



    /// <summary>
    /// 点击熔炼按钮
    /// </summary>
    /// <param name="obj"></param>
    private void ClickStove(GameObject obj)
    {
        // The refine cap is checked first, then quality 0. The refining panel opens only when both
        // checks pass, and it receives currEquipInfo.
        if (currEquipInfo.refineLevel >= currEquipInfo.equipTemplate.GetStoveLevelMax())
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RefineLvInMax);
            return;
        }

        if (currEquipInfo.equipTemplate.quality == 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CQualityCardCannotRefine);
            return;
        }
        UIManager.GetIns().ShowUI(GameUIType.EquipRefiningPanel, currEquipInfo);
    }
}
