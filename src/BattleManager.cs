using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Common;
using CardGame.Enums;
using SanGuo.Common;
using UnityEngine;

/// <summary>
/// Holds the battle being played: the server's battle reply, the line-up built from it and the
/// flags the fight screens read.
/// </summary>
public class BattleManager
{
    private static BattleManager instance = null;

    public static BattleManager GetInst()
    {
        if (instance == null)
        {
            instance = new BattleManager();
        }
        return instance;
    }

    /// <summary>
    /// Set while a battle is resolved without the fight form (sweeping).
    /// </summary>
    public bool m_bIsSkipBattle = false;

    private byte m_byStarLevOnFightStart = 0;
    /// <summary>
    /// Stars the task level had when its fight started.
    /// </summary>
    public byte StarLevOnFightStart
    {
        get { return m_byStarLevOnFightStart; }
        set { m_byStarLevOnFightStart = value; }
    }

    private TaskBattleRequest m_BattleMsg = null;
    private BattleQueueInfo m_CurrentBattle = null;
    /// <summary>The result of the last grab (SPlunderPVPResult), which comes before its fight.</summary>
    private PlunderPVPResult m_PlunderResult = null;

    public void SetPlunderResult(PlunderPVPResult result)
    {
        m_PlunderResult = result;
    }

    /// <summary>
    /// Takes the battle reply (read by TaskBattleRequest.ToFightResult) and builds its line-up.
    /// </summary>
    public void SetBattleMsg(TaskBattleRequest msg)
    {
        m_BattleMsg = msg;
        m_CurrentBattle = (msg == null) ? null : new BattleQueueInfo(msg);
    }

    /// <summary>The game scene's FightManager whose handlers are added; a new scene brings a new one.</summary>
    private FightManager m_FightDelegatesOwner = null;

    /// <summary>
    /// Opens the fight screen and plays the reply's fight log; its end (UIMsg_BattleSettle) shows
    /// the settle panel on the fight screen.
    /// </summary>
    public void PlayBattle(TaskBattleRequest msg)
    {
        SetBattleMsg(msg);
        UIManager.GetIns().ShowUI(GameUIType.FightScene);
        // FightManager adds its handlers on every call, so they are added once for each FightManager.
        if (m_FightDelegatesOwner != FightManager.GetInst())
        {
            FightManager.GetInst().InitDelegates();
            m_FightDelegatesOwner = FightManager.GetInst();
        }
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BattleSettle, OnBattleSettle);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BattleSettle, OnBattleSettle);
        FightManager.GetInst().ResetFight();
        FightManager.GetInst().Initialize(msg.result == null ? null : msg.result.data);
    }

    /// <summary>
    /// The server's answer to a fight (a task's DoTask and BattleOp, a boss attack's GhostRequest;
    /// the PVP list's, the grab's and the ladder's): a refusal shows its error; else a task's
    /// progress and its level's times move on, and the fight plays on the fight screen or, for a
    /// sweep (m_bIsSkipBattle), its result shows at once on the level screen.
    /// </summary>
    public void ReceiveBattle(Dictionary<byte, object> dict)
    {
        TaskBattleRequest msg = new TaskBattleRequest();
        int nError = TaskBattleRequest.ToFightResult(dict, ref msg);
        m_bIsSkipBattle = FightManager.GetInst().BIsSaoDang;
        FightManager.GetInst().BIsSaoDang = false;
        if (nError != 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(nError);
            return;
        }
        CharacterManager.GetInst().RefreshTaskProgress(msg.fightProgress);
        TaskLevelMonsterInfo level = TaskManager.GetInst().GetMonsterInfo(TaskManager.GetInst().m_iCurrentTaskID);
        BattleReason reason = (BattleReason)msg.fightType;
        if (level != null && msg.result.result == FightResult.eRedWin && (reason == BattleReason.Battle_ForTask || reason == BattleReason.Battle_ForMasTask))
        {
            level.nCurClearCount += System.Math.Max(1, msg.nQuickCount);
            // The day's buy log, which the buy dialog of a level's tries reads, counts from the level's first win.
            Dictionary<int, int> log = CharacterManager.GetInst().GetCharacterInfo().mDictTaskBuyLog;
            if (!log.ContainsKey(TaskManager.GetInst().m_iCurrentTaskID))
            {
                log[TaskManager.GetInst().m_iCurrentTaskID] = 0;
            }
        }
        if (m_bIsSkipBattle)
        {
            SetBattleMsg(msg);
            ShowSettle(FightManager.GetInst().GetUITaskLev().GetSettleParent());
        }
        else
        {
            PlayBattle(msg);
        }
    }

    /// <summary>
    /// The gold shop's answer to a buy of a level's tries (kind 6): the day's buy log counts it and
    /// the level gets back the tries the buy dialog names.
    /// </summary>
    public void ReceiveTaskTries(int nTaskID)
    {
        CharacterManager.GetInst().GetCharacterInfo().mDictTaskBuyLog[nTaskID]++;
        TaskLevelMonsterInfo level = TaskManager.GetInst().GetMonsterInfo(nTaskID);
        level.nCurClearCount = System.Math.Max(0, level.nCurClearCount - TaskTries(level.byAnchor));
    }

    /// <summary>
    /// The tries one buy gives a level (UIHelper.ShowTaskDialogSelect's text): twenty for a blue boss
    /// level, ten for a purple one, else one.
    /// </summary>
    public static int TaskTries(byte byAnchor)
    {
        return byAnchor == (byte)E_TaskMonsterType.BlueBoss ? 20 : byAnchor == (byte)E_TaskMonsterType.PurpleBoss ? 10 : 1;
    }

    private void OnBattleSettle(MsgEventParam param)
    {
        ShowSettle(FightManager.GetInst().GetFightForm().GetSettleParent());
    }

    /// <summary>
    /// Shows the settle panel of the battle's kind, found under parent (the fight screen's, or the
    /// level screen's for a sweep), with the battle's result and rewards.
    /// </summary>
    private void ShowSettle(GameObject parent)
    {
        switch (GetBattleReason())
        {
            case BattleReason.Battle_ForTask:
            case BattleReason.Battle_ForMasTask:
                UITaskSettle settle = parent.GetComponentsInChildren<UITaskSettle>(true)[0];
                settle.gameObject.SetActive(true);
                settle.UpdateUI(m_BattleMsg);
                break;
            case BattleReason.Battle_ForBoss:
                ShowBossEnd();
                break;
            case BattleReason.Battle_ForPVP:
            case BattleReason.Battle_ForPLunder:
                UIPVPSettle pvpSettle = parent.GetComponentsInChildren<UIPVPSettle>(true)[0];
                pvpSettle.gameObject.SetActive(true);
                pvpSettle.UpdateUI(m_BattleMsg, m_PlunderResult);
                break;
            case BattleReason.Battle_ForLadder:
                UIRankStory rankSettle = parent.GetComponentsInChildren<UIRankStory>(true)[0];
                rankSettle.gameObject.SetActive(true);
                rankSettle.UpdateUI(m_BattleMsg, null);
                break;
        }
    }

    /// <summary>
    /// A boss attack's result screen: the boss as the server sent it before the fight (its hp now)
    /// and what the attack did and gave; the boss list when the boss has gone meanwhile.
    /// </summary>
    private void ShowBossEnd()
    {
        BIBossInfo boss = BossInvadeManager.GetInstance().GetBossInfo(m_BattleMsg.bossID);
        if (boss == null)
        {
            UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Boss);
            return;
        }
        BIAttackBossInfo attack = new BIAttackBossInfo();
        attack.m_BossId = boss.m_BossId;
        attack.m_ExcelId = boss.m_ExcelId;
        attack.m_InitId = boss.m_InitId;
        attack.m_SurHp = boss.m_Hp;
        attack.m_IsKill = boss.m_Hp <= 0;
        attack.m_AttackHp = m_BattleMsg.rewardResult.fightBossHP;
        attack.m_AttackPoint = m_BattleMsg.rewardResult.rwBossPoint;
        attack.m_AttackSoul = m_BattleMsg.rewardResult.rwBossSoul;
        UIManager.GetIns().ShowUI(GameUIType.BossInvadeEnd, attack);
    }

    public TaskBattleRequest GetBattleMsg()
    {
        return m_BattleMsg;
    }

    public BattleQueueInfo GetCurrentBattle()
    {
        return m_CurrentBattle;
    }

    /// <summary>
    /// The reply's fight type uses BattleReason's numbering.
    /// </summary>
    public BattleReason GetBattleReason()
    {
        if (m_BattleMsg == null)
        {
            return BattleReason.Battle_ForNull;
        }
        return (BattleReason)m_BattleMsg.fightType;
    }

    /// <summary>
    /// A task id carries its difficulty above TASK_DIGIT: 1 is an ordinary task, higher ones are
    /// elite and purgatory tasks.
    /// </summary>
    public BattleReason GetBattleReason(int nTaskID)
    {
        int nDifficult = nTaskID / TaskManager.TASK_DIGIT;
        if (nDifficult == 1)
        {
            return BattleReason.Battle_ForTask;
        }
        if (nDifficult > 1)
        {
            return BattleReason.Battle_ForMasTask;
        }
        return BattleReason.Battle_ForNull;
    }

    /// <summary>
    /// The card template at a player id (1 to 6 red, 7 to 12 blue); null for an empty slot.
    /// </summary>
    public NewCardInfo GetCardData(int nPlayerID)
    {
        if (m_CurrentBattle == null)
        {
            return null;
        }
        return m_CurrentBattle.GetCardInfo(nPlayerID);
    }

    /// <summary>
    /// Checks the hero bag, and with bCheckEquip also the equipment and treasure bags, before a
    /// fight that can drop them; a full bag opens the bag-full dialog for it.
    /// </summary>
    public bool BagIsFull(bool bCheckEquip = false)
    {
        NewBagManager bag = NewBagManager.getInstance();
        if (bag.BagIsFull)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.BagMaxFull, DialogType.BagFull, null, ErrCodeEnum.NULL, (int)ErrCodeEnum.RoleCard);
            return true;
        }
        if (bCheckEquip)
        {
            if (bag.EquipBagIsFull)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.EquipBagFull, DialogType.BagFull, null, ErrCodeEnum.NULL, (int)ErrCodeEnum.Equip);
                return true;
            }
            if (bag.TreasureBagIsFull)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.TreasureBagFull, DialogType.BagFull, null, ErrCodeEnum.NULL, (int)ErrCodeEnum.Treasure);
                return true;
            }
        }
        return false;
    }
}
