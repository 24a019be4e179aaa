/*
 * Shows one talent slot: it fills a name and a description label on either the left ("now") or
 * right ("next") side from a TalentInfo, or from fallback strings when there is none, and switches
 * the slot between an enabled and a disabled look. SetPanelEnable controls clickability, child
 * tint, button sprite and a rotating effect that is created on first enable and only toggled after
 * that. Start disables the slot, so it stays inert until a caller enables it.
 */
using UnityEngine;
using Assets.Script.Strength;

public class TalentUnit : MonoBehaviour
{
    public UISprite m_SpriteBtnBg;
    public GameObject btnStudy;     //按钮

    public UILabel labSkillNow;     //天赋名称
    public UILabel labSkillNext;
    public UILabel labSkillDesNow;  //天赋描述
    public UILabel labSkillDesNext;
    public UISprite sprSkillTag;    //天赋类型标签
    public GameObject sprSkillFX;   //天赋技特效

    /// <summary>
    /// Created lazily by the first SetPanelEnable(true) and then only shown or hidden, so each unit
    /// holds at most one such effect.
    /// </summary>
    private GameObject m_GObjInheritBtnEffect;//普通按钮特效

    void Start()
    {
        // Every unit starts disabled: collider off, children gray, skill effect hidden.
        SetPanelEnable(false);
    }
    /// <summary>
    /// 按钮可用显示切换
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetPanelEnable(bool isEnable,bool isFont = true)
    {
        // Turning off the collider stops clicks on the study button; the gray tint and sprite swap
        // below are only visual.
        btnStudy.collider.enabled = isEnable;
        if ( isEnable )
        {
            UIHelper.SetAllSonColor(gameObject, Color.white);
            SetBtnBgState("tianfu_button_chuancheng");
            // On first enable, the effect is parented next to the background sprite at its local
            // position and moved -10 on z. Later enables just reactivate it.
            if ( null == m_GObjInheritBtnEffect )
            {
                m_GObjInheritBtnEffect = UIHelper.GetRotateEffect();
                m_GObjInheritBtnEffect.transform.parent = m_SpriteBtnBg.transform.parent;
                m_GObjInheritBtnEffect.transform.localScale = Vector3.one;
                m_GObjInheritBtnEffect.transform.localPosition = m_SpriteBtnBg.transform.localPosition;
                m_GObjInheritBtnEffect.transform.localPosition += new Vector3( 0, 0, -10 );
            }
            else
            {
                CommonToolScript.SetGameObjectActive( m_GObjInheritBtnEffect, true );
            }
            
        }
        else
        {
            UIHelper.SetAllSonColor(gameObject, Color.gray);
            SetBtnBgState("tianfu_button_chuancheng3");
            // Disabling hides the skill effect, but enabling does not turn it back on; another
            // caller has to do that.
            sprSkillFX.SetActive(false);
            if( null != m_GObjInheritBtnEffect )
            {
                CommonToolScript.SetGameObjectActive( m_GObjInheritBtnEffect, false );
            }
        }
        // This runs after the tint in both branches, so the background sprite ends up white
        // whichever colour SetAllSonColor gave it.
        if ( null != m_SpriteBtnBg )
        {
            m_SpriteBtnBg.color = Color.white;
        }
    }

    private void SetBtnBgState(string spriteName)
    {
        if ( null != m_SpriteBtnBg )
        {
            m_SpriteBtnBg.spriteName = spriteName;
        }
    }
    /// <summary>
    /// 配置当前技能信息
    /// </summary>
    /// <param name="info"></param>
    public void SetSkillName(TalentInfo info, bool isLeft)
    {
        // Fallbacks used when info is null: the no-talent name, and a description chosen by side.
        // isLeft true writes the "now" labels and false the "next" labels.
        string str = UIHelper.GetString(ErrCodeEnum.HaveNoTalent);
        string desStr = "";
        if (isLeft)
        {
            desStr = UIHelper.GetString(ErrCodeEnum.JiChengTianFu_1); 
        }
        else
        {
            desStr = UIHelper.GetString(ErrCodeEnum.JiChengTianFu_2);
        }
        if (info != null)
        {
            str = info.sName;
            desStr = info.sDes;
            if (isLeft)
            {
                // The name colour comes from the TalentInfo and depends on its bRare flag.
                info.SetTalentLabelColor(labSkillNow, info.bRare);
            }
            else
            {
                info.SetTalentLabelColor(labSkillNext, info.bRare);
            }
        }
        else
        {
            // With no talent, the name goes back to white so a rare colour from an earlier talent
            // is not left on the label.
            if (isLeft)
            {
                labSkillNow.color = Color.white;
            }
            else
            {

                labSkillNext.color = Color.white;
            }
        }
        if (isLeft)
        {
            labSkillNow.text = str;
            labSkillDesNow.text = desStr;
        }
        else
        {
            labSkillNext.text = str;
            labSkillDesNext.text = desStr;
        }
    }
    /// <summary>
    /// 还原天赋选择
    /// </summary>
    public void ResetValueSelect()
    {
        // The "next" talent name is saved before the slot is disabled and written back afterwards,
        // so it stays the same across the reset.
        string str = labSkillNext.text;
        SetPanelEnable(false, false);
        labSkillNext.text = str;
    }
}
