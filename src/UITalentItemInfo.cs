/// <summary>
/// 选择卡牌继承界面，选择牌之前的界面用到的单个项
/// </summary>
using UnityEngine;
using Assets.Script.Strength;

/// <summary>
/// One entry in the talent selection panel. UITalent fills it per slot and receives the pick
/// through onClickDelegate.
/// </summary>
public class UITalentItemInfo : MonoBehaviour
{
    public delegate void OnClickDelegate(int talentIdx, NewCardInstanceInfo cardInstanceInfo);
    public GameObject m_GObjBtn;
    public UILabel m_LabelTalentName;
    public UILabel m_LabelTalentDesc;
    public UILabel m_LabelBtnText;
    public UISprite m_SpriteBtnBg;
    NewCardInstanceInfo m_CardInstanceInfo = null;
    public OnClickDelegate onClickDelegate;

    /// <summary>
    /// -1 marks an entry with no usable talent; OnClickBtn ignores clicks while it is -1.
    /// </summary>
    private int m_iTalentIdx = -1;

    void Start()
    {
        UIEventListener.Get(m_GObjBtn).onClick = this.OnClickBtn;
    }

    // 用来选择牌
    void OnClickBtn(GameObject g)
    {
        // Fires only when a delegate, a valid slot and a card are all set. It then clears the slot
        // and card, so a second click does nothing until InitTalentItemInfo fills the entry again.
        if (onClickDelegate != null && m_iTalentIdx != -1 && m_CardInstanceInfo != null)
        {
            onClickDelegate(m_iTalentIdx, m_CardInstanceInfo);
            m_iTalentIdx = -1;
            m_CardInstanceInfo = null;
        }
    }

    /// <summary>
    /// Stores the card first and keeps it only if nTalentId resolves to a TalentInfo. Otherwise the
    /// slot and card are reset and the no-talent texts are shown.
    /// </summary>
    public void InitTalentItemInfo(int nTalentId, int talentIdx, NewCardInstanceInfo cardInstanceInfo)
    {
        m_CardInstanceInfo = cardInstanceInfo;
        TalentInfo talentInfo = TalentManager.getInstance().getTalent(nTalentId);
        if (talentInfo != null)
        {
            m_iTalentIdx = talentIdx;
            if (null != m_LabelTalentName)
            {
                m_LabelTalentName.text = talentInfo.GetNameWithColor();
            }
            if (null != m_LabelTalentDesc)
            {
                m_LabelTalentDesc.text = talentInfo.sDes;
            }
            SetBtnState(Color.white);
        }
        else
        {
            m_iTalentIdx = -1;
            m_CardInstanceInfo = null;
            if (null != m_LabelTalentName)
            {
                m_LabelTalentName.text = UIHelper.GetString(ErrCodeEnum.HaveNoTalent);
                m_LabelTalentName.color = Color.gray;
                // The button is greyed only when the name label exists.
                SetBtnState(Color.gray);
            }

            if (null != m_LabelTalentDesc)
            {
                m_LabelTalentDesc.text = UIHelper.GetString(ErrCodeEnum.HaveNoDescription);
            }
        }
    }

    void SetBtnState(Color color)
    {
        if (null != m_LabelBtnText)
        {
            m_LabelBtnText.color = color;
        }
        if (null != m_SpriteBtnBg)
        {
            m_SpriteBtnBg.color = color;
        }
    }
}
