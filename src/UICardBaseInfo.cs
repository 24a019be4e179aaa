/*
 * Fills a card information panel whose sections are nodes of an NGUI UITable, and sizes each
 * section by changing the y of its node's localScale. InitCardInfo drives everything: on first use
 * InitData caches the base and full scales of three section nodes, then either ShowCardDetailInfo
 * (for a card instance) or ShowHandBookInfo (for a card template) decides which sections are
 * visible and how tall they are. Afterwards the visible sections are filled with skill names,
 * descriptions and star requirements looked up through NewSkillManager. Finally both tables are
 * asked to reposition. The chosen card is kept in m_CurCardInstanceInfo or m_CurCardInfo, and the
 * fill methods branch on which one is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UICardBaseInfo : MonoBehaviour
{
    /// <summary>
    /// Both tables get repositionNow set at the end of InitCardInfo, so the layout is redone after
    /// sections are shown, hidden or resized.
    /// </summary>
    public UITable m_TableBaseInfo;
    public UITable m_TableAssistantInfo;
    public BoxCollider m_BoxCollider;
    private float m_fOffsetY = 0f;
    public GameObject m_GObjPartner;
    public GameObject m_GObjEquipmentComponent;
    public GameObject m_GObjSkillComponent;
    public GameObject m_GObjSkillComponent_2;
    public GameObject m_GObjMijiComponent;
    public GameObject m_GObjMijiComponent_2;
    public GameObject m_GObjZhenfaComponent;
    public GameObject m_GObjZhenfaComponent_2;
    public GameObject m_GObjTalent;
    public GameObject m_GObjLeadComponent;
    public GameObject m_GObjFujiang;
    public GameObject m_GObjCurrentPartner;
    public GameObject m_GObjBestPartner;
    /// <summary>
    /// Shown as a group in the handbook view and hidden in the detail view; entries 1 and 2 are
    /// also switched on by RefJunShiSkill and InitZhenFa when the instance's own skill is missing.
    /// </summary>
    public GameObject[] m_GObjOpenConditional;

    //UITable中的节点对象
    public List<Transform> m_ListTransform = new List<Transform>();

    //技能节点中的部件对象
    public List<GameObject> m_ListGObjSkillItems = new List<GameObject>();

    //军师技节点中的部件对象
    public List<GameObject> m_ListGObjMiJiItems = new List<GameObject>();

    //阵法节点中的部件对象
    public List<GameObject> m_ListGObjZhenFaItems = new List<GameObject>();



    /// <summary>
    /// Pairs of scales cached by InitData: "First" is the first node of a section alone, and
    /// "Total" is that plus the y of the node after it. Zero in m_Vec3SkillFirstScale means they
    /// have not been cached yet.
    /// </summary>
    private Vector3 m_Vec3SkillTotalScale = Vector3.zero;
    private Vector3 m_Vec3SkillFirstScale = Vector3.zero;


    private Vector3 m_Vec3JSTotalScale = Vector3.zero;
    private Vector3 m_Vec3JSFirstScale = Vector3.zero;


    private Vector3 m_Vec3ZFTotalScale = Vector3.zero;
    private Vector3 m_Vec3ZFFirstScale = Vector3.zero;
    public float offSetY = 45.0f;


    public Vector3 m_Vec3SkillOldPos = Vector3.zero;
    public Vector3 m_Vec3SkillNewPos = Vector3.zero;
    public Vector3 m_Vec3MiJiOldPos = Vector3.zero;
    public Vector3 m_Vec3MiJiNewPos = Vector3.zero;

    private bool m_bIsCardDetailEnable = false;
    /// <summary>
    /// At most one of these drives the section choice in InitCardInfo. The instance takes priority
    /// there when both are passed.
    /// </summary>
    private NewCardInstanceInfo m_CurCardInstanceInfo = null;
    private NewCardInfo m_CurCardInfo = null;
    /// <summary>
    /// The label arrays are indexed by skill row. The handbook fill loops over every row and needs
    /// each array to be at least as long as the name array it loops over.
    /// </summary>
    public UILabel[] m_LabelSkillName;
    public UILabel[] m_LabelAngerUsed;
    public UILabel[] m_LabelSkillDes;
    public UILabel[] m_LabelSkillDes2;
    public GameObject[] m_GObjSkillDes2;
    public UILabel[] m_LabelSkillNeedStarLv;
    public UILabel[] m_LabelJSSkillName;
    public UILabel[] m_LabelJSSkillDes;
    public UILabel[] m_LabelJSSkillDes2;
    public GameObject[] m_GObjJSSkillDes2;
    public UILabel[] m_LabelJSNeedStarLevel;
    public UILabel[] m_LabelZFName;
    public UILabel[] m_LabelZFDes;
    public UILabel[] m_LabelZFStarLevel;
    private Vector3 m_Vec3CurrentPosition = Vector3.zero;
    /// <summary>
    /// 初始Scale数据
    /// </summary>
    private void InitData()
    {
        // Captured once, so that InitOriginData can move the partner object back to this position
        // on every later call.
        this.m_Vec3CurrentPosition = this.m_GObjCurrentPartner.transform.localPosition;
        // m_ListTransform holds three pairs: 0 and 1 for skills, 2 and 3 for the Zhenfa section,
        // and 4 and 5 for the JS/Miji section. For example, if node 0 has y 200 and node 1 has y
        // 300, the skill total y is 500. The second node of each pair is then hidden, and its
        // height only survives in the total.
        m_Vec3SkillFirstScale = m_ListTransform[0].localScale;
        m_Vec3SkillTotalScale = m_Vec3SkillFirstScale;
        m_Vec3SkillTotalScale.y += m_ListTransform[1].localScale.y;
        m_ListTransform[1].gameObject.SetActive(false);
        m_Vec3ZFFirstScale = m_ListTransform[2].localScale;
        m_Vec3ZFTotalScale = m_Vec3ZFFirstScale;
        m_Vec3ZFTotalScale.y += m_ListTransform[3].localScale.y;
        m_ListTransform[3].gameObject.SetActive(false);
        m_Vec3JSFirstScale = m_ListTransform[4].localScale;
        m_Vec3JSTotalScale = m_Vec3JSFirstScale;
        m_Vec3JSTotalScale.y += m_ListTransform[5].localScale.y;
        m_ListTransform[5].gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化卡牌信息
    /// </summary>
    /// <param name="cardInfo"></param>
    public void InitCardInfo(NewCardInstanceInfo cardInstanceInfo = null, NewCardInfo cardInfo = null)
    {

        // Lazy one-time setup. It must run before the Show methods, because they restore scales
        // from the cached vectors; if node 0's scale really were zero, the setup would repeat on
        // every call.
        if (Vector3.zero == m_Vec3SkillFirstScale)
        {
            InitData();
        }
        // Clears both card references before they are assigned below, so a card from an earlier
        // call can never leak into this one.
        InitOriginData();

        m_CurCardInstanceInfo = cardInstanceInfo;
        m_CurCardInfo = cardInfo;
        // The instance (detail) view wins over the template (handbook) view. If both arguments are
        // null, no visibility change is made and the fills below find no card.
        if (null != m_CurCardInstanceInfo)
        {
            ShowCardDetailInfo();

        }
        else if (null != m_CurCardInfo)
        {

            ShowHandBookInfo();
        }

        // The Zhenfa and Miji fills only run if the Show step left their component active, so
        // their labels are never written for a hidden section.
        if (m_GObjZhenfaComponent.activeSelf)
        {
            InitZhenFa();
        }
        if (m_GObjMijiComponent.activeSelf)
        {
            RefJunShiSkill();
        }
        // This tests that the object is assigned, not that it is active, so the normal skill
        // labels are refilled even when the skill section is hidden.
        if (m_GObjSkillComponent)
        {
            RefNormalSkill();
        }
        // Forces the UITables to lay out again in their next update, so the new scales and
        // visibility take effect.
        if (null != m_TableAssistantInfo)
            m_TableAssistantInfo.repositionNow = true;
        if (null != m_TableBaseInfo)
            m_TableBaseInfo.repositionNow = true;
    }


    /// <summary>
    /// Resets the per-card state. The cached scales are left alone; only InitData sets them.
    /// </summary>
    private void InitOriginData()
    {
        m_CurCardInstanceInfo = null;
        m_CurCardInfo = null;
        m_fOffsetY = 0f;
        m_GObjCurrentPartner.transform.localPosition = m_Vec3CurrentPosition;
    }

    /// <summary>
    /// 展示卡牌图鉴中的信息
    /// </summary>
    private void ShowHandBookInfo()
    {
        // Exp and money cards show only the skill section at its base one-row height, and skip all
        // the star-dependent logic below.
        if (NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)m_CurCardInfo.mCardType, false))
        {
            HideAllComponent();
            m_ListTransform[0].localScale = m_Vec3SkillFirstScale;
            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent, true);
            return;
        }
        // In the handbook view the current-partner, talent and lead sections are always hidden,
        // and every open-condition marker is shown.
        CommonToolScript.SetGameObjectActive(this.m_GObjCurrentPartner, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjTalent, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjLeadComponent, false);
        for (int i = 0; i < this.m_GObjOpenConditional.Length; i++)
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjOpenConditional[i], true);
        }

        // The partner, Fujiang and equipment sections appear only when mReliveMax is exactly 9.
        if (9 != m_CurCardInfo.mReliveMax)
        {
            //敌将不需要觉醒
            CommonToolScript.SetGameObjectActive(this.m_GObjPartner, false);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjPartner, true);
        }
        //非觉醒武将无副将组件	//敌方武将无副将组件
        if (9 != this.m_CurCardInfo.mReliveMax)
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjFujiang, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjEquipmentComponent, false);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjFujiang, true);
            CommonToolScript.SetGameObjectActive(this.m_GObjEquipmentComponent, true);
        }
        CommonToolScript.SetGameObjectActive(this.m_GObjBestPartner, true);
        // Starts all three sized sections at their base height; the branches below then grow or
        // shrink the ones they show.
        m_ListTransform[0].localScale = m_Vec3SkillFirstScale;
        m_ListTransform[2].localScale = m_Vec3ZFFirstScale;
        m_ListTransform[4].localScale = m_Vec3JSFirstScale;

        // Profession 4 swaps the normal skill rows for the Zhenfa and Miji sections; every other
        // profession shows only the skill section.
        if (this.m_CurCardInfo.mProfession == 4)
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent_2, false);
            if (0 == m_CurCardInfo.mReliveMax)
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent, false);
                CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent_2, false);
            }
            else
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent, true);
                CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent_2, true);
                // Starts from the full two-node height and shrinks it for lower mReliveMax. With a
                // total y of 400, mReliveMax 3 hides items 1 and 2 and leaves 250, and mReliveMax
                // 6 hides item 2 and leaves 325. Values other than 3, 6 and 9 keep the full
                // height, and items 1 and 2 keep whatever state they had.
                m_ListTransform[2].localScale = m_Vec3ZFTotalScale;

                if (3 == m_CurCardInfo.mReliveMax)
                {
                    CommonToolScript.SetGameObjectActive(m_ListGObjZhenFaItems[1], false);
                    CommonToolScript.SetGameObjectActive(m_ListGObjZhenFaItems[2], false);
                    m_ListTransform[2].localScale -= new Vector3(0, 150, 0);
                }
                else if (6 == m_CurCardInfo.mReliveMax)
                {
                    CommonToolScript.SetGameObjectActive(m_ListGObjZhenFaItems[1], true);
                    CommonToolScript.SetGameObjectActive(m_ListGObjZhenFaItems[2], false);
                    m_ListTransform[2].localScale -= new Vector3(0, 75, 0);
                }
                else if (9 == m_CurCardInfo.mReliveMax)
                {
                    CommonToolScript.SetGameObjectActive(m_ListGObjZhenFaItems[1], true);
                    CommonToolScript.SetGameObjectActive(m_ListGObjZhenFaItems[2], true);
                }
            }


            // The Miji section needs mReliveMax of at least 6 here; for 6, items 3 and 4 are
            // hidden and 290 is taken off the total y, and for 9 only 10 is taken off.
            if (0 == this.m_CurCardInfo.mReliveMax || 3 == this.m_CurCardInfo.mReliveMax)
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent, false);
                CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent_2, false);
            }
            else
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent, true);
                CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent_2, true);
                m_ListTransform[4].localScale = m_Vec3JSTotalScale;
                if (6 == m_CurCardInfo.mReliveMax)
                {
                    CommonToolScript.SetGameObjectActive(m_ListGObjMiJiItems[3], false);
                    CommonToolScript.SetGameObjectActive(m_ListGObjMiJiItems[4], false);
                    m_ListTransform[4].localScale -= new Vector3(0, 290, 0);

                }
                else if (9 == m_CurCardInfo.mReliveMax)
                {
                    CommonToolScript.SetGameObjectActive(m_ListGObjMiJiItems[3], true);
                    CommonToolScript.SetGameObjectActive(m_ListGObjMiJiItems[4], true);
                    m_ListTransform[4].localScale -= new Vector3(0, 10, 0);
                }
            }
        }
        else
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent, true);
            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent_2, true);
            // Non-profession-4 cards start at the full skill height. mReliveMax 0 drops back to
            // the first node with SkillComponent_2 hidden; 3 or 6 hides skill items 3 and 4 and
            // removes 325 from y; 9 shows them and removes 45.
            m_ListTransform[0].localScale = m_Vec3SkillTotalScale;

            if (0 == m_CurCardInfo.mReliveMax)
            {
                CommonToolScript.SetGameObjectActive(m_GObjSkillComponent_2, false);
                m_ListTransform[0].localScale = m_Vec3SkillFirstScale;
            }
            else if (6 == m_CurCardInfo.mReliveMax || 3 == m_CurCardInfo.mReliveMax)
            {
                CommonToolScript.SetGameObjectActive(m_ListGObjSkillItems[3], false);
                CommonToolScript.SetGameObjectActive(m_ListGObjSkillItems[4], false);
                m_ListTransform[0].localScale -= new Vector3(0, 325, 0);
            }
            else if (9 == m_CurCardInfo.mReliveMax)
            {
                CommonToolScript.SetGameObjectActive(m_ListGObjSkillItems[3], true);
                CommonToolScript.SetGameObjectActive(m_ListGObjSkillItems[4], true);
                m_ListTransform[0].localScale -= new Vector3(0, 45, 0);
            }
            CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent_2, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent_2, false);
        }
    }

    /// <summary>
    /// 展示卡牌详细信息
    /// </summary>
    private void ShowCardDetailInfo()
    {
        // Detail view of a card instance. The same exp/money shortcut as the handbook view
        // applies, but the card type is read from the instance's template.
        if (NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)m_CurCardInstanceInfo.tempelateInfo.mCardType, false))
        {
            HideAllComponent();
            m_ListTransform[0].localScale = m_Vec3SkillFirstScale;
            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent, true);
            return;
        }

        // Open-condition markers start hidden here; RefJunShiSkill and InitZhenFa turn on single
        // entries when the instance lacks that skill.
        for (int i = 0; i < this.m_GObjOpenConditional.Length; i++)
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjOpenConditional[i], false);
        }

        if (m_CurCardInstanceInfo.tempelateInfo.mReliveMax != 9)
        {
            //敌将不需要觉醒
            CommonToolScript.SetGameObjectActive(this.m_GObjPartner, false);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjPartner, true);
        }
        //非觉醒武将无副将组件	//敌方武将无副将组件
        if (m_CurCardInstanceInfo.tempelateInfo.mReliveMax != 9)
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjFujiang, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjEquipmentComponent, false);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjFujiang, true);
            CommonToolScript.SetGameObjectActive(this.m_GObjEquipmentComponent, true);
        }

        // The detail view always hides the three "_2" halves and keeps each sized section at its
        // base height, so only one row per section shows.
        CommonToolScript.SetGameObjectActive(this.m_GObjCurrentPartner, true);
        CommonToolScript.SetGameObjectActive(this.m_GObjLeadComponent, true);
        CommonToolScript.SetGameObjectActive(this.m_GObjBestPartner, true);
        CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent_2, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent_2, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent_2, false);

        m_ListTransform[0].localScale = m_Vec3SkillFirstScale;
        m_ListTransform[2].localScale = m_Vec3ZFFirstScale;
        m_ListTransform[4].localScale = m_Vec3JSFirstScale;

        // For profession 4, the Miji section shows for mReliveMax 6 or 9, and the Zhenfa section
        // for any non-zero mReliveMax. Other professions get the skill and talent sections
        // instead.
        if (m_CurCardInstanceInfo.tempelateInfo.mProfession == 4)
        {
            //是否可以学习军师技
            if (m_CurCardInstanceInfo.tempelateInfo.mReliveMax != 9 && m_CurCardInstanceInfo.tempelateInfo.mReliveMax != 6)
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent, false);
            }
            else
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent, true);
            }

            //是否可以学习阵法
            if (0 != m_CurCardInstanceInfo.tempelateInfo.mReliveMax)
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent, true);
            }
            else
            {
                CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent, false);
            }

            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjTalent, false);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent, true);
            CommonToolScript.SetGameObjectActive(this.m_GObjTalent, true);
            CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent, false);
            CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent, false);
        }
    }


    /// <summary>
    /// 隐藏所有组件
    /// </summary>
    private void HideAllComponent()
    {
        //技能相关
        CommonToolScript.SetGameObjectActive(this.m_GObjFujiang, false);
        // Hides every section this panel toggles, apart from current partner, best partner and the
        // open-condition markers, which are left as they were.
        CommonToolScript.SetGameObjectActive(this.m_GObjPartner, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjSkillComponent_2, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjMijiComponent_2, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjZhenfaComponent_2, false);

        //基础属性
        CommonToolScript.SetGameObjectActive(this.m_GObjTalent, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjLeadComponent, false);
        CommonToolScript.SetGameObjectActive(this.m_GObjEquipmentComponent, false);
    }



    /// <summary>
    /// 刷新普通技能
    /// </summary>
    private void RefNormalSkill()
    {
        // Instance cards fill only row 0 with their own mFirstSkillID. Handbook cards fill every
        // row from a derived skill ID.
        NewSkillInfo newSkillInfo = null;
        if (null != m_CurCardInstanceInfo)
        {
            newSkillInfo = NewSkillManager.GetInst().GetSkill(m_CurCardInstanceInfo.tempelateInfo.mFirstSkillID);
            if (null != newSkillInfo)
            {
                m_LabelSkillName[0].text = newSkillInfo.mSkillName;
                m_LabelSkillDes[0].text = newSkillInfo.mSkillContent;
                // A "#" in the second description is removed, and the text is greyed instead of
                // shown white.
                if (newSkillInfo.mSkillContent2.Contains("#"))
                {
                    m_LabelSkillDes2[0].text = newSkillInfo.mSkillContent2.Replace("#", string.Empty);
                    m_LabelSkillDes2[0].color = Color.gray;
                }
                else
                {
                    m_LabelSkillDes2[0].text = newSkillInfo.mSkillContent2;
                    m_LabelSkillDes2[0].color = Color.white;
                }
                // The second description shows only for cards that are not exp or money cards and
                // whose template mReliveMax is 6 or 9.
                m_GObjSkillDes2[0].SetActive(!NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)m_CurCardInstanceInfo.tempelateInfo.mCardType, false) && (6 == m_CurCardInstanceInfo.tempelateInfo.mReliveMax || 9 == m_CurCardInstanceInfo.tempelateInfo.mReliveMax));

                m_LabelAngerUsed[0].gameObject.SetActive(true);
                m_LabelAngerUsed[0].text = UIHelper.GetString(ErrCodeEnum.GasUse, null) + newSkillInfo.mSkillPay.ToString();
            }
        }
        else if (null != m_CurCardInfo)
        {
            // Rows with no skill found are left untouched, keeping whatever text they held before.
            for (int i = 0; i < m_LabelSkillName.Length; ++i)
            {
                if (NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)m_CurCardInfo.mCardType, false))
                {
                    newSkillInfo = NewSkillManager.GetInst().GetSkill(m_CurCardInfo.mFirstSkillID);
                }
                else
                {
                    // Row IDs come from the first skill's ID with its last digit replaced by the
                    // row number plus one. For example, 12340 gives 12341 for row 0 and 12345 for
                    // row 4. Exp and money cards reuse mFirstSkillID for every row.
                    newSkillInfo = NewSkillManager.GetInst().GetSkill(m_CurCardInfo.mFirstSkillID / 10 * 10 + i + 1);
                }
                if (null != newSkillInfo)
                {
                    m_LabelSkillName[i].text = newSkillInfo.mSkillName;
                    m_LabelSkillDes[i].text = newSkillInfo.mSkillContent;
                    // An empty second description, or one with "#", hides that row's second
                    // description. Here the text is not stripped of "#" the way the instance path
                    // does it.
                    if (IsContainSpecialChar(newSkillInfo.mSkillContent2))
                    {
                        m_GObjSkillDes2[i].SetActive(false);
                    }
                    else
                    {
                        m_GObjSkillDes2[i].SetActive(true && !NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)m_CurCardInfo.mCardType, false));
                        m_LabelSkillDes2[i].text = newSkillInfo.mSkillContent2;
                    }
                    m_LabelAngerUsed[i].gameObject.SetActive(true);
                    m_LabelAngerUsed[i].text = UIHelper.GetString(ErrCodeEnum.GasUse, null) + newSkillInfo.mSkillPay.ToString();
                    // The row index doubles as the key into the star-requirement table.
                    SetNeedStarLevel(i, m_LabelSkillNeedStarLv[i]);
                }
            }
        }
    }

    /// <summary>
    /// 设置学习需求星级
    /// </summary>
    /// <param name="i"></param>
    /// <param name="label"></param>
    private void SetNeedStarLevel(int i, UILabel label)
    {
        // Maps rows 0 to 4 to star levels 1, 2, 4, 8 and 10. Any other index leaves 0.
        int starLevel = 0;
        switch (i)
        {
            case 0:
                starLevel = 1;
                break;
            case 1:
                starLevel = 2;
                break;
            case 2:
                starLevel = 4;
                break;
            case 3:
                starLevel = 8;
                break;
            case 4:
                starLevel = 10;
                break;
        }
        // One-digit levels get a space between the prefix and the number, and two-digit ones do
        // not. For example, 8 becomes prefix + " 8", and 10 becomes prefix + "10".
        if (starLevel.ToString().Length > 1)
        {
            label.text = UIHelper.GetString(ErrCodeEnum.StudyNeedStarLv, null) + starLevel.ToString();
        }
        else
        {
            label.text = UIHelper.GetString(ErrCodeEnum.StudyNeedStarLv, null) + " " + starLevel.ToString();
        }
    }

    /// <summary>
    /// Same row-to-star table and spacing as SetNeedStarLevel, used for the JS/Miji rows.
    /// </summary>
    private void SetMJNeedStarLevel(int i, UILabel label)
    {
        int starLevel = 0;
        switch (i)
        {
            case 0:
                starLevel = 1;
                break;
            case 1:
                starLevel = 2;
                break;
            case 2:
                starLevel = 4;
                break;
            case 3:
                starLevel = 8;
                break;
            case 4:
                starLevel = 10;
                break;
        }
        if (starLevel.ToString().Length > 1)
        {
            label.text = UIHelper.GetString(ErrCodeEnum.StudyNeedStarLv, null) + starLevel.ToString();
        }
        else
        {
            label.text = UIHelper.GetString(ErrCodeEnum.StudyNeedStarLv, null) + " " + starLevel.ToString();
        }
    }

    /// <summary>
    /// Zhenfa rows 0 to 2 need star levels 3, 6 and 9. Other indices give 0, which is shown with
    /// the one-digit spacing.
    /// </summary>
    private void SetZFNeedStarLevel(int i, UILabel label)
    {
        int starLevel = 0;
        switch (i)
        {
            case 0:
                starLevel = 3;
                break;
            case 1:
                starLevel = 6;
                break;
            case 2:
                starLevel = 9;
                break;
        }
        if (starLevel.ToString().Length > 1)
        {
            label.text = UIHelper.GetString(ErrCodeEnum.StudyNeedStarLv, null) + starLevel.ToString();
        }
        else
        {
            label.text = UIHelper.GetString(ErrCodeEnum.StudyNeedStarLv, null) + " " + starLevel.ToString();
        }
    }

    /// <summary>
    /// 刷新军师技
    /// </summary>
    private void RefJunShiSkill()
    {
        NewSkillInfo newSkillInfo = null;
        // Restores the white colour first, because the instance path below greys this label when
        // the card has no skill of its own.
        m_LabelJSSkillDes[0].color = Color.white;
        if (m_CurCardInfo != null && m_CurCardInfo.mReliveMax != 0)
        {
            NewCardInfo childCardInfo = m_CurCardInfo;
            // Walks to following card IDs (mCardID + 1, + 2, …) until a card with a positive
            // mSecondSkillID is found, and uses it as the base for the row IDs.
            while (childCardInfo.mSecondSkillID <= 0)
            {
                childCardInfo = NewCardManager.GetInst().GetCard(childCardInfo.mCardID + 1);
            }

            for (int i = 0; i < m_LabelJSSkillName.Length; ++i)
            {
                // Same last-digit rule as the normal skills. A base of 20030 gives IDs 20031,
                // 20032 and so on, one per row.
                newSkillInfo = NewSkillManager.GetInst().GetSkill((childCardInfo.mSecondSkillID) / 10 * 10 + i + 1);

                if (null != newSkillInfo)
                {
                    m_LabelJSSkillName[i].text = newSkillInfo.mSkillName;
                    m_LabelJSSkillDes[i].text = newSkillInfo.mSkillContent;
                    if (IsContainSpecialChar(newSkillInfo.mSkillContent2))
                    {
                        m_GObjJSSkillDes2[i].SetActive(false);
                    }
                    else
                    {
                        m_GObjJSSkillDes2[i].SetActive(true && !NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)m_CurCardInfo.mCardType, false));
                        m_LabelJSSkillDes2[i].text = newSkillInfo.mSkillContent2;
                    }
                    SetMJNeedStarLevel(i, m_LabelJSNeedStarLevel[i]);
                }
            }
        }
        else if (m_CurCardInstanceInfo != null)
        {
            // This branch runs only when there is no usable handbook card. If both cards were
            // passed, a handbook card with non-zero mReliveMax is preferred here, unlike in
            // InitCardInfo.
            newSkillInfo = NewSkillManager.GetInst().GetSkill(m_CurCardInstanceInfo.tempelateInfo.mSecondSkillID);

            if (m_LabelJSSkillName != null && m_LabelJSSkillDes != null && m_LabelJSSkillDes2 != null && m_LabelJSNeedStarLevel != null)
            {
                if (newSkillInfo == null)
                {
                    // When the instance's template has no second skill, the first following card
                    // that has one supplies the text; the open-condition marker 1 and a greyed
                    // description show that it is not yet learned.
                    NewCardInfo childCardInfo = m_CurCardInstanceInfo.tempelateInfo;
                    while (childCardInfo != null && childCardInfo.mSecondSkillID <= 0)
                    {
                        childCardInfo = NewCardManager.GetInst().GetCard(childCardInfo.mCardID + 1);
                    }
                    newSkillInfo = NewSkillManager.GetInst().GetSkill(childCardInfo.mSecondSkillID);

                    // Marks the skill as locked, and greys the main description instead of the
                    // second one.
                    CommonToolScript.SetGameObjectActive(m_GObjOpenConditional[1], true);
                    m_LabelJSSkillDes[0].color = Color.gray;
                }

                m_LabelJSSkillName[0].text = newSkillInfo.mSkillName;
                m_LabelJSSkillDes[0].text = newSkillInfo.mSkillContent;
                m_GObjJSSkillDes2[0].SetActive(!NewCardManager.GetInst().IsExpCardOrMoneyCard((E_CardFunctionType)m_CurCardInstanceInfo.tempelateInfo.mCardType, false));
                if (newSkillInfo.mSkillContent2.Contains("#"))
                {
                    m_LabelJSSkillDes2[0].text = newSkillInfo.mSkillContent2.Replace("#", string.Empty);
                    m_LabelJSSkillDes2[0].color = Color.gray;
                }
                else
                {
                    m_LabelJSSkillDes2[0].text = newSkillInfo.mSkillContent2;
                    m_LabelJSSkillDes2[0].color = Color.white;
                }
                SetMJNeedStarLevel(0, m_LabelJSNeedStarLevel[0]);
            }
        }
    }

    private void InitZhenFa()
    {
        NewSkillInfo newSkillInfo = null;
        // Resets the grey set by the instance path on an earlier call.
        m_LabelZFDes[0].color = Color.white;
        if (m_CurCardInfo != null && m_CurCardInfo.mReliveMax != 0)
        {
            NewCardInfo childCardInfo = m_CurCardInfo;
            // Searches forward through card IDs for the first card with a positive mFirstSkillID,
            // as RefJunShiSkill does with the second skill.
            while (childCardInfo.mFirstSkillID <= 0)
            {
                childCardInfo = NewCardManager.GetInst().GetCard(childCardInfo.mCardID + 1);
            }

            for (int i = 0; i < m_LabelZFName.Length; ++i)
            {
                // Row i uses the base ID's last digit replaced by i + 1. For example, 30010 gives
                // 30011, 30012 and 30013 for three rows.
                newSkillInfo = NewSkillManager.GetInst().GetSkill((childCardInfo.mFirstSkillID) / 10 * 10 + i + 1);

                if (null != newSkillInfo)
                {
                    m_LabelZFName[i].text = newSkillInfo.mSkillName;
                    m_LabelZFDes[i].text = newSkillInfo.mSkillContent;
                    SetZFNeedStarLevel(i, m_LabelZFStarLevel[i]);
                }
            }
        }
        else if (m_CurCardInstanceInfo != null)
        {
            NewCardInfo childCardInfo = m_CurCardInstanceInfo.tempelateInfo;
            // The locked marker and the grey are set before the search, because afterwards
            // childCardInfo is a different card.
            if (childCardInfo.mFirstSkillID <= 0)
            {
                CommonToolScript.SetGameObjectActive(m_GObjOpenConditional[2], true);
                m_LabelZFDes[0].color = Color.gray;
            }
            while (childCardInfo.mFirstSkillID <= 0)
            {
                childCardInfo = NewCardManager.GetInst().GetCard(childCardInfo.mCardID + 1);
            }
            // Only row 0 is filled for an instance, using that card's exact first skill ID, not a
            // derived row ID.
            newSkillInfo = NewSkillManager.GetInst().GetSkill(childCardInfo.mFirstSkillID);

            m_LabelZFName[0].text = newSkillInfo.mSkillName;
            m_LabelZFDes[0].text = newSkillInfo.mSkillContent;
            SetZFNeedStarLevel(0, m_LabelZFStarLevel[0]);
        }
    }

    /// <summary>
    /// 是否包含特殊字符
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool IsContainSpecialChar(string str)
    {
        // Returns true for an empty string or any string containing "#". The handbook rows use
        // this to hide the second description.
        if (str.Contains("#") || string.Empty == str)
        {
            return true;
        }
        return false;
    }
}
