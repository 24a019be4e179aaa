/*
 * Shows one slot of a card's extra-property panel, chosen by m_iItemIndex, and sends open, lock
 * and unlock requests for it through TreasureManager. SetTreasureInstanceInfo must run before any
 * click, since the handlers and IsCanLock read the card's per-slot open and lock arrays.
 * SetIsHaveState, SetOpenState and SetLockState switch between the empty, closed-with-price and
 * opened layouts. SetOpenLightItemInfo writes the property text, range and color. Effect
 * containers created for the slot are tracked and destroyed on disable.
 */
using System.Collections.Generic;
using CardGame.Enums;
using UnityEngine;

public class OpeningLigthItem : MonoBehaviour
{
    public GameObject m_GObjDetailInfo;           // 容器   
    public UILabel m_LabelEmptyDesc;              // 未开启时候显示的阐述
 
    public UILabel m_LabelStatic;                 // 未开启显示内容1
    public UILabel m_LabelOpenUseGoldNum;         // 未开启显示内容2
    public UILabel m_LabelFunctionDesc;           // 开启显示内容3
    public UILabel m_LabelRandomRange;            // 开启显示内容3

    public GameObject m_GObjOpenBtn;              // 开启   
    public GameObject m_GObjLockOrUnlockBtn;      // 锁定或者解锁
    public UISprite m_SpriteLock;           // 设置父子物体的显示，解决一个按钮显示不同状态
    public UISprite m_SpriteUnlock;         // 设置父子物体的显示，解决一个按钮显示不同状态

    public GameObject m_GObjSpriteGold;
    public GameObject m_GObjSpriteSilver;
   

    private int m_iOpenResCost = 0;               // 开启使用的金币或者银币
    private NewCardInstanceInfo m_CardInstanceInfo;
    /// <summary>
    /// The arrays are indexed with this value directly, while requests send it plus one.
    /// </summary>
    public int m_iItemIndex = 0;                  // 每个卡牌（0,1,2,3）
    public bool m_bIsCanOpen = true;
    /// <summary>
    /// Chosen in SetOpenState: gold unless the gold price is zero, in which case silver.
    /// </summary>
    bool m_bIsUseGold = true;

    List<GameObject> m_GObjEffectList = new List<GameObject>();
    /// <summary>
    /// Last operation requested from this slot; the click handlers set it and PlayEffect checks it.
    /// </summary>
    public E_TreasureOperationType m_CurOp = E_TreasureOperationType.NONO;

    private void Awake()
    {
        
        UIEventListener.Get(m_GObjOpenBtn).onClick = OnClickOpen;
        UIEventListener.Get(m_GObjLockOrUnlockBtn).onClick = OnClickLockOrUnlock;
    }

    private void OnDisable()
    {
        // 释放特效
        foreach (GameObject eff in m_GObjEffectList)
        {
            // DestroyImmediate removes each tracked container at once rather than at the end of
            // the frame.
            DestroyImmediate(eff);
        }
    }

    public void SetTreasureInstanceInfo(NewCardInstanceInfo info, int index)
    {
        m_CardInstanceInfo = info;
        m_iItemIndex = index;
    }

    public void PlayEffect()
    {
        // The effect only plays while no operation has been requested from this slot; nothing in
        // this class sets m_CurOp back to NONO.
        if (m_CurOp == E_TreasureOperationType.NONO)
        {
            CreateEffectAndPlay();
        }
    }

    private void CreateEffectAndPlay()
    {
        // The container is a sibling of the property label, placed at the label's position, and is
        // recorded so OnDisable can destroy it.
        GameObject effContainer = NGUITools.AddChild(m_LabelFunctionDesc.transform.parent.gameObject);
        effContainer.transform.localPosition = m_LabelFunctionDesc.transform.localPosition;
        GameObject eff = UIHelper.GetTX_UI_chouka_tianfu(effContainer);
        AudioPlayer.GetIns().PlayEffectSound("Media/Sound/gacha");
        m_GObjEffectList.Add(effContainer);
    }

    private void OnClickOpen(GameObject sender)
    {
        // When m_bIsCanOpen is false, the click shows an error and sends nothing.
        if(!m_bIsCanOpen)
        {
            UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.PleaseOpenUpperProp), DialogType.Error);
            return;
        }

        //如果本次使用金币，判断金币数量
        if (m_bIsUseGold && (CharacterManager.GetInst().GetCharacterInfo().mGold < m_iOpenResCost))
        {
            // Too little gold opens the select dialog rather than an error, while too little
            // silver shows the silver-low error.
            UIHelper.ShowDialogSelect();
            return;
        }

        //如果本次使用银币，判断银币数量
        if (!m_bIsUseGold && (CharacterManager.GetInst().GetCharacterInfo().mSliver < m_iOpenResCost))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.SilverLow, DialogType.Error);
            return;
        }

        m_CurOp = E_TreasureOperationType.Open;
        // Sends the card's rid, the operation code and the one-based slot number, so slot 0 is
        // sent as 1.
        TreasureManager.GetInst().RquestTreasure(m_CardInstanceInfo.rid, (int)m_CurOp, m_iItemIndex + 1);
    }

    private void OnClickLockOrUnlock(GameObject sender)
    {
        //如果可以锁定
        if (m_CardInstanceInfo.m_iArrayOpenLightIsLock[m_iItemIndex] == 0 && IsCanLock(true))
        {
            // Locking needs the slot's lock flag at 0 and IsCanLock to pass, which shows an error
            // when it fails. A flag of 1 unlocks instead, and any other case sends nothing.
            m_CurOp = E_TreasureOperationType.Lock;
            TreasureManager.GetInst().RquestTreasure(m_CardInstanceInfo.rid, (int)m_CurOp, m_iItemIndex + 1);
        }
        // 如果可以解锁
        else if (m_CardInstanceInfo.m_iArrayOpenLightIsLock[m_iItemIndex] == 1)
        {
            m_CurOp = E_TreasureOperationType.Unlock;
            TreasureManager.GetInst().RquestTreasure(m_CardInstanceInfo.rid, (int)m_CurOp, m_iItemIndex + 1);
        }
    }

    /// <summary>
    /// 设置Item开启标识
    /// </summary>
    public void SetIsHaveState(bool b)
    {
        // true shows the detail container and hides the empty description, false does the reverse.
        // SetOpenState only acts while the container is active, so this call must come first.
        CommonToolScript.SetGameObjectActive(m_LabelEmptyDesc.gameObject, !b);
        CommonToolScript.SetGameObjectActive(m_GObjDetailInfo, b);
    }

    public void SetOpenState(bool b, OpenLigthCostInfo costInfo)
    {
        // The price is reset on every call, so an opened slot (b true) keeps a price of 0.
        m_iOpenResCost = 0;

        if (m_GObjDetailInfo.activeSelf)
        {
            CommonToolScript.SetGameObjectActive(m_GObjSpriteGold, !b);
            CommonToolScript.SetGameObjectActive(m_GObjSpriteSilver, !b);

            CommonToolScript.SetGameObjectActive(m_LabelStatic.gameObject, !b);
            CommonToolScript.SetGameObjectActive(m_LabelOpenUseGoldNum.gameObject, !b);
            if (null != costInfo && null != m_LabelOpenUseGoldNum && !b)
            {
                m_LabelStatic.text = UIHelper.GetString(ErrCodeEnum.NotOpenThisPropItem);
                // The gold price wins when it is non-zero. For example, m_iNeedGold 0 with
                // m_iSpaceNeedMoney 500 gives silver and a price of 500, which OnClickOpen then
                // checks against the character's silver.
                m_iOpenResCost = costInfo.m_iNeedGold;
                m_bIsUseGold = true;//开启使用的是金币
                if (m_iOpenResCost == 0)
                {
                    m_bIsUseGold = false;
                    m_iOpenResCost = costInfo.m_iSpaceNeedMoney;
                }

                CommonToolScript.SetGameObjectActive(m_GObjSpriteGold, m_bIsUseGold);
                CommonToolScript.SetGameObjectActive(m_GObjSpriteSilver, !m_bIsUseGold);
                m_LabelOpenUseGoldNum.text = UIHelper.GetString(ErrCodeEnum.OpenNeedGoldValue, m_iOpenResCost.ToString());
            }

            // Closed slots show only the open button and price; opened slots show the property
            // text, range and lock button.
            CommonToolScript.SetGameObjectActive(m_GObjOpenBtn, !b);
            CommonToolScript.SetGameObjectActive(m_LabelFunctionDesc.gameObject, b);
            CommonToolScript.SetGameObjectActive(m_LabelRandomRange.gameObject, b);
          
            CommonToolScript.SetGameObjectActive(m_GObjLockOrUnlockBtn, b);
        }
    }

    /// <summary>
    /// 设置Item锁定标识
    /// </summary>
    public void SetLockState(bool b)
    {
        // Acts only when SetOpenState has shown the lock button, so it must follow that call.
        if (m_GObjLockOrUnlockBtn.activeSelf)
        {
            CommonToolScript.SetGameObjectActive(m_SpriteLock.gameObject, b);
            CommonToolScript.SetGameObjectActive(m_SpriteUnlock.gameObject, !b);

            //// 判断状态是否改变
            if (!b && TreasureManager.GetInst().mTreasureOperationType == E_TreasureOperationType.Xilian)
            {
                // An unlocked slot plays the effect while the manager's current operation is
                // Xilian.
                CreateEffectAndPlay();
            }
            // The unlock sprite turns gray when no further lock is allowed; passing false means no
            // error is shown here.
            if (!IsCanLock(false))
            {
                m_SpriteUnlock.color = Color.gray;
            }
            else
            {
                m_SpriteUnlock.color = Color.white;
            }
        }
    }

    public void SetOpenLightItemInfo(int propID, double propValue, E_CardReliveMax quality)
    {
        // propID must be a key of DictRandomSkillAndValue, or the indexer throws before the null
        // check.
        RandomSkillAndValueInfo info = TreasureManager.GetInst().DictRandomSkillAndValue[propID];
        if (info == null)
            return;

        // Data type 0 shows the value as it is; any other type treats it as a fraction and shows
        // it as a percentage.
        if (info.m_iDataType == 0)
        {
            m_LabelRandomRange.text = "( " + info.m_iMin3 + " - " + info.m_iMax1 + " )";
            m_LabelFunctionDesc.text = info.m_sName + " +" + propValue;
        }
        else
        {
            if (info.m_iMin3.ToString().Contains("."))
            {
                // The range ends are m_iMin3 and m_iMax1. When m_iMin3 prints without a decimal
                // point, both ends get .0 added, so 5 and 20 become ( 5.0% - 20.0% ).
                m_LabelRandomRange.text = "( " + info.m_iMin3 + "% - " + info.m_iMax1 + "% )";
            }
            else
            {
                //// UI组那边得到的数据跟原先读的表的配置不一样，小数点补0
                m_LabelRandomRange.text = "( " + info.m_iMin3 + ".0% - " + info.m_iMax1 + ".0% )";
            }

            // Scaling happens before the color check, so for percentage types the bands are
            // compared with the scaled value; for example, 0.05 becomes 5.
            propValue *= 100;
            m_LabelFunctionDesc.text = info.m_sName + " +" + propValue + "%";
        }

        // 颜色
        if (propValue >= info.m_iMin3 && propValue <= info.m_iMax3)
        {
            // Bands are tried in the order 3, 2, 1, and the first one containing the value picks
            // the color; a value outside all bands keeps the label's previous color.
            m_LabelFunctionDesc.color = Assets.Script.Strength.TalentManager.getInstance().GetColorValue(2);
        }
        else if (propValue >= info.m_iMin2 && propValue <= info.m_iMax2)
        {
            m_LabelFunctionDesc.color = Assets.Script.Strength.TalentManager.getInstance().GetColorValue(3);
        }
        else if (propValue >= info.m_iMin1 && propValue <= info.m_iMax1)
        {
            m_LabelFunctionDesc.color = Assets.Script.Strength.TalentManager.getInstance().GetColorValue(4);
        }
    }

    /// <summary>
    /// 是否可以锁定
    /// <para>4种选择最多锁定3个</para>
    /// </summary>
    /// <returns></returns>
    bool IsCanLock(bool isShowError)
    {
        // 已锁定数量
        int lockNum = 0;
        // Counts slots that are both locked and open; a lock flag on a closed slot is not counted.
        for (int i = 0; i < m_CardInstanceInfo.m_iArrayOpenLightIsLock.Length; i++)
        {
            if (m_CardInstanceInfo.m_iArrayOpenLightIsLock[i] == 1 && m_CardInstanceInfo.m_iArrayOpenLightIsOpen[i] == 1)
            {
                lockNum++;
            }
        }

        // 已开启数量
        int isOpenNum = 0;
        for (int i = 0; i < m_CardInstanceInfo.m_iArrayOpenLightIsOpen.Length; i++)
        {
            if (m_CardInstanceInfo.m_iArrayOpenLightIsOpen[i] == 1)
            {
                isOpenNum++;
            }
        }

        // 当前有3个锁定或者是开启的属性个数为1，是不能锁定的
        if (lockNum >= isOpenNum - 1)
        {
            // Locking is refused once locked slots reach open slots minus one. With 4 open and 2
            // locked, 2 < 3 allows it, but 3 locked does not. A single open slot can never be
            // locked, since 0 >= 0.
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CannotLockAllItem, DialogType.Error);
            }
            return false;
        }
        else
        {
            return true;
        }
    }
}
