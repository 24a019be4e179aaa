using System.Collections.Generic;
using Assets.Script.Controls.NewUICode.Head;
using UnityEngine;

/// <summary>
/// Boss row of the boss invade list: the boss's head, name, level, health and time left, a button
/// to challenge it and one to preview the attack rewards. The list hangs the friends' attack rows
/// under it (mFirendAttackList) while mIsOpenFriendAttack is set.
/// </summary>
public class UIBossInvadeListItemBoss : MonoBehaviour
{
    public BIBossInfo mBossInfo;
    // The list screen's reward dialog and clipped panel, handed in by the list.
    public GameObject mDialogAward;
    public UIPanel m_BossInvadeListPanel;
    public bool mIsOpenFriendAttack = false;
    public List<GameObject> mFirendAttackList = new List<GameObject>();

    public UILabel mLblBossName;
    public UILabel mLblLevel;
    public UILabel mLblHp;
    public UILabel mLblState;
    public UIFilledSprite mSpriteHp;
    public GameObject mBossHead;
    public GameObject mBtnAttack;
    public GameObject mBtnAward;

    public void InitControls(BIBossInfo bossInfo)
    {
        mBossInfo = bossInfo;
        if (mBossInfo == null)
        {
            return;
        }
        UIEventListener.Get(mBtnAttack).onClick = OnClickAttack;
        UIEventListener.Get(mBtnAward).onClick = OnClickAward;

        mLblLevel.text = mBossInfo.m_Level.ToString();
        NewCardInfo card = NewCardManager.GetInst().GetCard(mBossInfo.m_ExcelId);
        if (card != null)
        {
            mLblBossName.text = card.mCardName;
            mBossHead.GetComponent<UIHead>().SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(card));
        }
        BIBossInitInfo initInfo = BossInvadeManager.GetInstance().GetBossInitInfo(mBossInfo.m_InitId);
        if (initInfo != null && initInfo.m_MaxHp > 0)
        {
            mLblHp.text = mBossInfo.m_Hp + "/" + initInfo.m_MaxHp;
            mSpriteHp.fillAmount = (float)mBossInfo.m_Hp / (float)initInfo.m_MaxHp;
        }

        // A dead or escaped boss can no longer be challenged.
        bool bAlive = mBossInfo.m_Hp > 0 && mBossInfo.SurplusTime > 0;
        if (mBossInfo.m_Hp <= 0)
        {
            mLblState.text = UIHelper.GetString(ErrCodeEnum.BossDead);
        }
        else if (mBossInfo.SurplusTime <= 0)
        {
            mLblState.text = UIHelper.GetString(ErrCodeEnum.BossRun);
        }
        else
        {
            mLblState.text = UIHelper.FormatTimeBySecond(mBossInfo.SurplusTime);
        }
        UIHelper.SetBtnEnable(mBtnAttack, bAlive);
    }

    private void OnClickAttack(GameObject go)
    {
        UIBossInvadeReady.m_BackToGameUIType = SanGuo.Common.GameUIType.BossInvadeList;
        UIManager.GetIns().ShowUI(SanGuo.Common.GameUIType.BossInvade, mBossInfo);
    }

    /// <summary>
    /// Shows what one normal attack on this boss earns: boss points and soul.
    /// </summary>
    private void OnClickAward(GameObject go)
    {
        BIBossInitInfo initInfo = BossInvadeManager.GetInstance().GetBossInitInfo(mBossInfo.m_InitId);
        if (mDialogAward == null || initInfo == null)
        {
            return;
        }
        List<DialogAwardInfo> awardList = new List<DialogAwardInfo>();
        awardList.Add(new DialogAwardInfo(AwardType.BossPoint, 0, initInfo.m_NormalPoint, 0));
        awardList.Add(new DialogAwardInfo(AwardType.Soul, 0, initInfo.m_NormaSoul, 0));
        mDialogAward.SetActive(true);
        UIHelper.SetDialogAward(mDialogAward, awardList);
        // The dialog draws above the clipped list.
        UIPanel dialogPanel = mDialogAward.GetComponent<UIPanel>();
        if (dialogPanel != null && m_BossInvadeListPanel != null)
        {
            dialogPanel.depth = m_BossInvadeListPanel.depth + 1;
        }
    }
}
