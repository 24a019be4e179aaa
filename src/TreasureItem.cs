/*
 * Fills one list row for a treasure-type equipment card and switches the row's layout between
 * normal, select and sell views. InitEquipItem stores the card in the inherited currEquipInfo and
 * currEquipRID fields and writes the name, sell price and three stat bonuses. It then counts
 * opened light slots against the slot count TreasureManager gives for the quality, names the team
 * card holding the item, and checks whether the selected team card pairs with it.
 * ChangeStateTreasure only shows, hides and moves child objects and never reads the card. The wash
 * button opens the opening-light panel with the stored card.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Bag;
using System;
using Assets.Script.CombatSystem;

public class TreasureItem : EquipItemBase
{
    public Transform spriteName;
    public Transform spriteAdd;

    public UILabel labName;
    public UILabel labPrice;
    public UILabel labAddAttack;
    public UILabel labAddHp;
    public UILabel labAddSpeed;
    public UILabel labEquipRelation;
    public UILabel labOpenLight;
    public GameObject btnWash;

    /// <summary>
    /// The base Start runs before the wash handler is attached. btnWash is optional, and the lock
    /// check starts cleared.
    /// </summary>
    void Start()
    {
        base.Start();

        if (btnWash != null)
        {
            UIEventListener.Get(btnWash).onClick += ClickWash;
        }

        SetCheckLock(false);
    }     

    public void InitEquipItem(NewCardInstanceInfo info)
    {
        // The whole fill is wrapped so that any exception is logged instead of propagating. Labels
        // set before the failure keep their new text.
        try
        {
            currEquipInfo = info;
            currEquipRID = (int)currEquipInfo.rid;

            labName.text = currEquipInfo.equipTemplate.name;
            labPrice.text = currEquipInfo.GetEquipSellPrice().ToString();
            // Stat bonuses are shown as percentages, so an Attack of 12 renders as "+12%".
            labAddAttack.text = "+" + currEquipInfo.Attack.ToString() + "%"; 
            labAddHp.text = "+" + currEquipInfo.Hp.ToString() + "%";
            labAddSpeed.text = "+" + currEquipInfo.Speed.ToString() + "%";
            InitIcon();

            // Only the first totalCount open flags are read, because quality decides how many
            // slots exist. For quality B the count is 3, so flags {1,0,1,0,0} give haveCountByCell
            // 2.
            int totalCount = TreasureManager.GetInst().GetOpenLightCount((E_CardReliveMax)currEquipInfo.equipTemplate.quality);
            int haveCountByCell = 0;
            for (int i = 0; i < totalCount; i++)
            {
                if (currEquipInfo.m_iArrayOpenLightIsOpen[i] == 1)
                {
                    haveCountByCell++;
                }
            }
            // Uses colour tags: red when no slot is open, green otherwise. "[-]" ends the colour
            // before the "/total" part, giving for example "[00ff00]2[-]/3".
            string color = haveCountByCell == 0 ? "[ff0000]" : "[00ff00]";
            labOpenLight.text = color + haveCountByCell + "[-]/" + totalCount;

            labEquipOn.gameObject.SetActive(true);
            List<long> treasureIdList = TeamConfigManager.GetIns().GetAllRoleInTeam(false);
            long treasureOnCardiId = 0;
            // An index of 0 means no card holds the item. Otherwise index is 1-based into the list
            // from GetAllRoleInTeam(false), so index 2 reads element 1, the second member.
            if (currEquipInfo.index != 0)
            {
                treasureOnCardiId = treasureIdList[currEquipInfo.index - 1];
            }

            // This instance is only a placeholder. It is overwritten by the selected-card lookup
            // below in either branch.
            NewCardInstanceInfo onCardInfo = new NewCardInstanceInfo();
            if (treasureOnCardiId > 0)
            {
                onCardInfo = NewBagManager.getInstance().getCard(treasureOnCardiId);
                labEquipOn.text = UIHelper.GetString(ErrCodeEnum.EquipOn, " " + onCardInfo.tempelateInfo.mCardName);
                labEquipOn.color = UnityEngine.Color.yellow;
            }
            else
            {
                labEquipOn.text = UIHelper.GetString(ErrCodeEnum.HaveNoEquip);
                labEquipOn.color = UnityEngine.Color.white;
            }

            // The relation check uses the card currently selected in EquipManager, not the card
            // wearing this item.
            onCardInfo = NewBagManager.getInstance().getCard(EquipManager.GetInst().selectTeamCardId);

            List<EquipCollocationInfo> ecList = EquipManager.GetInst().GetEquipCollocationInfo(currEquipInfo.equipTemplate.id);
            if (ecList != null)
            {
                foreach (EquipCollocationInfo ec in ecList)
                {
                    if (onCardInfo == null)
                        break;
                    // The card ID has its last digit cleared by integer division, so 10235 becomes
                    // 10230. Any card ID differing only in the last digit therefore matches the
                    // same collocation entry.
                    int cardColocationID = onCardInfo.tempelateInfo.mCardID / 10 * 10;
                    if (ec.cardID == cardColocationID)
                    {
                        labEquipRelation.text = UIHelper.GetString(ErrCodeEnum.RelationEquip);
                        labEquipRelation.color = UnityEngine.Color.green;
                        // Returning here skips the "no relation" text below, so the first matching
                        // entry decides the result.
                        return;
                    }
                }
            }

            // Reached when the list is null, empty or has no match, or when the selected card is
            // null, which breaks the loop.
            labEquipRelation.text = UIHelper.GetString(ErrCodeEnum.RelationEquipNo);
            labEquipRelation.color = UnityEngine.Color.grey;
        }
        catch (Exception e)
        {
            UIDebug.LogError("宝物条目错误:" + e.ToString());
        }
        
    }

    /// <summary>
    /// Each state sets visibility and positions absolutely, so the result does not depend on the
    /// previous state. Select and Sell share one layout and differ only in whether the price or the
    /// relation panel shows; Sell also clears the lock check. A state not listed changes nothing.
    /// </summary>
    public void ChangeStateTreasure(EquipItemState state)
    {
        switch (state)
        {
            case EquipItemState.Normal:
                labPrice.transform.parent.gameObject.SetActive(false);
                labEquipRelation.transform.parent.gameObject.SetActive(false);
                objLock.transform.parent.gameObject.SetActive(false);

                btnWash.SetActive(true);
                btnStrengh.SetActive(true);
                // In the normal view the open-light counter sits lower, at y -35. The stat row is
                // widened to 410 and moved to y 0, using the room left by the hidden price,
                // relation and lock panels.
                labOpenLight.transform.parent.localPosition = new Vector3(-46f, -35f, 0f);
                labAddAttack.transform.parent.parent.FindChild("SlicedSprite Background").localScale = new Vector3(410f, 38f, 1f);
                labAddAttack.transform.parent.parent.localPosition = new Vector3(-150f, 0f, 0f);
                labAddAttack.transform.parent.localPosition = new Vector3(21f, 0f, 0f);
                labAddHp.transform.parent.localPosition = new Vector3(175f, 0f, 0f);
                labAddSpeed.transform.parent.localPosition = new Vector3(330f, 0f, 0f);
                break;
            case EquipItemState.Select:
                labPrice.transform.parent.gameObject.SetActive(false);
                labEquipRelation.transform.parent.gameObject.SetActive(true);
                objLock.transform.parent.gameObject.SetActive(true);

                btnWash.SetActive(false);
                btnStrengh.SetActive(false);
                labOpenLight.transform.parent.localPosition = new Vector3(-46f, 1f, 0f);
                labAddAttack.transform.parent.parent.FindChild("SlicedSprite Background").localScale = new Vector3(350f, 38f, 1f);
                labAddAttack.transform.parent.parent.localPosition = new Vector3(-150f, -38f, 0f);
                labAddAttack.transform.parent.localPosition = new Vector3(21f, 0f, 0f);
                labAddHp.transform.parent.localPosition = new Vector3(145f, 0f, 0f);
                labAddSpeed.transform.parent.localPosition = new Vector3(265f, 0f, 0f);
                break;
            case EquipItemState.Sell:
                labPrice.transform.parent.gameObject.SetActive(true);
                labEquipRelation.transform.parent.gameObject.SetActive(false);
                objLock.transform.parent.gameObject.SetActive(true);

                btnWash.SetActive(false);
                btnStrengh.SetActive(false);
                labOpenLight.transform.parent.localPosition = new Vector3(-46f, 1f, 0f);
                labAddAttack.transform.parent.parent.FindChild("SlicedSprite Background").localScale = new Vector3(350f, 38f, 1f);
                labAddAttack.transform.parent.parent.localPosition = new Vector3(-150f, -38f, 0f);
                labAddAttack.transform.parent.localPosition = new Vector3(21f, 0f, 0f);
                labAddHp.transform.parent.localPosition = new Vector3(145f, 0f, 0f);
                labAddSpeed.transform.parent.localPosition = new Vector3(265f, 0f, 0f);
                SetCheckLock(false);
                break;
        }
    }

    /// <summary>
    /// Passes currEquipInfo to the opening-light panel, so it depends on InitEquipItem having run
    /// first.
    /// </summary>
    private void ClickWash(GameObject obj)
    {
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.OpeningTheLightPanel, currEquipInfo);
    }
}
