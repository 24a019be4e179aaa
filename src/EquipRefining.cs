/*
 * Drives the refine popup for one equipment card. SetParam stores the card and calls
 * InitEquipInfo, which fills in the name, level and quality, the current-versus-next refine stat
 * rows, the purify skill slots and the material cost of the next level. The refine button checks
 * the stone count and max level, then sends a request through EquipManager. m_bIsRefining blocks
 * repeat clicks until UnlockScreen clears it. While enabled, the popup listens for
 * UIMsg_EquipRefineSuc. On that event it re-reads the card from the bag and reruns InitEquipInfo
 * with m_bIsRefineSuccess set, so glow and unlock effects play once. Spawned effects are destroyed
 * on disable.
 */
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Item;
using UnityEngine;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Item.Model;

/// <summary>
/// 装备提炼界面
/// </summary>
public class EquipRefining : UIPopupBase
{
    public GameObject m_GObjBackBtn;
    public GameObject m_GObjRefiningBtn;

    public UISprite m_SpriteEquipFunctionType;

    public UITexture m_TextureEquip;
    public UISprite mSpriteQuality;

    /// <summary>
    /// Passed to ShowQualityFrame together with the template's quality to show the matching frame.
    /// </summary>
    public List<GameObject> m_GObjeEquipBgList=new List<GameObject>();

    public Assets.Script.Controls.NewUICode.Head.UIHead m_ScriptHead;

    public UILabel m_LabelEquipName;
    public UILabel m_LabelPropText;
    public UILabel m_LabelCurLevel;
    public UILabel m_LabelRefiningStoneName;
    public UILabel m_LabelRefiningStoneNumber;

    public GameObject m_GObjMaxLevelDes;
    public GameObject m_GObjRefiningMaterail;

    /// <summary>
    /// Indexed by E_PropIndex. InitEquipInfo fills these only when the list holds exactly six
    /// labels.
    /// </summary>
    public List<UILabel> m_ListPropLabel = new List<UILabel>();
    /// <summary>
    /// The name, state and function label lists are indexed by purify slot, so each needs at least
    /// as many entries as the template has purify IDs.
    /// </summary>
    public List<UILabel> m_ListRefineNameLabel = new List<UILabel>();
    public List<UILabel> m_ListRefineStateLabel = new List<UILabel>();
    public List<UILabel> m_ListRefineFunctionLabel = new List<UILabel>();

    /// <summary>
    /// Must have at least as many entries as m_GObjListRefine, because SetRefiningEffectInfo walks
    /// both with the same index.
    /// </summary>
    public List<GameObject> m_GObjListNotHaveRefine = new List<GameObject>();
    public List<GameObject> m_GObjListRefine = new List<GameObject>();

    private NewCardInstanceInfo m_CardInstanceInfo;//当前装备实例信息

    private string m_sMaterailName=string.Empty;//材料名字
    /// <summary>
    /// Set by SetRefineMaterailInfo and compared in IsCanRefine. At max refine level that method is
    /// skipped, so both counts keep their previous values.
    /// </summary>
    private int m_iUseRefineStoneNum;//使用的提炼石数量
    private int m_iHaveRefineStoneNum;//拥有的提炼石数量

    /// <summary>
    /// Set only by EquipRefineSuc and cleared at the end of InitEquipInfo, so effects play only on
    /// the refresh right after a success.
    /// </summary>
    private bool m_bIsRefineSuccess;//记录是否提炼成功

    /// <summary>
    /// Set when a request is sent. Cleared by OnEnable or by UnlockScreen three seconds after each
    /// InitEquipInfo.
    /// </summary>
    private bool m_bIsRefining = false;

    //特效
    private List<GameObject> m_GObjEffectList=new List<GameObject>();

    /// <summary>
    /// Enum order gives the label slots: 0 current level, 1 next level, 2 current total, 3 next
    /// total, 4 current add, 5 next add.
    /// </summary>
    enum E_PropIndex
    {
        CurLv,
        NextLv,
        CurAttackPower,
        NextAttackPower,
        CurPropAdd,
        NextPropAdd,
    }

    void Awake()
    {
        UIEventListener.Get(m_GObjBackBtn).onClick = OnClickBack;
        UIEventListener.Get(m_GObjRefiningBtn).onClick = OnClickRefining;
    }

    void OnEnable()
    {
        m_bIsRefining = false;
        // The handler is registered only while enabled and removed in OnDisable, so a hidden popup
        // ignores refine results.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_EquipRefineSuc, EquipRefineSuc);
    }


    void OnDisable()
    {
        // Destroys the glow and unlock effects spawned by InitEquipInfo and SetLockState when the
        // popup is hidden.
        foreach (GameObject go in m_GObjEffectList)
        {
            DestroyImmediate(go);
        }
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_EquipRefineSuc, EquipRefineSuc);
    }

    /*---------------------------------UI回调处----------------------------------*/
    private void EquipRefineSuc(MsgEventParam param)
    {
        m_bIsRefineSuccess = true;
        // Re-fetches the card by rid so refineLevel reflects the new state. This relies on
        // SetParam having stored a non-null card.
        m_CardInstanceInfo = NewBagManager.getInstance().getCard(m_CardInstanceInfo.rid);
        InitEquipInfo(m_CardInstanceInfo);
    }

    private void OnClickBack(GameObject sender)
    {
        UIManager.GetIns().ShowUI(UIManager.GetIns().PreUI, null);
    }

    private void OnClickRefining(GameObject sender)
    {
        // IsCanRefine runs before the busy check, so its error dialogs can still appear while a
        // request is pending.
        if (IsCanRefine(true) && !m_bIsRefining)
        {
            m_bIsRefining = true;
            EquipManager.GetInst().RequestEquipRefining(m_CardInstanceInfo.rid);
        }
    }

    //判断是否能够提炼
    private bool IsCanRefine(bool isShowError)
    {
        // Example: holding 2 stones when 5 are needed shows the "not enough" error naming
        // m_sMaterailName, but only when isShowError is true.
        if (m_iHaveRefineStoneNum < m_iUseRefineStoneNum)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.NumberNotEnough,
                    new string[] {m_sMaterailName}), DialogType.Error);
            }
            return false;
        }

        // This max-level error shows whatever isShowError is.
        if (m_CardInstanceInfo.refineLevel >= m_CardInstanceInfo.equipTemplate.GetStoveLevelMax())
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.RefineLvInMax,DialogType.Error);
            return false;
        }
        return true;
    }

    /*-----------------------------------------------------------------------*/

    /// <summary>
    /// 设置初始化参数 最佳为外部传参   (赋值优化)
    /// </summary>
    public override void SetParam(object param)
    {
        base.SetParam(param);
        // param must be a NewCardInstanceInfo or the cast throws. A null param passes the cast,
        // and InitEquipInfo then returns without touching the UI.
        m_CardInstanceInfo = (NewCardInstanceInfo)param;
        InitEquipInfo(m_CardInstanceInfo);
    }

    private void InitEquipInfo(NewCardInstanceInfo cardInstanceInfo)
    {
        if (cardInstanceInfo == null)
        {
            return;
        }
        //装备功能性的图标
        if (null != m_SpriteEquipFunctionType)
        {
            m_SpriteEquipFunctionType.gameObject.SetActive(true);
            m_SpriteEquipFunctionType.spriteName = cardInstanceInfo.equipTemplate.GetIconNamePosition();
        }

        if (null != m_TextureEquip)
        {
            UIHelper.SetRoleTexture(m_TextureEquip, cardInstanceInfo.equipTemplate.imageId);
        }
        if (null != mSpriteQuality)
        {
            mSpriteQuality.spriteName = UIHelper.SetReliveMaxInfo(cardInstanceInfo.equipTemplate.GetEquipQuality());
        }

        NewCardManager.GetInst().ShowQualityFrame(m_GObjeEquipBgList, cardInstanceInfo.equipTemplate.quality);


        SetLabelText(m_LabelEquipName, cardInstanceInfo.equipTemplate.name);
        SetLabelText(m_LabelCurLevel, "lv." + cardInstanceInfo.Level);

        if (m_bIsRefineSuccess)
        {
            // Attaches the glow to the parent of the equipment texture and keeps it in
            // m_GObjEffectList for removal on disable.
            GameObject goEffect = UIHelper.GetTX_UI_ZB_jingliang_guang(m_TextureEquip.transform.parent.gameObject);
            AudioPlayer.GetIns().PlayEffectSound("Media/Sound/gacha");
            m_GObjEffectList.Add(goEffect);
        }

        int refineLevelMax = cardInstanceInfo.equipTemplate.GetStoveLevelMax();

        //装备等级
        if (m_ListPropLabel.Count == 6)
        {
            //武器时显示攻击;防具时显示HP;坐骑时显示速度
            if(null != m_LabelPropText)
            {
                ErrCodeEnum eResult = ErrCodeEnum.NULL;
                // The stat name follows the position; any other position keeps ErrCodeEnum.NULL.
                switch (cardInstanceInfo.equipTemplate.pos)
                {
                        case EquipPosition.Weapon:
                            eResult = ErrCodeEnum.Attack;
                            break;
                        case EquipPosition.Panzer:
                            eResult = ErrCodeEnum.Hp;
                            break;
                        case EquipPosition.Horse:
                            eResult = ErrCodeEnum.Speed;
                            break;
                }
                m_LabelPropText.text = UIHelper.GetString(eResult);
            }

            // Shows the refine level over the max, for example "3/10".
            SetLabelText(m_ListPropLabel[(int)E_PropIndex.CurLv], cardInstanceInfo.refineLevel + "/" + refineLevelMax);
            SetLabelText(m_ListPropLabel[(int)E_PropIndex.CurAttackPower], cardInstanceInfo.GetEquipAddValueBag().ToString());
            SetLabelText(m_ListPropLabel[(int)E_PropIndex.CurPropAdd], "+ " + cardInstanceInfo.GetAddValue((int)cardInstanceInfo.refineLevel));


            // At max refine level the "next" column repeats the current values, wrapped in NGUI
            // green colour tags.
            if (cardInstanceInfo.refineLevel == refineLevelMax)
            {
                SetLabelText(m_ListPropLabel[(int)E_PropIndex.NextLv], "[00ff00]" + cardInstanceInfo.refineLevel + "[-]/" +
                             refineLevelMax);
                SetLabelText(m_ListPropLabel[(int)E_PropIndex.NextAttackPower],
                    "[00ff00]" + cardInstanceInfo.GetEquipAddValueBag() + "[-]");
                SetLabelText(m_ListPropLabel[(int)E_PropIndex.NextPropAdd],
                    "+ [00ff00]" +
                    cardInstanceInfo.GetAddValue((int)cardInstanceInfo.refineLevel) + "[-]");
            }
            else
            {
                //洗练下一等级
                SetLabelText(m_ListPropLabel[(int)E_PropIndex.NextLv], "[00ff00]" + (cardInstanceInfo.refineLevel + 1) + "[-]/" +
                             refineLevelMax);
                //洗练下一属性加成
                long lParam = cardInstanceInfo.GetEquipAddValueBag() + (cardInstanceInfo.GetAddValue((int)cardInstanceInfo.refineLevel + 1) - cardInstanceInfo.GetAddValue((int)cardInstanceInfo.refineLevel)) * (cardInstanceInfo.Level - 1);
                // The next total is the current bag value plus the per-level gain difference times
                // (Level − 1). Example: bag value 500, gain 10 at this refine level and 14 at the
                // next, Level 6 gives 500 + 4 × 5 = 520.
                SetLabelText(m_ListPropLabel[(int)E_PropIndex.NextAttackPower], "[00ff00]" + lParam + "[-]");
                //洗练下一等级属性
                SetLabelText(m_ListPropLabel[(int)E_PropIndex.NextPropAdd],
                    "+ [00ff00]" + cardInstanceInfo.GetAddValue((int)cardInstanceInfo.refineLevel + 1) + "[-]");
            }

        }

        //设置提炼功能
        SetRefiningEffectInfo(cardInstanceInfo);

        // Material info is refreshed only below max level, since no next-level cost entry is
        // needed at the cap.
        bool isRefinLevelMax = cardInstanceInfo.refineLevel >= cardInstanceInfo.equipTemplate.GetStoveLevelMax();
        if (!isRefinLevelMax)
            SetRefineMaterailInfo((int)cardInstanceInfo.refineLevel);

        // Cleared after the effects above and in SetLockState are placed, so later refreshes do
        // not replay them. The Invoke that follows calls UnlockScreen by name, so renaming that
        // method breaks the unlock.
        m_bIsRefineSuccess = false;
        //3秒后解锁屏蔽
        Invoke("UnlockScreen", 3);
    }

    private void UnlockScreen()
    {
        m_bIsRefining = false;
    }

    /// <summary>
    /// 设置提炼材料信息
    /// </summary>
    private void SetRefineMaterailInfo(int refineLevel)
    {
        // Looks up the cost of reaching the next level. For example, refine level 3 reads the
        // entry for level 4.
        EquipRefineConditionInfo tempInfo = EquipManager.GetInst().GetEquipRefineConditionInfo(refineLevel + 1);

        SetLabelText(m_LabelRefiningStoneNumber,UIHelper.GetString(ErrCodeEnum.RefineUpgradeNeedMaterailNum,new string[]{tempInfo.m_iMaterailNum.ToString()}));

        m_iUseRefineStoneNum = tempInfo.m_iMaterailNum;

        // An item not in the bag falls back to its template for name and icon, with an owned count
        // of 0.
        ItemInfo havingItem = ItemManager.getInstance().getItem(tempInfo.m_iMaterailID);
        BaseItem itemInfo = null;
        if (havingItem == null)
        {
            itemInfo = ItemManager.getInstance().getItemTemplate(tempInfo.m_iMaterailID);
            if (itemInfo != null)
            {
                SetLabelText(m_LabelRefiningStoneName, itemInfo.name);
                m_ScriptHead.SetShowItem(itemInfo.nImage);
                m_ScriptHead.GetItemInfo(itemInfo);
            }
            m_iHaveRefineStoneNum = 0;
        }
        else
        {
            SetLabelText(m_LabelRefiningStoneName, havingItem.getItem().name);
            m_ScriptHead.SetShowItem(havingItem.getItem().nImage);
            m_ScriptHead.GetItemInfo(havingItem.getItem());
            m_iHaveRefineStoneNum = havingItem.getCount();
        }

        // The error message reuses the displayed name. If neither item nor template is found, the
        // label keeps its previous text.
        m_sMaterailName = m_LabelRefiningStoneName.text;
        m_ScriptHead.SetIconCount(m_iHaveRefineStoneNum);
    }

    /// <summary>
    /// 设置提炼功能状态
    /// </summary>
    private void SetRefiningEffectInfo(NewCardInstanceInfo info)
    {
        // Each purify ID fills one slot, in list order.
        List<int> purifyIDList = info.equipTemplate.GetPurityIDInfo();

        for (int index = 0; index < m_GObjListRefine.Count; index++)
        {
            // Slots below the ID count show the refine object; the rest show the empty
            // placeholder.
            CommonToolScript.SetGameObjectActive(m_GObjListRefine[index], index < purifyIDList.Count);
            CommonToolScript.SetGameObjectActive(m_GObjListNotHaveRefine[index], index >= purifyIDList.Count);
        }

        for (int refineIndex = 0; refineIndex < purifyIDList.Count; refineIndex++)
        {
            EquipRefineInfo curRefineInfo = EquipManager.GetInst().GetEquipRefineInfo(purifyIDList[refineIndex]);
            if (curRefineInfo == null)
            {
                // A missing refine entry stops the loop, leaving that slot and later ones with
                // their previous text and colours.
                return;
            }
            m_ListRefineNameLabel[refineIndex].text = curRefineInfo.m_sPurifyName;
            m_ListRefineFunctionLabel[refineIndex].text = curRefineInfo.m_sPurifyPS;

            SetLockState(info.refineLevel, refineIndex, curRefineInfo.m_iPurifyUnlockLv);
        }
    }

    private void SetLockState(long curRefineLevel, int idx, int unlockLevel)
    {
        // Below the unlock level the slot is greyed out, and its state label shows the required
        // level in red.
        if (curRefineLevel < unlockLevel)
        {
            m_ListRefineFunctionLabel[idx].color = Color.gray;
            m_ListRefineNameLabel[idx].color = Color.gray;
            m_ListRefineStateLabel[idx].color = Color.red;
            m_ListRefineStateLabel[idx].text = UIHelper.GetString(ErrCodeEnum.RefineUnlockLevel,
                new string[] {unlockLevel.ToString()});
        }
        else
        {
            m_ListRefineFunctionLabel[idx].color = Color.white;
            //金黄色
            m_ListRefineNameLabel[idx].color = new Color32((byte)255, (byte)203, (byte)78, (byte)255); 
            m_ListRefineStateLabel[idx].color = Color.green;
            m_ListRefineStateLabel[idx].text = UIHelper.GetString(ErrCodeEnum.Unlock);

            // Plays only right after a success, and only for the skill whose unlock level equals
            // the new refine level, that is, the one just unlocked.
            if (m_bIsRefineSuccess && curRefineLevel == unlockLevel)
            {
                //技能解锁特效
                GameObject goSkillUnLockEffect = UIHelper.GetTX_UI_chouka_tianfu(m_GObjListRefine[idx]);
                m_GObjEffectList.Add(goSkillUnLockEffect);
            }
        }
    }

    //设置Label 文本
    private void SetLabelText(UILabel label, string text)
    {
        // Null labels are skipped, and a non-null label is forced active before its text is set.
        if (null != label)
        {
            label.gameObject.SetActive(true);
            label.text = text;
        }
    }
}
