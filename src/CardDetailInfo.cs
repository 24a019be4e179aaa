using UnityEngine;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Strength;

/// <summary>
/// The card detail dialog (DialogType.CardDetail, view 武将详情界面), shown on top by
/// UIPopupErrorManager: a card's head, name, level, stars, attack, hp, speed, leadership and
/// talents, and its skills in the info block (UICardBaseInfo). While shown it takes the card that
/// CharacterManager.ShowCardDetail (an owned card) or HandBookManager.ShowCardDetail (a card of the
/// handbook, at its first level) hands on after opening it; the cancel button closes it.
/// </summary>
public class CardDetailInfo : UIDialogTopBase
{
    public UIHead m_Head;
    public UILabel m_LabelName;
    public UILabel m_LabelLevel;
    public UILabel m_LabelAttack;
    public UILabel m_LabelHp;
    public UILabel m_LabelSpeed;
    public UILabel m_LabelLead;
    public GameObject m_GObjStar;
    /// <summary>The three talents, opening at stars 3, 6 and 9.</summary>
    public UILabel[] m_LabelTalent;
    public UICardBaseInfo m_CardBaseInfo;

    void OnEnable()
    {
        CharacterManager.EvnRefreshCharDetail += ShowCard;
        HandBookManager.Event_RefreshHandBookDetail += ShowHandBookCard;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        CharacterManager.EvnRefreshCharDetail -= ShowCard;
        HandBookManager.Event_RefreshHandBookDetail -= ShowHandBookCard;
    }

    void ShowCard(NewCardInstanceInfo card)
    {
        ShowTemplate(card.tempelateInfo, card.Level);
        m_LabelAttack.text = card.GetCardInstanceActualATK().ToString();
        m_LabelHp.text = card.GetCardInstanceActualHp().ToString();
        m_LabelSpeed.text = card.GetCardInstanceActualSpeed().ToString();
        m_LabelLead.text = card.GetCardInstanceActualLeadWithColor();
        int[] talents = { card.talent1, card.talent2, card.talent3 };
        for (int i = 0; i < m_LabelTalent.Length && i < talents.Length; i++)
        {
            TalentInfo talent = TalentManager.getInstance().getTalent(talents[i]);
            if (talent == null)
            {
                m_LabelTalent[i].text = UIHelper.GetString(ErrCodeEnum.HaveNoTalent);
            }
            else
            {
                m_LabelTalent[i].text = talent.sName;
                talent.SetTalentLabelColor(m_LabelTalent[i], talent.bRare);
            }
        }
        m_CardBaseInfo.InitCardInfo(card, null);
    }

    void ShowHandBookCard(NewCardInfo card)
    {
        ShowTemplate(card, 1);
        m_LabelAttack.text = NewCardManager.GetInst().GetNewCardAttack(card.mCardID, 1).ToString("0");
        m_LabelHp.text = NewCardManager.GetInst().GetNewCardHp(card.mCardID, 1).ToString("0");
        m_LabelSpeed.text = NewCardManager.GetInst().GetNewCardSpeed(card.mCardID, 1).ToString("0");
        m_LabelLead.text = card.mLeaderShip.ToString();
        m_CardBaseInfo.InitCardInfo(null, card);
    }

    void ShowTemplate(NewCardInfo card, int level)
    {
        m_Head.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(card));
        m_LabelName.text = card.mCardName;
        m_LabelLevel.text = level + "/" + card.mMaxLevel;
        UIHelper.CreateNewStar(UIHelper.GetCardStar(card.mCardID, true), m_GObjStar.transform);
    }
}
