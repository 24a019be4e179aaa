/*
 * Shows one equipment card's level, its one slot stat (attack, HP or speed) and silver cost, and
 * sends strengthen requests for it. A click passes IsCanStrength, snapshots the pre-request level
 * and stats into m_iCardOldLevel, m_OldCardInstanceInfo and vec3, sets the busy flag and asks
 * EquipManager to strengthen. The success event, registered only while the popup is enabled,
 * starts a coroutine that animates each level step on a copy built from the snapshot, redrawing
 * through InitEquipInfo. The busy flag is cleared when the animation ends, and OnDisable stops
 * coroutines and destroys the spawned effects.
 */
using UnityEngine;
using System.Collections.Generic;
using SanGuo.Common;
using CardGame.Enums;
using System.Collections;

/// <summary>
/// 装备强化
/// </summary>
public class UIEquipStrength : UIPopupBase
{
    //按钮
    public GameObject m_GObjAutomaticStrengthBtn;
    public GameObject m_GObjStrengthBtn;
    public GameObject m_GObjGoBackBtn;
    //等级，武力，生命，速度 前面代表要消耗的各个东西  后面代表升级后的额外属性
    public List<GameObject> m_GObjLHASList = new List<GameObject>();
    public List<UILabel> m_LabelOldLHASList = new List<UILabel>();
    public List<UILabel> m_LabelNewLHASList = new List<UILabel>();
    public UIGrid m_LHASGrid;
    //立绘
    public UITexture mImage;
    //背景
    public List<GameObject> m_objectBackground = new List<GameObject>();
    //背景
    public List<GameObject> m_objectSpriteBackground = new List<GameObject>();
    //名字
    public UILabel m_LabelEquipName;
    //花费银币
    public UILabel m_LabelSpendMoneyValue;
    //功能类型
    public UISprite m_SpriteEquipFunctionType;
    //动的时间差，3是表示每秒3级的速度
    public float m_fGradeUpDetal = 3f;
    //卡片实例哦
    private NewCardInstanceInfo m_CardInstanceInfo;
    //旧卡片实例哦
    private NewCardInstanceInfo m_OldCardInstanceInfo;
    //卡牌等级
    private int m_iCardOldLevel;
    //花费的的铜钱的数量
    private int m_iSpendMoneyNum;
    //是否正在强化
    private bool m_bIsStrenghting;
    //获取特效
    private List<GameObject> m_listEffectObject = new List<GameObject>(); 

    /// <summary>
    /// Attack, HP and speed from before the request, packed as x, y, z; PlayGrdeUpEffect reads them
    /// back as the animation's start values.
    /// </summary>
    Vector3 vec3 = Vector3.zero;

    /// <summary>
    /// Indexes the three LHAS lists as Level 0, Attack 1, Hp 2, Speed 3, so the lists in the scene
    /// must hold their rows in this order.
    /// </summary>
    private enum E_LHSAIndex
    {
        Level,
        Attack,
        Hp,
        Speed
    }

    /// <summary>
    /// Both strengthen buttons share OnClickStrength, which tells them apart by the sender object.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(m_GObjAutomaticStrengthBtn).onClick = this.OnClickStrength;
        UIEventListener.Get(m_GObjStrengthBtn).onClick = this.OnClickStrength;
        UIEventListener.Get(m_GObjGoBackBtn).onClick = this.OnClickBack;
    }

    void OnEnable()
    {
        // Paired with the unregister in OnDisable, so results are only handled while the popup is
        // shown. The busy flag is reset because a coroutine stopped by OnDisable never reaches the
        // line that clears it.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_EquipStrengthSuc, this.EquipStrengthSuc);
        m_bIsStrenghting = false;
    }

    void OnDisable()
    {
        // Coroutines are stopped before the effect list is emptied, so no coroutine can add an
        // effect after the destroy loop.
        this.StopAllCoroutines();
        if (m_listEffectObject != null)
        {
            for (int i = 0; i < m_listEffectObject.Count; i++)
            {
                DestroyImmediate(m_listEffectObject[i]);
            }
            m_listEffectObject = new List<GameObject>();
        }
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_EquipStrengthSuc, this.EquipStrengthSuc);
    }

    //是否可以强化
    private bool IsCanStrength(bool isShowError)
    {
        
        // The level cap is checked before silver, so a capped card reports only the level error.
        // m_iSpendMoneyNum is whatever the last InitEquipInfo call found.
        if (IsMaxLevel(m_CardInstanceInfo.Level))
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CardLevelMax2, DialogType.Error, null, ErrCodeEnum.NULL, null);
            }
            return false;
        }
        if (CharacterManager.GetInst().GetCharacterInfo().mSliver < m_iSpendMoneyNum)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SilverLow, DialogType.Error, null, ErrCodeEnum.NULL, null);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when the card level has reached twice the player level. For example, with player level
    /// 20 the cap is 40: level 40 is max, 39 is not.
    /// </summary>
    private bool IsMaxLevel(int curCardLevel)
    {
        //不能大于2倍的主角等级
        if (curCardLevel >= CharacterManager.GetInst().GetCharacterInfo().mLevel * 2)
        {
            return true;
        }
        return false;
    }

    private void OnClickStrength(GameObject sender)
    {
        //正在强化就不发消息了
        if(m_bIsStrenghting)
        {
            return ;
        }
        // The automatic button sends 1 as the second request argument and the single button sends
        // 0. Otherwise both branches do the same snapshot.
        if (m_GObjAutomaticStrengthBtn == sender)
        {
            if (IsCanStrength(true))
            {
                m_bIsStrenghting = true;
                // The snapshot is taken before the request, because the result only carries level
                // increments and the animation starts from these old values.
                m_iCardOldLevel = m_CardInstanceInfo.Level;
                m_OldCardInstanceInfo = m_CardInstanceInfo;
                vec3 = new Vector3(m_OldCardInstanceInfo.Attack, m_OldCardInstanceInfo.Hp, m_OldCardInstanceInfo.Speed);
                EquipManager.GetInst().RequestEquipStrength(m_CardInstanceInfo.rid, 1);
            }
        }
        else if (m_GObjStrengthBtn == sender)
        {
            if (IsCanStrength(true))
            {
                m_bIsStrenghting = true;
                m_iCardOldLevel = m_CardInstanceInfo.Level;
                m_OldCardInstanceInfo = m_CardInstanceInfo;
                vec3 = new Vector3(m_OldCardInstanceInfo.Attack, m_OldCardInstanceInfo.Hp, m_OldCardInstanceInfo.Speed);
                EquipManager.GetInst().RequestEquipStrength(m_CardInstanceInfo.rid, 0);
            }
        }
    }

    //强化成功
    private void EquipStrengthSuc(MsgEventParam param)
    {
        // UpLevel holds one level increment per animation step. It is handed to the coroutine with
        // the level saved at click time.
        EquipmentStrengthRequestInfo info = (EquipmentStrengthRequestInfo)param.objParam;
        StartCoroutine(PlayGrdeUpEffect(m_iCardOldLevel, info.UpLevel));
    }
    
    /// <summary>
    /// For each increment, spawns an effect 30 units in front of the portrait and plays a sound,
    /// then waits 1 second. It then spawns a grade-up effect 50 units below the level row, adds the
    /// increment, recomputes the slot stat, redraws and waits 2 seconds, so each step takes 3
    /// seconds. Example: old level 10 with UpLevel {1, 2} shows level 11, then level 13.
    /// </summary>
    IEnumerator PlayGrdeUpEffect(int oldLevel, int[] d_valueArray)
    {
        if(d_valueArray != null)
        {
            // The steps edit this separate object, and it is restored to the pre-request stats
            // from vec3 and m_iCardOldLevel.
            NewCardInstanceInfo OldInfo = new NewCardInstanceInfo();
            m_OldCardInstanceInfo.CopyTo(OldInfo);
            OldInfo.Attack = (int)vec3.x;
            OldInfo.refineLevel = m_OldCardInstanceInfo.refineLevel;
            OldInfo.Hp = (int)vec3.y;
            OldInfo.Speed = (int)vec3.z;
            OldInfo.Level = oldLevel;
            foreach (int d_value in d_valueArray)
            {
                GameObject tempTex = NGUITools.AddChild(mImage.transform.parent.gameObject);
                tempTex.transform.localPosition = mImage.transform.localPosition + new Vector3(0, 0, -30);
                GameObject effectGObj = UIHelper.GetEffectEquip(tempTex);
                AudioPlayer.GetIns().PlayEffectSound("Media/Sound/gacha");
                m_listEffectObject.Add(tempTex);
                yield return new WaitForSeconds(1);

                GameObject temp = NGUITools.AddChild(m_LabelOldLHASList[0].transform.parent.gameObject);
                temp.transform.localPosition = m_LabelOldLHASList[0].transform.localPosition + new Vector3(0, -50, 0);
                m_listEffectObject.Add(temp);
                GameObject EffectTemp = UIHelper.GetEffectGradeUp(temp, d_value);
                oldLevel += d_value;

                if (OldInfo.equipTemplate.pos == EquipPosition.Weapon)
                {
                    // Called before OldInfo.Level is advanced, so the argument is counted from the
                    // previous level, as InitEquipInfo uses 0 and 1 for the current and next
                    // values.
                    OldInfo.Attack = (int)OldInfo.GetEquipAddValue(d_value);
                }
                else if (OldInfo.equipTemplate.pos == EquipPosition.Panzer)
                {
                    OldInfo.Hp = (int)OldInfo.GetEquipAddValue(d_value);
                }
                else if (OldInfo.equipTemplate.pos == EquipPosition.Horse)
                {
                    OldInfo.Speed = (int)OldInfo.GetEquipAddValue(d_value);
                }

                OldInfo.Level = oldLevel;
                
                InitEquipInfo(OldInfo);

                yield return new WaitForSeconds(2);
            }
            // Cleared only after every step, so strengthen clicks during the whole animation are
            // ignored.
            m_bIsStrenghting = false;
        }
    }
      

    /// <summary>
    /// Stops any running animation. It then returns to the team screen if that was the previous UI,
    /// otherwise it opens the equipment bag on its equipment tab.
    /// </summary>
    private void OnClickBack(GameObject sender)
    {
        this.StopAllCoroutines();
        if (UIManager.GetIns().PreUI == GameUIType.TeamFirst)
        {
            UIManager.GetIns().ShowUI(UIManager.GetIns().PreUI, null);
        }
        else
        {
            object[] ar = new object[] { EquipUIType.Equip };
            UIManager.GetIns().ShowUI(GameUIType.EquipBag, ar);
        }
    }

    public override void SetParam(object param)
    {
        base.SetParam(param);
        // The parameter must be a NewCardInstanceInfo or the cast throws; null passes and
        // InitEquipInfo returns at once.
        m_CardInstanceInfo = (NewCardInstanceInfo)param;
        InitEquipInfo(m_CardInstanceInfo);
    }

    /// <summary>
    /// Quality 9, 6, 3 and 0 each switch on the matching element 0 to 3 of both background lists.
    /// Any other quality hides all of them, and both lists need at least four entries.
    /// </summary>
    private void SetQuilityLevel(NewCardInstanceInfo cardInstanceInfo)
    {
        CommonToolScript.SetGameObjectActive(m_objectBackground[0], 9 == cardInstanceInfo.equipTemplate.quality);
        CommonToolScript.SetGameObjectActive(m_objectBackground[1], 6 == cardInstanceInfo.equipTemplate.quality);
        CommonToolScript.SetGameObjectActive(m_objectBackground[2], 3 == cardInstanceInfo.equipTemplate.quality);
        CommonToolScript.SetGameObjectActive(m_objectBackground[3], 0 == cardInstanceInfo.equipTemplate.quality);

        CommonToolScript.SetGameObjectActive(m_objectSpriteBackground[0], 9 == cardInstanceInfo.equipTemplate.quality);
        CommonToolScript.SetGameObjectActive(m_objectSpriteBackground[1], 6 == cardInstanceInfo.equipTemplate.quality);
        CommonToolScript.SetGameObjectActive(m_objectSpriteBackground[2], 3 == cardInstanceInfo.equipTemplate.quality);
        CommonToolScript.SetGameObjectActive(m_objectSpriteBackground[3], 0 == cardInstanceInfo.equipTemplate.quality);
    }
    /// <summary>
    /// Redraws the whole panel from the given info. It also refreshes m_iSpendMoneyNum, which
    /// IsCanStrength relies on.
    /// </summary>
    private void InitEquipInfo(NewCardInstanceInfo cardInstanceInfo)
    {
        if(cardInstanceInfo == null)
        {
            return;
        }

        SetQuilityLevel(cardInstanceInfo);

        if (null != mImage)
        {
            mImage.gameObject.SetActive(true);
            UIHelper.SetRoleTexture(mImage, cardInstanceInfo.equipTemplate.imageId, ResUse.EmNormal);
        }
        if (null != m_SpriteEquipFunctionType)
        {
            m_SpriteEquipFunctionType.gameObject.SetActive(true);
            m_SpriteEquipFunctionType.spriteName = cardInstanceInfo.equipTemplate.GetIconNamePosition();
        }

        // Looked up by the card's current level. If it is null, the cost label and
        // m_iSpendMoneyNum keep their earlier values.
        EquipGrowUpInfo equipGrowUpInfo = EquipManager.GetInst().GetEquipGrowUpInfo(cardInstanceInfo.Level);

        SetLabelText(m_LabelEquipName, cardInstanceInfo.equipTemplate.name);
        // Shown as current level over cap. For example, level 15 with player level 10 gives
        // "15/20".
        SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Level], cardInstanceInfo.Level.ToString() + "/" + CharacterManager.GetInst().GetCharacterInfo().mLevel * 2);
        if (IsMaxLevel(cardInstanceInfo.Level))
        {
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Level], "0");
        }
        else
        {
            // Shows the next level inside an NGUI colour tag closed by [-]. For example, level 15
            // with player level 10 gives 16 coloured, then "/20".
            SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Level], "[00ff00]" + (int)(cardInstanceInfo.Level + 1) + "[-]" + "/" + CharacterManager.GetInst().GetCharacterInfo().mLevel * 2);
        }

        // Only the row for the card's slot is written. SetHASVisible hides the other stat rows,
        // and slots other than these three show only the level row.
        if (EquipPosition.Weapon == cardInstanceInfo.equipTemplate.pos)
        {
            SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Attack], cardInstanceInfo.GetEquipAddValue(0).ToString());
            if (!IsMaxLevel(cardInstanceInfo.Level))
            {
                SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Attack], "[00ff00]" + cardInstanceInfo.GetEquipAddValue(1).ToString());
            }
            else
            {
                SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Attack], "0");
            }
        }
        else if (EquipPosition.Panzer == cardInstanceInfo.equipTemplate.pos)
        {
            SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Hp], cardInstanceInfo.GetEquipAddValue(0).ToString());
            if (!IsMaxLevel(cardInstanceInfo.Level))
            {
                SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Hp], "[00ff00]" + cardInstanceInfo.GetEquipAddValue(1).ToString());
            }
            else
            {
                SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Hp], "0");
            }
        }
        else if (EquipPosition.Horse == cardInstanceInfo.equipTemplate.pos)
        {
            SetLabelText(m_LabelOldLHASList[(int)E_LHSAIndex.Speed], cardInstanceInfo.GetEquipAddValue(0).ToString());
            if (!IsMaxLevel(cardInstanceInfo.Level))
            {
                SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Speed], "[00ff00]" + cardInstanceInfo.GetEquipAddValue(1).ToString());
            }
            else
            {
                SetLabelText(m_LabelNewLHASList[(int)E_LHSAIndex.Speed], "0");
            }
        }

        SetHASVisible(cardInstanceInfo.equipTemplate.pos);

        if (equipGrowUpInfo != null)
        {
            m_iSpendMoneyNum = equipGrowUpInfo.m_iLevelupPayMoney;
            string buff = string.Empty;
            // The cost gets a colour tag when silver is below it. The same comparison makes
            // IsCanStrength refuse.
            if (CharacterManager.GetInst().GetCharacterInfo().mSliver < m_iSpendMoneyNum)
            {
                buff += "[ff0000]";
            }
            buff += equipGrowUpInfo.m_iLevelupPayMoney.ToString();
            SetLabelText(m_LabelSpendMoneyValue, buff);
        }
    }

    /// <summary>
    /// The level row is always shown and at most one stat row, chosen by slot. The grid is
    /// repositioned so hidden rows leave no gap.
    /// </summary>
    private void SetHASVisible(EquipPosition pos)
    {
        CommonToolScript.SetGameObjectActive(m_GObjLHASList[(int)E_LHSAIndex.Level], true);
        CommonToolScript.SetGameObjectActive(m_GObjLHASList[(int)E_LHSAIndex.Hp], EquipPosition.Panzer == pos);
        CommonToolScript.SetGameObjectActive(m_GObjLHASList[(int)E_LHSAIndex.Attack], EquipPosition.Weapon == pos);
        CommonToolScript.SetGameObjectActive(m_GObjLHASList[(int)E_LHSAIndex.Speed], EquipPosition.Horse == pos);

        if (null != m_LHASGrid)
        {
            m_LHASGrid.Reposition();
        }
    }

    /// <summary>
    /// Null labels are skipped, and a written label is also switched on.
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
