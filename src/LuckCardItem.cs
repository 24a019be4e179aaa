/*
 * Fills a card row with the name and head picture of the card an EquipCollocationInfo refers to;
 * it does nothing for an unknown card id and skips any label or head view that is not assigned.
 */
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Friend;
using UnityEngine;

public class LuckCardItem : MonoBehaviour
{

    public UILabel m_LabelCardName;
    public UIHead m_UIHead;

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="info"></param>
    public void InitBaseInfo(EquipCollocationInfo info)
    {
        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(info.cardID);
        if (cardInfo == null)
            return;
        if (null != m_LabelCardName)
        {
            m_LabelCardName.text = cardInfo.mCardName;
        }

        HeadInfo sHeadInfo = NewCardManager.GetInst().GetCardHeadInfo(cardInfo);
        if (sHeadInfo != null)
        {
            if (null != m_UIHead)
            {
                m_UIHead.SetShowHead(sHeadInfo);
            }
        }

    }
}
