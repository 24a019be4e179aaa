using Assets.Script.Bag;
using Assets.Script.Common;
using CardGame.Enums;
using SanGuo.Common;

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

    /// <summary>
    /// Takes the battle reply (read by TaskBattleRequest.ToFightResult) and builds its line-up.
    /// </summary>
    public void SetBattleMsg(TaskBattleRequest msg)
    {
        m_BattleMsg = msg;
        m_CurrentBattle = (msg == null) ? null : new BattleQueueInfo(msg);
    }

    private bool m_bFightDelegatesSet = false;

    /// <summary>
    /// Opens the fight screen and plays the reply's fight log.
    /// </summary>
    public void PlayBattle(TaskBattleRequest msg)
    {
        SetBattleMsg(msg);
        UIManager.GetIns().ShowUI(GameUIType.FightScene);
        // FightManager adds its handlers on every call, so they are added once.
        if (!m_bFightDelegatesSet)
        {
            FightManager.GetInst().InitDelegates();
            m_bFightDelegatesSet = true;
        }
        FightManager.GetInst().ResetFight();
        FightManager.GetInst().Initialize(msg.result == null ? null : msg.result.data);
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
