/*
 * Pre-battle popup for an invading boss. Awake wires the three buttons. SetParam takes a
 * BIBossInfo and renders its name, HP text, HP bar, level and image from the card record and the
 * manager's init info. Normal and double attack each check the character's mHp against the energy
 * cost and, if it is enough, open Fight_StartBoss with the boss and a sweep type. Cancel returns
 * to the screen held in m_BackToGameUIType.
 */
using UnityEngine;

using CardGame;
using SanGuo.Common;

public class UIBossInvadeReady : UIPopupBase
{
    /// <summary>
    /// Static, so one value is shared by every instance and outlives the popup. It defaults to
    /// HomePage.
    /// </summary>
    [HideInInspector]
    public static GameUIType m_BackToGameUIType = GameUIType.HomePage;

    public BIBossInfo bossInfo;

    void Awake()
    {
        AddEventListener();
    }

    void OnEnable()
    {
        UIManager.GetIns().ShowMainInfoUI(true, true);
    }

    void OnDisable()
    {
        
    }

    public GameObject mBtnNormalAttack;
    public GameObject mBtnDuobleAttack;
    public GameObject mBtnCancel;

    /// <summary>
    /// boss名字
    /// </summary>
    public UILabel mLblBossName;
    /// <summary>
    /// boss等级
    /// </summary>
    public UILabel mLblLevel;
    /// <summary>
    /// hp标签
    /// </summary>
    public UILabel mLblHp;
    /// <summary>
    /// 血条
    /// </summary>
    public GameObject mSpriteHp;

    public UITexture mBossImg;

    public override void SetParam(object param)
    {
        base.SetParam(param);

        // A param of another type throws on the cast. A null param is stored, and ShowBossInfo
        // then returns early.
        bossInfo = (BIBossInfo)param;
        ShowBossInfo();
    }

    void AddEventListener()
    {
        UIEventListener.Get(mBtnCancel).onClick = OnClickCancel;
        UIEventListener.Get(mBtnNormalAttack).onClick = OnClickNormalAttack;
        UIEventListener.Get(mBtnDuobleAttack).onClick = OnClickDuobleAttack;
    }

    void ShowBossInfo()
    {
        if (bossInfo == null)
        {
            return;
        }

        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(bossInfo.m_ExcelId);          
        if (cardInfo != null)
        {
            // The entry sound plays as soon as the card is found, even if the init info lookup
            // below fails.
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam(cardInfo.m_nSoundId, AudioPlayer.RandomSoundType.EmBossIn));
        }
        BIBossInitInfo initInfo = BossInvadeManager.GetInstance().GetBossInitInfo(bossInfo.m_InitId);

        if(cardInfo == null || initInfo == null)
        {
            return;
        }
        mLblBossName.text = cardInfo.mCardName;
        mLblHp.text = bossInfo.m_Hp + "/" + initInfo.m_MaxHp;
        // Float division gives the bar's fill ratio: 3000 HP of 12000 max fills 0.25.
        float hpPercent = (float)bossInfo.m_Hp / (float)initInfo.m_MaxHp;
        this.mSpriteHp.GetComponent<UIFilledSprite>().fillAmount = hpPercent;
        mLblLevel.text = bossInfo.m_Level.ToString();
        ShowBossImg(cardInfo);

    }

    void OnClickCancel(GameObject go)
    {
        if( m_BackToGameUIType == GameUIType.BossInvadeList)
        {
            // The boss list is reopened on its boss list type. Any other stored screen is shown
            // without a parameter.
            UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Boss);
        }
        else
        {            
            UIManager.GetIns().ShowUI(m_BackToGameUIType);
        }
    }

    void OnClickNormalAttack(GameObject go)
    {
        BIBossInitInfo initInfo = BossInvadeManager.GetInstance().GetBossInitInfo(bossInfo.m_InitId);
        // The normal attack costs the init info's m_NeedVim, checked against the character's mHp.
        if (CheckApIsFull(initInfo.m_NeedVim))
        {
            object[] param = new object[2] { bossInfo, (int)SweepType.CommonAR };
            UIManager.GetIns().ShowUI(GameUIType.Fight_StartBoss, param);
        }
        
    }

    void OnClickDuobleAttack(GameObject go)
    {
        BIBossInitInfo initInfo = BossInvadeManager.GetInstance().GetBossInitInfo(bossInfo.m_InitId);
        // The double attack cost is scaled by DuobleAttackConst and then truncated by the int
        // cast. For example, a need of 7 scaled by 1.5 gives 10.5, so 10 is required.
        if (CheckApIsFull((int)(initInfo.m_NeedVim * BossInvadeManager.DuobleAttackConst)))
        {
            object[] param = new object[2] { bossInfo, (int)SweepType.DuobleCom };
            UIManager.GetIns().ShowUI(GameUIType.Fight_StartBoss, param);
        }        
    }

    bool CheckApIsFull(int needAp)
    {
        CharacterManager.CharacterInfo character = CharacterManager.GetInst().GetCharacterInfo();
        // Only a cost above mHp fails, so equal energy is enough. On failure an item-use tip for
        // energy items is shown and no fight starts.
        if (needAp > character.mHp)
        {
            UIPopupErrorManager.GetInst().ShowClientError(string.Empty,
                DialogType.TipItemUse, null,
                string.Empty, CUIDialogItemUse.EItemType.TypePowerJing);
            return false;
        }
        return true;

    }

    int mDialogIndex;
    /// <summary>
    /// This acts only on the dialog whose index matches mDialogIndex, and unregisters itself first
    /// so it runs once. On Enter it shows another dialog when gold is below BuyHPNeedMoney, and
    /// otherwise requests an energy purchase.
    /// </summary>
    private void OnDialogSelect(int index, SelectType selectType)
    {
        if (mDialogIndex == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect);

            if (selectType == SelectType.Enter)
            {
                if (CharacterManager.GetInst().GetCharacterInfo().mGold < CharacterManager.GetInst().GetCharacterInfo().BuyHPNeedMoney)
                {
                    UIHelper.ShowDialogSelect();
                }
                else
                {
                    MallManager.GetInst().RequestBuyEnergy();
                }
            }
        }
    }
    public void ShowBossImg(NewCardInfo cardInfo)
    {
        // The texture is optional. Without it no image is set and nothing fails.
        if (mBossImg != null)
        {
            mBossImg.gameObject.SetActive(true);
            UIHelper.SetRoleTexture(mBossImg, cardInfo.mImageID, ResUse.EmNormal);
        }        
    }

}
