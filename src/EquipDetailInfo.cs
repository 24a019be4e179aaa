/*
 * Shows a detail dialog for one piece of equipment, either an owned instance or a bare template.
 * SetParam takes an object array whose first element picks the mode and whose second holds the
 * data. It restores the layout values captured in Awake, sets one of the
 * m_EquipCurInfo/m_EquipBaseInfo pair and clears the other, then calls InitCurPropertyData or
 * InitPropertyBaseData. Both fill the shared header and stat labels and then run the same chain of
 * section builders: stat rows, luck cards, refine slots, treasure xilian props and luck equipment.
 * Several builders read the field pair directly to tell owned from template mode. Button handlers
 * hide the dialog and open other UIs, passing the current instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Strength;
using SanGuo.Common;

public class EquipDetailInfo : UIDialogTopBase
{
    public UILock m_LockSmelt;
    public UILock m_LockStrength;
    public UITexture mImage;
    public UILabel m_LabelName;
    public List<GameObject> m_GObjEquipBgList = new List<GameObject>();
    public GameObject m_GObjTreasureTextLv;
    public GameObject m_GObjEquipTextLv;
    public UILabel m_LabelLevel;
    public UILabel m_LabelHp;
    public UILabel m_LabelAttack;
    public UILabel m_LabelSpeed;
    public UILabel m_LabelRefineLv;
    public UILabel m_LabelEquipAdd;
    public UILabel m_LabelCardDescription;
    public UILabel m_LabelLuckDes;
    public UILabel m_LabelLuckCardDes;
    public GameObject m_GObjLuckDes;
    public GameObject m_GObjHp;
    public GameObject m_GObjAttack;
    public GameObject m_GObjSpeed;
    public GameObject m_GObjRefineLv;
    public GameObject m_GobjEquipAdd;
    public UIGrid m_HASGrid;
    public GameObject m_GObjGoBackBtn;
    public GameObject m_GObjChangeEquipBtn;
    public GameObject m_GObjStrengthEquipBtn;
    public GameObject m_GObjRefineEquipBtn;
    public GameObject m_GObjHandbookSign;
    public UISprite m_SpriteQualityLevelIcon;
    public UISprite m_SpriteFunctionIcon;
    public GameObject m_GObjSpriteRefine;
    public GameObject m_GObjSpriteOpenLight;
    public UIPanel m_PanelComponentsMask;
    public UITable m_TableBaseInfo;
    public GameObject m_GObjLuckCardComponent;
    public Transform m_TransLuckInfoBg;
    public UIGrid m_LuckCardGrid;
    public GameObject m_GObjRefineComponent;
    public Transform m_TransRefineInfoBg;
    public UIGrid m_RefineGrid;
    public GameObject m_GObjXilianComponent;
    public GameObject m_GObjLuckEquipComponent;
    public UILabel m_LabelLuckEquipTitle;
    public UIGrid m_LuckEquipGrid;
    public Transform m_TransLuckEquipInfoBg;
    public UILabel m_LabelLuckEquipCardDes;

    public delegate void GoBackDelegate();
    /// <summary>
    /// Template shown in template mode; SetParam sets it when the first parameter is false and
    /// nulls it otherwise.
    /// </summary>
    private EquipTemplateInfo m_EquipBaseInfo;
    /// <summary>
    /// Owned instance shown in detail mode and null in template mode; SetRefineInfo and
    /// SetHASVisible test it to choose between instance data and defaults.
    /// </summary>
    private NewCardInstanceInfo m_EquipCurInfo;
    public static GoBackDelegate DelegateEquipDetailBackBtn;
    /// <summary>
    /// Original local positions of the change and strength buttons, captured in Awake so SetParam
    /// can place the strength button in either slot without drift across repeated opens.
    /// </summary>
    private Vector3 m_Vec3ChangeEquipBtnOldPos = Vector3.zero;
    private Vector3 m_Vec3StrengthEquipBtnOldPos = Vector3.zero;

    /// <summary>
    /// Original clip range of the components panel, captured in Awake; SetParam always derives from
    /// this value, so the -40/+50 adjustment never stacks across opens.
    /// </summary>
    private Vector4 Vec4 = Vector4.zero;
    private Vector3 m_Vector3PanelLocalPosition = Vector3.zero;
    /// <summary>
    /// Base scale of the luck card background; SetLuckCardInfo resets to it and then adds height
    /// per extra grid row.
    /// </summary>
    private Vector3 m_Vec3LuckInfoBgOriginScale = Vector3.zero;
    /// <summary>
    /// Pool of luck card item objects reused across opens; items are hidden before each rebuild and
    /// the list only grows.
    /// </summary>
    private List<GameObject> m_GObjLuckCardItemList = new List<GameObject>();
    private Vector3 m_Vec3RefinePosition = Vector3.zero;
    private Vector3 m_Vec3RefineInfoBgOriginScale = Vector3.zero;

    /// <summary>
    /// Parallel lists indexed by refine slot; SetRefineInfo loops over
    /// m_ListNotRefineItemGObj.Count, so the other four lists must be at least that long.
    /// </summary>
    public List<GameObject> m_ListRefineItemGObj = new List<GameObject>();
    public List<GameObject> m_ListNotRefineItemGObj = new List<GameObject>();
    public List<UILabel> m_ListRefineName = new List<UILabel>();
    public List<UILabel> m_ListRefineLabel = new List<UILabel>();
    public List<UILabel> m_ListRefineUnlockLevel = new List<UILabel>();

    /// <summary>
    /// True when SetParam was given an owned instance rather than a template.
    /// </summary>
    private bool isDetail = false;
    private Vector3 m_Vec3LuckEquipBgOriginScale = Vector3.zero;
    private int iTreasureMaxLevel;
    /// <summary>
    /// Original local position of the first xilian label; its x is reapplied when a label is
    /// switched back to left pivot after being centered at x = 0.
    /// </summary>
    private Vector3 m_Vec3 = Vector3.zero;
    /// <summary>
    /// Pool of luck equipment item objects, reused the same way as m_GObjLuckCardItemList.
    /// </summary>
    private List<GameObject> m_GObjLuckEquipItemList = new List<GameObject>();

    /// <summary>
    /// Parallel per-slot labels for treasure xilian props, indexed by open-light slot; they must
    /// have at least as many entries as the instance's m_iArrayOpenLightSkillID.
    /// </summary>
    public List<UILabel> m_ListXilianLabel = new List<UILabel>();
    public List<UILabel> m_ListXilianMaxValueLabel = new List<UILabel>();

    /// <summary>
    /// Captures every original position, scale and clip range before SetParam or a section builder
    /// changes them, then wires the four buttons; this must run before the first SetParam.
    /// </summary>
    void Awake()
    {
        // Requires at least one xilian label to be assigned, since its position becomes the
        // left-aligned x for all of them.
        m_Vec3 = m_ListXilianLabel[0].transform.localPosition;
        m_Vec3ChangeEquipBtnOldPos = m_GObjChangeEquipBtn.transform.localPosition;
        m_Vec3StrengthEquipBtnOldPos = m_GObjStrengthEquipBtn.transform.localPosition;

        Vec4 = m_PanelComponentsMask.clipRange;
        m_Vector3PanelLocalPosition = m_PanelComponentsMask.transform.localPosition;
        m_Vec3LuckInfoBgOriginScale = m_TransLuckInfoBg.localScale;
        m_Vec3LuckEquipBgOriginScale = m_TransLuckEquipInfoBg.localScale;
        m_Vec3RefinePosition = m_GObjRefineComponent.transform.localPosition;
        m_Vec3RefineInfoBgOriginScale = m_TransRefineInfoBg.localScale;

        UIEventListener.Get(m_GObjGoBackBtn).onClick = OnClickBack;
        UIEventListener.Get(m_GObjChangeEquipBtn).onClick = OnClickChangeEquip;
        UIEventListener.Get(m_GObjStrengthEquipBtn).onClick = OnClickStrengthEquip;
        UIEventListener.Get(m_GObjRefineEquipBtn).onClick = OnClickRefineEquip;
    }

	/// <summary>
	/// Only hides the dialog; no other UI is opened.
	/// </summary>
	void OnClickBack( GameObject sender)
	{
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Swaps the equipped item: records the selected hero, hides this dialog, opens the equipment
    /// bag filtered to this item's position, and routes the bag's confirm button back to
    /// ShowTreasureStrength.
    /// </summary>
    void OnClickChangeEquip(GameObject sender)
    {
        // Assumes the TeamFirst UI's parent is a UITeamFormation; the cast throws
        // InvalidCastException if it is another type.
        UIPopupBase uip = UIManager.GetIns().GetUI(GameUIType.TeamFirst).GetComponent<UIPopupBase>().UIParent;
        UITeamFormation uitf = (UITeamFormation)uip;
        uitf.RecordSelectHero();

        this.gameObject.SetActive(false);

        // The bag-selection flags are set before the bag is shown; isSelectTreasure mirrors
        // whether the current item sits in the treasure position.
        EquipManager.GetInst().isSelectBag = true;
        EquipManager.GetInst().isSelectTreasure = m_EquipCurInfo.equipTemplate.pos == EquipPosition.Treasure;
        UIManager.GetIns().ShowUI(GameUIType.EquipBag, null);

        DressUI uiDressUi = (DressUI)UIManager.GetIns().GetUI(GameUIType.EquipBag).GetComponent<UIPopupBase>();
        uiDressUi.SetUIType(m_EquipCurInfo.equipTemplate.pos);
        uiDressUi.RegisterBtnOK(new DressUI.Deleg_BtnOK(ShowTreasureStrength));
        // Limits the bag to selecting one card, and the current item is passed to both sort calls
        // and pre-selected below.
        uiDressUi.SetNeedCount(1);
        NewBagManager.getInstance().EquipSortTeam(m_EquipCurInfo.equipTemplate.pos, new List<NewCardInstanceInfo>() { m_EquipCurInfo });
        NewBagManager.getInstance().TreasureSort(new List<NewCardInstanceInfo>() { m_EquipCurInfo });
        uiDressUi.RefreshList();
        if (m_EquipCurInfo != null)
        {
            uiDressUi.AddSelectCard(new List<NewCardInstanceInfo>() { m_EquipCurInfo });
        }
        uiDressUi.SetPromptText(UIHelper.GetString(ErrCodeEnum.HaveNotChangeEquip));
    }

    /// <summary>
    /// Confirm callback of the bag opened by OnClickChangeEquip: it reopens TeamFirst and forwards
    /// the chosen cards to the team formation. Here the parent is reached through UIChildPopup
    /// rather than UIPopupBase.
    /// </summary>
    void ShowTreasureStrength(List<NewCardInstanceInfo> cardList)
    {
        UIManager.GetIns().ShowUI(GameUIType.TeamFirst);
        UITeamFormation uiTeam = UIManager.GetIns().GetUI(GameUIType.TeamFirst).GetComponent<UIChildPopup>().UIParent.GetComponent<UITeamFormation>();
        uiTeam.ShowTreasureStrength(cardList);
    }

    /// <summary>
    /// Hides the dialog and opens the strength screen matching the position: treasures go to
    /// TreasureStrength, every other position to EquipStrength, both receiving the current
    /// instance.
    /// </summary>
    void OnClickStrengthEquip(GameObject sender)
    {
        this.gameObject.SetActive(false);

        if (m_EquipCurInfo.equipTemplate.pos != EquipPosition.Treasure)
        {
            UIManager.GetIns().ShowUI(GameUIType.EquipStrength, m_EquipCurInfo);
        }
        else
        {
            UIManager.GetIns().ShowUI(GameUIType.TreasureStrength, m_EquipCurInfo);
        }
    }

    /// <summary>
    /// Both guards return before the dialog is hidden, so on an error the dialog stays open under
    /// the error popup.
    /// </summary>
    void OnClickRefineEquip(GameObject sender)
    {
        // Refinement is refused once the refine level reaches the template's stove cap; for
        // example, level 10 with cap 10 shows RefineLvInMax.
        if (m_EquipCurInfo.refineLevel >= m_EquipCurInfo.equipTemplate.GetStoveLevelMax())
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RefineLvInMax, DialogType.Error);
            return;
        }

        if (m_EquipCurInfo.equipTemplate.quality == 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CQualityCardCannotRefine, DialogType.Error);
            return;
        }

        this.gameObject.SetActive(false);

        // Treasures open the open-light panel and every other position opens the equipment
        // refining panel.
        if (m_EquipCurInfo.equipTemplate.pos != EquipPosition.Treasure)
        {
            UIManager.GetIns().ShowUI(GameUIType.EquipRefiningPanel, m_EquipCurInfo);
        }
        else
        {
            UIManager.GetIns().ShowUI(GameUIType.OpeningTheLightPanel, m_EquipCurInfo);
        }
    }

    /// <summary>
    /// Expects param as object[] { bool isDetail, NewCardInstanceInfo or EquipTemplateInfo }; a
    /// null param leaves the dialog unchanged.
    /// </summary>
    public override void SetParam(object param)
    {
        if (null != param)
        {
            object[] lsParam = (object[])param;
            this.isDetail = (bool)lsParam[0];
            // Outside TeamFirst the change button is hidden and the strength button is moved into
            // the change button's slot; inside TeamFirst both go back to their own captured
            // positions.
            if (UIManager.GetIns().CurShowUI != GameUIType.TeamFirst)
            {
                CommonToolScript.SetGameObjectActive(m_GObjChangeEquipBtn, false);
                m_GObjStrengthEquipBtn.transform.localPosition = m_Vec3ChangeEquipBtnOldPos;
            }
            else
            {
                m_GObjStrengthEquipBtn.transform.localPosition = m_Vec3StrengthEquipBtnOldPos;
                CommonToolScript.SetGameObjectActive(m_GObjChangeEquipBtn, true);
            }
            // Strength and refine buttons are shown only when TeamFirst is the current UI.
            CommonToolScript.SetGameObjectActive(m_GObjStrengthEquipBtn, UIManager.GetIns().CurShowUI == GameUIType.TeamFirst);
            CommonToolScript.SetGameObjectActive(m_GObjRefineEquipBtn, UIManager.GetIns().CurShowUI == GameUIType.TeamFirst);

            // Resets the panel to its captured position so scroll offset from a previous open is
            // not kept.
            m_PanelComponentsMask.transform.localPosition = m_Vector3PanelLocalPosition;
            // The handbook sign is shown only in template mode.
            CommonToolScript.SetGameObjectActive(m_GObjHandbookSign, !isDetail);

            if (isDetail)
            {
                if (UIManager.GetIns().CurShowUI == GameUIType.TeamFirst)
                {
                    m_PanelComponentsMask.clipRange = Vec4;
                }
                else
                {
                    // Clip range is (center x, center y, width, height); for example, (0, 0, 400,
                    // 300) becomes (0, -40, 400, 350), so the view is 50 taller and its center
                    // moves down 40.
                    m_PanelComponentsMask.clipRange = new Vector4(Vec4.x, Vec4.y - 40f, Vec4.z, Vec4.w + 50f);
                }
                // The instance is set and the template cleared before InitCurPropertyData, because
                // SetHASVisible and SetRefineInfo read m_EquipCurInfo directly.
                m_EquipCurInfo = (NewCardInstanceInfo)lsParam[1];
                m_EquipBaseInfo = null;
                InitCurPropertyData();
            }
            else
            {
                m_PanelComponentsMask.clipRange = new Vector4(Vec4.x, Vec4.y - 40f, Vec4.z, Vec4.w + 50f);
                m_EquipBaseInfo = (EquipTemplateInfo)lsParam[1];
                m_EquipCurInfo = null;
                InitPropertyBaseData();
            }

            if (null != m_TableBaseInfo)
            {
                // Sections are toggled on and off above, so the table is told to re-layout.
                m_TableBaseInfo.repositionNow = true;
            }

            
            UIDraggablePanel uiDrag = m_PanelComponentsMask.gameObject.GetComponent<UIDraggablePanel>();
            if (null != uiDrag)
            {
                // Raised on every call, together with the table reposition, after the content has
                // been rebuilt.
                uiDrag.m_bIsResetPositionNow = true;
            }
        }
    }

    /// <summary>
    /// 佩戴状态下
    /// </summary>
    private void InitCurPropertyData()
    {
        // Owned mode fills the header and stats from the instance, then runs the section builders
        // in a fixed order. It returns silently if SetParam received a null instance.
        if (m_EquipCurInfo == null)
        {
            return;
        }

        // 设置品质
        if (null != m_SpriteQualityLevelIcon)
        {
            // The integer quality is cast to E_CardReliveMax to choose the quality sprite name.
            m_SpriteQualityLevelIcon.spriteName = UIHelper.SetReliveMaxInfo((E_CardReliveMax)m_EquipCurInfo.equipTemplate.quality);
        }

        // 装备品质框
        NewCardManager.GetInst().ShowQualityFrame(m_GObjEquipBgList, m_EquipCurInfo.equipTemplate.quality);

        // 设置位置icon
        if (null != m_SpriteFunctionIcon)
        {
            m_SpriteFunctionIcon.spriteName = m_EquipCurInfo.equipTemplate.GetIconNamePosition();
        }

        // 设置名字
        SetLabelText(m_LabelName, m_EquipCurInfo.equipTemplate.name);

        string propType = string.Empty;
        // Both badge objects are activated, but only one sprite component is enabled: refine for
        // non-treasures and open-light for treasures.
        CommonToolScript.SetGameObjectActive(m_GObjSpriteRefine, true);
        CommonToolScript.SetGameObjectActive(m_GObjSpriteOpenLight, true);
        m_GObjSpriteRefine.GetComponent<UISprite>().enabled = EquipPosition.Treasure != m_EquipCurInfo.equipTemplate.pos;
        m_GObjSpriteOpenLight.GetComponent<UISprite>().enabled = EquipPosition.Treasure == m_EquipCurInfo.equipTemplate.pos;
        // For treasures the level cap is the template's max level and stats get a "%" suffix.
        // Other positions cap at twice the player's level, so a level-30 player sees "12/60".
        if (m_EquipCurInfo.equipTemplate.pos == EquipPosition.Treasure)
        {
            this.iTreasureMaxLevel = m_EquipCurInfo.equipTemplate.GetMaxLevel();
            SetLabelText(m_LabelLevel, m_EquipCurInfo.Level + "/" + this.iTreasureMaxLevel);
            propType = "%";
            m_LockStrength.SetNewLock(LockName.NameTreasureStrength);
            m_LockSmelt.SetNewLock(LockName.NameTreasureXiLian);
        }
        else
        {
            m_LockStrength.SetNewLock(LockName.NameEquipStrength);
            m_LockSmelt.SetNewLock(LockName.NameEquipSmelt);
            SetLabelText(m_LabelLevel, m_EquipCurInfo.Level + "/" + CharacterManager.GetInst().GetCharacterInfo().mLevel * 2);
        }

        SetLabelText(m_LabelHp, m_EquipCurInfo.Hp + propType);
        SetLabelText(m_LabelAttack, m_EquipCurInfo.Attack + propType);
        SetLabelText(m_LabelSpeed, m_EquipCurInfo.Speed + propType);
        SetLabelText(m_LabelRefineLv, m_EquipCurInfo.refineLevel + "/" + m_EquipCurInfo.equipTemplate.GetStoveLevelMax());
        // Shows the bonus for the current refine level; the string.Empty concatenation only
        // completes the string.
        SetLabelText(m_LabelEquipAdd, " +" + m_EquipCurInfo.GetAddValue((int)m_EquipCurInfo.refineLevel) + string.Empty);
        SetLabelText(m_LabelCardDescription, m_EquipCurInfo.equipTemplate.psWord);
        
        SetHASVisible(m_EquipCurInfo.equipTemplate.pos);

        SetLuckCardInfo(m_EquipCurInfo.equipTemplate);

        SetRefineInfo(m_EquipCurInfo.equipTemplate);

        // Passes the instance rid, which SetTreasureXilianProp looks up in the bag.
        SetTreasureXilianProp(m_EquipCurInfo.rid);

        SetLuckEquipInfo(m_EquipCurInfo.equipTemplate);

        if (null != mImage)
        {
            mImage.gameObject.SetActive(true);
            UIHelper.SetRoleTexture(mImage, m_EquipCurInfo.equipTemplate.imageId, ResUse.EmNormal);
        }
    }
    /// <summary>
    /// 未拥有状态下
    /// </summary>
    private void InitPropertyBaseData()
    {
        // Template mode shows level as "1/cap" with the template's base stats. It sets no locks
        // and no refine level text, and returns silently when the template is null.
        if (m_EquipBaseInfo == null)
        {
            return;
        }

        // 设置品质
        if (null != m_SpriteQualityLevelIcon)
        {
            m_SpriteQualityLevelIcon.spriteName = UIHelper.SetReliveMaxInfo((E_CardReliveMax)m_EquipBaseInfo.quality);
        }

        // 装备品质框
        NewCardManager.GetInst().ShowQualityFrame(m_GObjEquipBgList, m_EquipBaseInfo.quality);

        // 设置位置icon
        if (null != m_SpriteFunctionIcon)
        {
            m_SpriteFunctionIcon.spriteName = m_EquipBaseInfo.GetIconNamePosition();
        }

        // 设置名字
        SetLabelText(m_LabelName, m_EquipBaseInfo.name);

        string propType = string.Empty;
        if (m_EquipBaseInfo.pos == EquipPosition.Treasure)
        {
            this.iTreasureMaxLevel = m_EquipBaseInfo.GetMaxLevel();
            SetLabelText(m_LabelLevel, "1/" + this.iTreasureMaxLevel);
            propType = "%";
        }
        else
        {
            SetLabelText(m_LabelLevel, "1/" + CharacterManager.GetInst().GetCharacterInfo().mLevel * 2);
        }

        SetLabelText(m_LabelHp, m_EquipBaseInfo.hp + propType);
        SetLabelText(m_LabelAttack, m_EquipBaseInfo.attack + propType);
        SetLabelText(m_LabelSpeed, m_EquipBaseInfo.speed + propType);
        SetLabelText(m_LabelCardDescription, m_EquipBaseInfo.psWord);

        // The level-1 growth entry supplies the per-level bonus for this position and quality,
        // shown in place of an instance's refine-based addition.
        EquipGrowUpInfo egui = EquipManager.GetInst().GetEquipGrowUpInfo(1);
        int addValue = egui.GetLevelUpGrowNumByPos(m_EquipBaseInfo.pos, m_EquipBaseInfo.quality);
        SetLabelText(m_LabelEquipAdd, " +" + addValue + string.Empty);

        SetHASVisible(m_EquipBaseInfo.pos);

        SetLuckCardInfo(m_EquipBaseInfo);

        SetRefineInfo(m_EquipBaseInfo);

        // getCard is queried with the template id; when that returns no treasure, the xilian
        // section is hidden.
        SetTreasureXilianProp(m_EquipBaseInfo.id);

        SetLuckEquipInfo(m_EquipBaseInfo);

        if (null != mImage)
        {
            mImage.gameObject.SetActive(true);
            UIHelper.SetRoleTexture(mImage, m_EquipBaseInfo.imageId, ResUse.EmNormal);
        }
    }

    /// <summary>
    /// 提纯信息
    /// </summary>
    private void SetRefineInfo(EquipTemplateInfo equipTemplate)
    {
        // Treasures have no refine section, so it is hidden and nothing else is touched.
        if (equipTemplate.pos == EquipPosition.Treasure)
        {
            CommonToolScript.SetGameObjectActive(m_GObjRefineComponent, false);
            return;
        }

        CommonToolScript.SetGameObjectActive(m_GObjRefineComponent, true);

        List<int> listID = equipTemplate.GetPurityIDInfo();

        // Slot i shows a refine entry when i < listID.Count and a placeholder otherwise; with 5
        // slots and 3 IDs, slots 0 to 2 are filled and 3 to 4 are placeholders. IDs beyond the
        // slot count are not shown.
        for (int i = 0; i < m_ListNotRefineItemGObj.Count; ++i)
        {
            CommonToolScript.SetGameObjectActive(m_ListNotRefineItemGObj[i], i >= listID.Count);
            CommonToolScript.SetGameObjectActive(m_ListRefineItemGObj[i], i < listID.Count);
            if (i >= listID.Count)
            {
                continue;
            }

            // An ID with no refine info leaves that slot's labels as they were from the previous
            // open.
            EquipRefineInfo equipRefineInfo = EquipManager.GetInst().GetEquipRefineInfo(listID[i]);
            if (equipRefineInfo != null)
            {
                m_ListRefineLabel[i].text = equipRefineInfo.m_sPurifyPS;
                m_ListRefineName[i].text = equipRefineInfo.m_sPurifyName;
                // Template mode treats the refine level as 0, so any entry whose unlock level is
                // above 0 shows as locked.
                if (m_EquipCurInfo != null)
                {
                    SetLockState(m_EquipCurInfo.refineLevel, i, equipRefineInfo.m_iPurifyUnlockLv);
                }
                else
                {
                    SetLockState(0, i,equipRefineInfo.m_iPurifyUnlockLv);
                }
            }
        }
    }

    /// <summary>
    /// Compares the current refine level with the entry's unlock level. For example, level 2
    /// against unlock 3 gives gray text and a red unlock-level message, while level 3 or higher
    /// gives white text, a gold name and a green unlocked label.
    /// </summary>
    private void SetLockState(long curRefineLevel,int idx,int unlockLevel)
    {
        if (curRefineLevel < unlockLevel)
        {
            m_ListRefineLabel[idx].color = Color.gray;
            m_ListRefineName[idx].color = Color.gray;
            m_ListRefineUnlockLevel[idx].color = Color.red;
            m_ListRefineUnlockLevel[idx].text = UIHelper.GetString(ErrCodeEnum.RefineUnlockLevel, unlockLevel.ToString());
        }
        else
        {
            m_ListRefineLabel[idx].color = Color.white;
            m_ListRefineName[idx].color = new Color32(255, 203, 78, 255);
            m_ListRefineUnlockLevel[idx].color = Color.green;
            m_ListRefineUnlockLevel[idx].text = UIHelper.GetString(ErrCodeEnum.Unlock);
        }
    }

    /// <summary>
    /// 显示化卡片信息
    /// </summary>
    private void SetLuckCardInfo(EquipTemplateInfo info)
    {
        // Treasures hide the luck card section entirely; for other positions pooled items are
        // hidden and the background scale is reset before rebuilding.
        if (info.pos == EquipPosition.Treasure)
        {
            CommonToolScript.SetGameObjectActive(m_GObjLuckCardComponent, false);
            return;
        }

        foreach (GameObject item in m_GObjLuckCardItemList)
        {
            item.SetActive(false);
        }

        m_TransLuckInfoBg.localScale = m_Vec3LuckInfoBgOriginScale;

        // 设置
        int equipID = info.id;
        List<EquipCollocationInfo> listEquipInfo = new List<EquipCollocationInfo>();
        listEquipInfo = EquipManager.GetInst().GetEquipCollocationInfo(equipID);
        // With no collocations the section still shows, holding only a message. Quality 0 gets the
        // OnlySABQualityEquip text and other qualities get HaveNotLuck.
        if (null == listEquipInfo || listEquipInfo.Count == 0)
        {
            CommonToolScript.SetGameObjectActive(m_GObjLuckCardComponent, true);
            if (info.quality == 0)
            {
                SetLabelText(m_LabelLuckCardDes, UIHelper.GetString(ErrCodeEnum.OnlySABQualityEquip) + UIHelper.GetString(ErrCodeEnum.RoleCard));
            }
            else
            {
                SetLabelText(m_LabelLuckCardDes, UIHelper.GetString(ErrCodeEnum.HaveNotLuck) + UIHelper.GetString(ErrCodeEnum.RoleCard));
            }

            CommonToolScript.SetGameObjectActive(m_LabelLuckDes.gameObject, false);
            return;
        }

        CommonToolScript.SetGameObjectActive(m_GObjLuckCardComponent, true);
        // The card description label is hidden here, which is what lets the item-building block
        // below run.
        CommonToolScript.SetGameObjectActive(m_LabelLuckCardDes.gameObject, false);

        GameObject itemInfo = null;
        int arraySize = listEquipInfo.Count;
        for (int i = 0; i < listEquipInfo.Count; ++i)
        {
            NewCardInfo nci = NewCardManager.GetInst().GetCard(listEquipInfo[i].cardID);
            // Cards whose mCardType is 2 are skipped and taken out of arraySize, so they do not
            // enlarge the background.
            if (nci != null && nci.mCardType == 2)
            {
                --arraySize;
                continue;
            }

            // Sets text on the description label, which stays hidden; profession types outside the
            // four cases leave the text unchanged.
            switch ((E_SoldierProfessionType)(listEquipInfo[i].corpsType))
            {
                case E_SoldierProfessionType.QiBing:
                    m_LabelLuckCardDes.text = UIHelper.GetString(ErrCodeEnum.MouLeiXingDeBingZhong,
                        UIHelper.GetString(ErrCodeEnum.QiBing));
                    break;
                case E_SoldierProfessionType.BuBing:
                    m_LabelLuckCardDes.text = UIHelper.GetString(ErrCodeEnum.MouLeiXingDeBingZhong,
                        UIHelper.GetString(ErrCodeEnum.BuBing));
                    break;
                case E_SoldierProfessionType.MouShi:
                    m_LabelLuckCardDes.text = UIHelper.GetString(ErrCodeEnum.MouLeiXingDeBingZhong,
                        UIHelper.GetString(ErrCodeEnum.MouShi));
                    break;
                case E_SoldierProfessionType.GongBing:
                    m_LabelLuckCardDes.text = UIHelper.GetString(ErrCodeEnum.MouLeiXingDeBingZhong,
                        UIHelper.GetString(ErrCodeEnum.GongBing));
                    break;
            }
            if (false == m_LabelLuckCardDes.gameObject.activeSelf)
            {
                // The pool index is i, which also counts skipped entries, so pool slots stay
                // aligned with the collocation list; a missing slot is created under the grid and
                // appended.
                if (i < m_GObjLuckCardItemList.Count)
                {
                    itemInfo = m_GObjLuckCardItemList[i];
                    m_GObjLuckCardItemList[i].SetActive(true);
                }
                else
                {
                    itemInfo = UIHelper.GetLuckCardItem(m_LuckCardGrid.gameObject);
                    m_GObjLuckCardItemList.Add(itemInfo);
                }

                if (null == itemInfo)
                {
                    continue;
                }
                LuckCardItem luckCardItem = itemInfo.GetComponent<LuckCardItem>();
                if (null == luckCardItem)
                {
                    continue;
                }
                luckCardItem.InitBaseInfo(listEquipInfo[i]);

            }
        }

        // 设置描述
        string descriptionInfo = listEquipInfo[0].description;
        // The description comes from the first collocation even if that entry was skipped; only an
        // exactly empty string hides the label, while null is passed to SetLabelText.
        if (string.Empty != descriptionInfo)
        {
            SetLabelText(m_LabelLuckDes, descriptionInfo);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(m_LabelLuckDes.gameObject, false);
        }

        m_LuckCardGrid.Reposition();

        // Adds one cell height per extra row using integer division. With 5 entries and 2 per
        // line, (5 - 1) / 2 = 2 extra rows; with arraySize 0, -1 / 2 truncates to 0.
        m_TransLuckInfoBg.localScale = m_Vec3LuckInfoBgOriginScale +
            new Vector3(0, m_LuckCardGrid.cellHeight * ((arraySize - 1) / m_LuckCardGrid.maxPerLine), 0);
    }

    /// <summary>
    /// 珍宝洗练属性
    /// </summary>
    private void SetTreasureXilianProp(long rid)
    {
        // Looks the id up among owned cards; the section is hidden if nothing is found or the card
        // is not a treasure.
        NewCardInstanceInfo equipInfo = NewBagManager.getInstance().getCard(rid);
        if (equipInfo == null || equipInfo.equipTemplate.pos != EquipPosition.Treasure)
        {
            CommonToolScript.SetGameObjectActive(m_GObjXilianComponent, false);
            return;
        }

        CommonToolScript.SetGameObjectActive(m_GObjXilianComponent, true);

        // The number of open-light slots available depends on the treasure's quality; slots at or
        // beyond it show which grades unlock them.
        int cnt = TreasureManager.GetInst().GetOpenLightCount((E_CardReliveMax)equipInfo.equipTemplate.quality);
        for (int i = 0; i < equipInfo.m_iArrayOpenLightSkillID.Length; ++i)
        {
            if (i < cnt)
            {
                // Every skill ID listed in the instance must be a key in DictRandomSkillAndValue,
                // or the indexer throws KeyNotFoundException.
                RandomSkillAndValueInfo value = TreasureManager.GetInst().DictRandomSkillAndValue[equipInfo.m_iArrayOpenLightSkillID[i]];
                if (value != null && equipInfo.m_iArrayOpenLightIsOpen[i] == 1)
                {
                    double skillValue = equipInfo.m_iArrayOpenLightSkillValue[i];
                    // Data type 0 shows the raw value. Any other type is a fraction shown as a
                    // percent, so 0.125 becomes "+12.5%".
                    if (value.m_iDataType == 0)
                    {
                        m_ListXilianLabel[i].text = value.m_sName + " +" + skillValue;
                        m_ListXilianMaxValueLabel[i].text = "[" + UIHelper.GetString(ErrCodeEnum.PropMax) + value.m_iMax1 + "]";
                    }
                    else
                    {
                        skillValue *= 100;
                        m_ListXilianLabel[i].text = value.m_sName + " +" + skillValue + "%";
                        m_ListXilianMaxValueLabel[i].text = "[" + UIHelper.GetString(ErrCodeEnum.PropMax) + value.m_iMax1 + "%]";
                    }

                    // The tier ranges are checked 3, then 2, then 1, and the first match sets the
                    // color. For percent types the comparison uses the value already multiplied by
                    // 100, and a value in no range keeps its previous color.
                    if (skillValue >= value.m_iMin3 && skillValue <= value.m_iMax3)
                    {
                        m_ListXilianLabel[i].color = TalentManager.getInstance().GetColorValue(2);
                    }
                    else if (skillValue >= value.m_iMin2 && skillValue <= value.m_iMax2)
                    {
                        m_ListXilianLabel[i].color = TalentManager.getInstance().GetColorValue(3);
                    }
                    else if (skillValue >= value.m_iMin1 && skillValue <= value.m_iMax1)
                    {
                        m_ListXilianLabel[i].color = TalentManager.getInstance().GetColorValue(4);
                    }
                    // Labels may have been centered at x = 0 by an earlier open, so the left pivot
                    // and the captured x are restored here.
                    m_ListXilianLabel[i].pivot = UIWidget.Pivot.Left;
                    m_ListXilianLabel[i].transform.localPosition = new Vector3(m_Vec3.x, m_ListXilianLabel[i].transform.localPosition.y, m_ListXilianLabel[i].transform.localPosition.z);
                    m_ListXilianMaxValueLabel[i].gameObject.SetActive(true);
                }
                else
                {
                    m_ListXilianMaxValueLabel[i].gameObject.SetActive(false);
                    m_ListXilianLabel[i].color = Color.gray;
                    m_ListXilianLabel[i].text = UIHelper.GetString(ErrCodeEnum.NotOpenThisPropItem);
                    m_ListXilianLabel[i].pivot = UIWidget.Pivot.Center;
                    // Subtracting the label's own x sets x to 0, which centers it under the center
                    // pivot.
                    m_ListXilianLabel[i].transform.localPosition -= new Vector3(m_ListXilianLabel[i].transform.localPosition.x, 0, 0);
                }
            }
            else
            {
                string starProp = string.Empty;
                // Slots 0 to 2 list B, A and S as unlocking grades, slot 3 lists A and S, and slot
                // 4 only S; any higher index gets an empty grade string.
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        starProp = "B、A、S";
                        break;
                    case 3:
                        starProp = "A、S";
                        break;
                    case 4:
                        starProp = "S";
                        break;
                }
                m_ListXilianMaxValueLabel[i].gameObject.SetActive(false);
                m_ListXilianLabel[i].color = Color.red;
                m_ListXilianLabel[i].text = UIHelper.GetString(ErrCodeEnum.HaveThisOpenLightProp, starProp);
                m_ListXilianLabel[i].pivot = UIWidget.Pivot.Center;
                m_ListXilianLabel[i].transform.localPosition -= new Vector3(m_ListXilianLabel[i].transform.localPosition.x, 0, 0);
            }
        }
    }

    /// <summary>
    /// 幸运卡片的装备信息
    /// </summary>
    private void SetLuckEquipInfo(EquipTemplateInfo equipTemplateInfo)
    {
        // 备选列表
        List<EquipCollocationInfo> listEquipCollocation = null;
        // 武器
        if (EquipPosition.Weapon == equipTemplateInfo.pos)
        {
            // Weapons look up collocations through GetCollocationWithHeroID and treasures through
            // GetEquipCollocationInfo; any other position leaves the list null and takes the empty
            // branch.
            listEquipCollocation = EquipManager.GetInst().GetCollocationWithHeroID(equipTemplateInfo.id,false);
        }
        else if (EquipPosition.Treasure == equipTemplateInfo.pos)
        {
            listEquipCollocation = EquipManager.GetInst().GetEquipCollocationInfo(equipTemplateInfo.id);
        }

        foreach (GameObject item in m_GObjLuckEquipItemList)
        {
            item.SetActive(false);
        }

        m_TransLuckEquipInfoBg.localScale = m_Vec3LuckEquipBgOriginScale;
        // With an empty list, weapons still show the section with a quality-dependent message and
        // other positions hide it.
        if (null == listEquipCollocation || listEquipCollocation.Count <= 0)
        {
            string transText = string.Empty;
            if (EquipPosition.Weapon == equipTemplateInfo.pos)
            {
                transText = UIHelper.GetString(ErrCodeEnum.Treasure);
                CommonToolScript.SetGameObjectActive(m_GObjLuckEquipComponent, true);
                CommonToolScript.SetGameObjectActive(m_LabelLuckEquipCardDes.gameObject, true);

                if (equipTemplateInfo.quality == 0)
                {
                    SetLabelText(m_LabelLuckEquipCardDes, UIHelper.GetString(ErrCodeEnum.OnlySABQualityEquip) + transText);
                }
                else
                {
                    SetLabelText(m_LabelLuckEquipCardDes, UIHelper.GetString(ErrCodeEnum.HaveNotLuck) + transText);
                }
            }
            else
            {
                CommonToolScript.SetGameObjectActive(m_GObjLuckEquipComponent, false);
                CommonToolScript.SetGameObjectActive(m_LabelLuckEquipCardDes.gameObject, false);
            }
            return;
        }

        CommonToolScript.SetGameObjectActive(m_GObjLuckEquipComponent, true);
        CommonToolScript.SetGameObjectActive(m_LabelLuckEquipCardDes.gameObject, false);

        GameObject itemInfo = null;

        EquipTemplateInfo tempEquipInfo = null;
        for (int i = 0; i < listEquipCollocation.Count; ++i)
        {
            // A treasure lists matching weapons, resolved from cardID, and a weapon lists matching
            // treasures, resolved from equidID; the title is rewritten on each pass.
            if (EquipPosition.Treasure == equipTemplateInfo.pos)
            {
                m_LabelLuckEquipTitle.text = UIHelper.GetString(ErrCodeEnum.SuitWeapon);
                tempEquipInfo = EquipManager.GetInst().GetEquipTemplateInfo(listEquipCollocation[i].cardID);
            }
            else
            {
                m_LabelLuckEquipTitle.text = UIHelper.GetString(ErrCodeEnum.SuitTreasure);
                tempEquipInfo = EquipManager.GetInst().GetEquipTemplateInfo(listEquipCollocation[i].equidID);
            }

            // A collocation without a template is skipped, but index i still selects the pool
            // slot, so later items keep their positions.
            if (null == tempEquipInfo)
            {
                continue;
            }
            if (i < m_GObjLuckEquipItemList.Count)
            {
                itemInfo = m_GObjLuckEquipItemList[i];
                m_GObjLuckEquipItemList[i].SetActive(true);
            }
            else
            {
                itemInfo = UIHelper.GetEquipBaseInfoItem(m_LuckEquipGrid.gameObject);
                m_GObjLuckEquipItemList.Add(itemInfo);
            }

            if (null == itemInfo)
            {
                continue;
            }
            UIEquipmentIntoItem equipInfoItem = itemInfo.GetComponent<UIEquipmentIntoItem>();
            if (null == equipInfoItem)
            {
                continue;
            }
            equipInfoItem.InitEquipmentInto(tempEquipInfo, listEquipCollocation[i].description);
        }

        m_LuckEquipGrid.Reposition();
        // Height uses the full list count, including skipped entries, with the same row formula as
        // the luck card background.
        m_TransLuckEquipInfoBg.localScale = m_Vec3LuckEquipBgOriginScale +
            new Vector3(0, m_LuckEquipGrid.cellHeight * ((listEquipCollocation.Count - 1) / m_LuckEquipGrid.maxPerLine), 0);
    }

    /// <summary>
    /// Treasures show all three stat rows and hide the refine and addition rows. Other positions
    /// show only their own stat: Panzer shows HP, Weapon shows attack and Horse shows speed.
    /// </summary>
    private void SetHASVisible(EquipPosition pos)
    {
        CommonToolScript.SetGameObjectActive(m_GObjTreasureTextLv, pos == EquipPosition.Treasure);
        CommonToolScript.SetGameObjectActive(m_GObjEquipTextLv, pos != EquipPosition.Treasure);

        if (pos == EquipPosition.Treasure)
        {
            CommonToolScript.SetGameObjectActive(m_GObjHp, true);
            CommonToolScript.SetGameObjectActive(m_GObjAttack, true);
            CommonToolScript.SetGameObjectActive(m_GObjSpeed, true);
            CommonToolScript.SetGameObjectActive(m_GObjRefineLv, false);
            CommonToolScript.SetGameObjectActive(m_GobjEquipAdd, false);
        }
        else
        {
            CommonToolScript.SetGameObjectActive(m_GObjHp, pos == EquipPosition.Panzer);
            CommonToolScript.SetGameObjectActive(m_GObjAttack, pos == EquipPosition.Weapon);
            CommonToolScript.SetGameObjectActive(m_GObjSpeed, pos == EquipPosition.Horse);
            CommonToolScript.SetGameObjectActive(m_GobjEquipAdd, true);

            // The refine level row appears only for an owned item with non-zero quality, so
            // template mode never shows it.
            if (m_EquipCurInfo != null && m_EquipCurInfo.equipTemplate.GetEquipQuality() != 0)
            {
                CommonToolScript.SetGameObjectActive(m_GObjRefineLv, true);
            }
            else
            {
                CommonToolScript.SetGameObjectActive(m_GObjRefineLv, false);
            }
        }

        if (null != m_HASGrid)
        {
            m_HASGrid.Reposition();
        }
    }

    /// <summary>
    /// Ignores a null label and reactivates the label's object, so labels hidden by an earlier
    /// open, such as the luck description, reappear when they get text.
    /// </summary>
    private void SetLabelText(UILabel label, string text)
    {
        if (null != label)
        {
            label.gameObject.SetActive(true);
            label.text = text;
        }
    }
}
