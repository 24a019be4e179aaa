using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightComponetNew;
using FightEvent = Assets.Script.Effect.Fight.FightEvent;

/// <summary>
/// Queues one fight component per fight event and plays them strictly one after another: each is
/// preloaded, activated, and the next starts when it reports done.
/// </summary>
public class FightSimulator
{
    /// <summary>
    /// Created on first GetInstance; the constructor's subscriptions tie this single object to
    /// component-done, fight-init and preload-finished messages.
    /// </summary>
    private static FightSimulator instance = null;

    public static FightSimulator GetInstance()
    {
        if (instance == null)
        {
            instance = new FightSimulator();
        }
        return instance;
    }

    /// <summary>
    /// Components still to play; the one playing now stays at index 0 until it is done.
    /// </summary>
    public List<ComponentBase> mArrayComponents = new List<ComponentBase>();

    /// <summary>
    /// bSkipedFight is set by OnSkip and reset by ClearAllComponents; the remaining closing steps
    /// can read it to play without animation.
    /// </summary>
    public bool ShowDebugInfo = false;
    public bool DebugLogEnable = false;
    public bool bSkipedFight = false;

    /// <summary>
    /// Cards that began / finished entering the field in this formation (at most one per side).
    /// </summary>
    public int Card_Join_Count = 0;
    public int Already_Join_Card = 0;

    private ComponentBase mCurrent = null;
    /// <summary>
    /// True from the moment a step's preload is started until its finish message is accepted; it is
    /// the guard OnPreLoadFinish checks.
    /// </summary>
    private bool mWaitPreload = false;
    /// <summary>
    /// mInPlayNext marks that PlayNext's loop is running; mPlayNextAgain asks that loop for one
    /// more pass instead of a nested call.
    /// </summary>
    private bool mInPlayNext = false;
    private bool mPlayNextAgain = false;

    /// <summary>
    /// Private so the subscriptions are made only once; a second instance would also react to every
    /// done and preload message.
    /// </summary>
    private FightSimulator()
    {
        ComponentBase.EvnComponentDone += new ComponentBase.Delegate_Component_Done(OnComponentDone);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_InitFightEventFinish, OnInitFightEventFinish);
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_FightResPreLoadFinish, OnPreLoadFinish);
    }

    /// <summary>
    /// Resets the queue, the skip flag and the join counters before a new fight. It leaves the
    /// reentrancy flags alone, because PlayNext clears them itself when it exits.
    /// </summary>
    public void ClearAllComponents()
    {
        mArrayComponents.Clear();
        mCurrent = null;
        mWaitPreload = false;
        bSkipedFight = false;
        Card_Join_Count = 0;
        Already_Join_Card = 0;
    }

    /// <summary>
    /// Does nothing while a step is in progress, so a manual start followed by the init-finished
    /// message cannot start a second, parallel chain.
    /// </summary>
    public void StartFight()
    {
        if (mCurrent == null)
        {
            PlayNext();
        }
    }

    /// <summary>
    /// Only appends to the queue. A step added after the queue has drained is not played until
    /// StartFight or a later PlayNext picks it up.
    /// </summary>
    private void AddComponent(ComponentBase component)
    {
        mArrayComponents.Add(component);
    }

    #region Fight events
    public void OnLeadSkill(int nTag, FightEvent.FightEventData fd, string sRoleImg, bool bFriend)
    {
        AddComponent(new LeadSkill(nTag, fd, sRoleImg, bFriend));
    }

    public void OnAuraRel_New(int nTag, FightEvent.FightEventData fd)
    {
        AddComponent(new AuraRelNew(nTag, fd));
    }

    public void OnPlayerJoin(FightEvent.FightEventData fd, GameObject player, Vector3 midPos, Vector3 initPos, Vector3 targetPos, int iTag, GameObject effectPos)
    {
        AddComponent(new PlayerJoinNew(fd, player, midPos, initPos, targetPos, iTag, effectPos));
    }

    public void OnPlayerLeave(FightEvent.FightEventData fd, GameObject targetPlayer, int iTagCode, GameObject effectPos, Vector3 targetPos, Vector3 leavePos)
    {
        AddComponent(new PlayerLeave(fd, targetPlayer, iTagCode, effectPos, targetPos, leavePos));
    }

    public void OnPlayerAttack(FightEvent.FightEventData fd, GameObject playerA, GameObject playerB, Vector3 playerATargetPos, Vector3 playerBTargetPos, Vector3 targetMoveOffset, Vector3 attackMoveOffset, int iTagCode, int job, GameObject effectObj, bool isRtoB, GameObject midEffectPosA, GameObject midEffectPosB)
    {
        AddComponent(new NormalAttackNew(fd, playerA, playerB, playerATargetPos, playerBTargetPos, targetMoveOffset, attackMoveOffset, iTagCode, job, effectObj, isRtoB, midEffectPosA, midEffectPosB));
    }

    public void OnPlayerSkillEffect(FightEvent.FightEventData fd, GameObject attackPlayer, GameObject defensePlayer, int iTagCode, GameObject effectPosA, GameObject effectPosB, Vector3 playerATargetPos, Vector3 playerBTargetPos, Vector3 targetMoveOffset, Vector3 attackMoveOffset, GameObject midEffectPosA, GameObject midEffectPosB)
    {
        AddComponent(new SkillAttackEffect(fd, attackPlayer, defensePlayer, iTagCode, effectPosA, effectPosB, playerATargetPos, playerBTargetPos, targetMoveOffset, attackMoveOffset, midEffectPosA, midEffectPosB));
    }

    /// <summary>
    /// Test form: the skill's effect info is given directly instead of read from the skill table.
    /// </summary>
    public void OnPlayerSkillEffect(FightEvent.FightEventData fd, int job, GameObject attackPlayer, GameObject defensePlayer, GameObject effectPosA, GameObject effectPosB, EffectInfo effectInfo, Vector3 playerATargetPos, Vector3 playerBTargetPos, Vector3 targetMoveOffset, Vector3 attackMoveOffset)
    {
        AddComponent(new SkillAttackEffect(fd, job, attackPlayer, defensePlayer, effectPosA, effectPosB, effectInfo, playerATargetPos, playerBTargetPos, targetMoveOffset, attackMoveOffset));
    }

    public void OnPlayerAngerSkill(FightEvent.FightEventData fd, GameObject targetPlayerA1, GameObject targetPlayerA2, GameObject targetPlayerB, GameObject effectPosA, GameObject effectPosB, Vector3 attackMoveOffset, Vector3 targetMoveOffset, GameObject midEffectPosA, GameObject midEffectPosB)
    {
        AddComponent(new AngerSkill(fd, targetPlayerA1, targetPlayerA2, targetPlayerB, effectPosA, effectPosB, attackMoveOffset, targetMoveOffset, midEffectPosA, midEffectPosB));
    }

    /// <summary>
    /// The formation number comes from the event (1 front, 2 middle, 3 back).
    /// </summary>
    public void OnOneBegin(FightEvent.FightEventData fd, GameObject effectNode)
    {
        AddComponent(new OneBegin(fd, fd.bOneZhen, effectNode));
    }

    public void OnOneEnd(FightEvent.FightEventData fd)
    {
        AddComponent(new OneEnd(fd, fd.bOneZhen, fd.bOneZhenRlt));
    }

    public void OnDropItem(FightEvent.FightEventData fd, GameObject effectPos)
    {
        AddComponent(new DropItem(fd, effectPos));
    }

    public void OnPlayerDead(FightEvent.FightEventData fd, GameObject targetPlayer, int iTagCode, GameObject effectPos)
    {
        AddComponent(new PlayerDead(fd, targetPlayer, iTagCode, effectPos));
    }

    public void OnFightFinish(FightEvent.FightEventData fd, GameObject testObject)
    {
        AddComponent(new FightFinish(fd, testObject));
    }

    public void OnFightStart(FightEvent.FightEventData fd, GameObject effectNode)
    {
        AddComponent(new FightStart(fd, effectNode));
    }

    public void OnWarCardEffect(FightEvent.FightEventData fd, GameObject effectNode)
    {
        AddComponent(new WarCardEffect(fd, effectNode));
    }

    public void OnPlayBuff(FightEvent.FightEventData fd, GameObject playerA, GameObject effectPos, GameObject midEffectPos)
    {
        AddComponent(new BuffEffect(fd, playerA, effectPos, midEffectPos));
    }

    public void OnJunShiSkill(FightEvent.FightEventData fd, string sRoleImg, bool bUp)
    {
        AddComponent(new JunShiSkill(fd, sRoleImg, bUp));
    }

    public void OnAttAdjust(FightEvent.FightEventData fd)
    {
        AddComponent(new CardAttAdjust(fd));
    }

    public void OnPlayerHeadMove(FightEvent.FightEventData fd, GameObject effectPos)
    {
        AddComponent(new PlayerHeadMove(fd, effectPos));
    }

    public void OnPlayManyBuf(FightEvent.FightEventData fd)
    {
        AddComponent(new FightManyBuf(fd));
    }
    #endregion

    /// <summary>
    /// Drops every step still to play except the formation ends and the fight finish, which then
    /// run without their animations (see bSkipedFight).
    /// </summary>
    public void OnSkip()
    {
        // With nothing queued there is nothing to skip, and bSkipedFight stays false.
        if (mArrayComponents.Count == 0)
        {
            return;
        }
        bSkipedFight = true;
        FightEffectManager.GetInst().OnSkipFight();

        // The step in progress is dropped even if it is itself a formation end. For example, the
        // queue [attack (current), dead, OneEnd, OneBegin, attack, OneEnd, FightFinish] becomes
        // [OneEnd, OneEnd, FightFinish].
        ComponentBase current = mCurrent;
        // Cleared before pruning so PlayNext can take a new head; the dropped step's done event no
        // longer matches mCurrent's hash code.
        mCurrent = null;
        mWaitPreload = false;
        mArrayComponents.RemoveAll(c => c == current || !(c is OneEnd || c is FightFinish));
        PlayNext();
    }

    /// <summary>
    /// Resumes the step that paused for the tutorial.
    /// </summary>
    public void GoOnBattle()
    {
        // Only the step currently in progress is told to resume; with no step in progress the call
        // is ignored.
        if (mCurrent != null)
        {
            mCurrent.GoOnBattle();
        }
    }

    private void OnInitFightEventFinish(MsgEventParam param)
    {
        StartFight();
    }

    /// <summary>
    /// Takes the next step and preloads it; it is activated when its preload reports finished.
    /// Steps that finish at once are chained in a loop rather than by recursion.
    /// </summary>
    private void PlayNext()
    {
        // Reentrancy guard. A preload that finishes synchronously, or AbandonCurrent, can reach
        // PlayNext from inside OnPreLoadRes. Rather than recursing, the inner call sets
        // mPlayNextAgain and the outer loop runs one more pass.
        if (mInPlayNext)
        {
            mPlayNextAgain = true;
            return;
        }

        mInPlayNext = true;
        do
        {
            mPlayNextAgain = false;
            // A new head is taken only when no step is current; if a step is still loading or
            // running, an extra pass changes nothing.
            if (mCurrent == null && mArrayComponents.Count > 0)
            {
                mCurrent = mArrayComponents[0];
                // Set before OnPreLoadRes so that a preload-finished message raised during that
                // call is accepted.
                mWaitPreload = true;
                try
                {
                    mCurrent.OnPreLoadRes();
                }
                catch (Exception e)
                {
                    // A throwing preload removes that step and calls PlayNext, which inside this
                    // loop only flags another pass.
                    AbandonCurrent(e);
                }
            }
        }
        while (mPlayNextAgain);
        mInPlayNext = false;
    }

    private void OnPreLoadFinish(MsgEventParam param)
    {
        // Ignores finish messages when no preload is awaited, such as a repeat for the same step
        // or one arriving after ClearAllComponents.
        if (!mWaitPreload || mCurrent == null)
        {
            return;
        }
        mWaitPreload = false;

        ComponentBase component = mCurrent;
        // Counts PlayerJoinNew steps as they activate, capped at 2: the first join makes 1, and
        // the second and any later joins leave it at 2.
        if (component is PlayerJoinNew && ++Card_Join_Count >= 2)
        {
            Card_Join_Count = 2;
        }
        try
        {
            component.ActiveComponent();
        }
        catch (Exception e)
        {
            // Abandons only if the step is still current. If ActiveComponent already reported done
            // before throwing, mCurrent has moved on and that step has already left the queue.
            if (component == mCurrent)
            {
                AbandonCurrent(e);
            }
        }
    }

    /// <summary>
    /// Requires mCurrent to be non-null, since it is read for the log message before it is removed
    /// from the queue.
    /// </summary>
    private void AbandonCurrent(Exception e)
    {
        UIDebug.LogError("Fight component failed: " + mCurrent.GetType().Name + " " + e.ToString());
        mArrayComponents.Remove(mCurrent);
        mCurrent = null;
        mWaitPreload = false;
        PlayNext();
    }

    private void OnComponentDone(int hashCode, ComponentBase.ComponentType type, int tagCode, int customValue1, int customValue2)
    {
        // Every ComponentBase raises this event; only the one whose HashCode matches the current
        // step advances the queue, and all others are ignored.
        if (mCurrent == null || mCurrent.HashCode != hashCode)
        {
            return;
        }
        // The finished step is removed by reference, and PlayNext then takes the new item at index
        // 0.
        mArrayComponents.Remove(mCurrent);
        mCurrent = null;
        PlayNext();
    }
}
