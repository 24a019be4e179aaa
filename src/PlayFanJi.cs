/*
 * Plays a counterattack sequence. The defender pops up in scale and shows the counter effect.
 * After a profession-dependent delay, the attacker is hit, flashes red, is knocked back and shows
 * the counter value. The value is applied to the source player through FightManager at that
 * moment, and the step completes one second later.
 */
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightEvent;
using UnityEngine;

public class PlayFanJi : PlayBase
{
    private static string sEffectName = "Effect/TX_JN_fanji_3";
    private static float sEffectTime = 1.4f;

    private static string sHitName = "Effect/TX_JN_hit_mingzhong";
    private static float fHitTime = 0.66f;

    private static float fProcessWaitTime = 0.8f;
    private float mHitEffectWaitTime;
	
    private static string sNumberName = "FanJi_Number";

    private static float fAttackScaleTimes = 1.3f;

    public PlayFanJi( ) { }

    /** 播放前的数据处理. */
    protected override void PrePlayHandle()
    {
    }

    /** 播放动画. */
    protected override void PlayEffect()
    {
        FightEventAttackNormal kEvent = (FightEventAttackNormal)mEvent;
        // A missing event ends the step at once without any visuals.
        if (kEvent == null)
        {
            OnEffectDone(0);
            return;
        }

        // Must run before the wait below, since it sets mHitEffectWaitTime.
        initJob(GetDefendeProfession());

        // The scale is set to 1.3 first, so ScaleObject's shrink back to 1 starts from the same
        // size.
        GetDefender().transform.localScale = new Vector3(fAttackScaleTimes, fAttackScaleTimes, fAttackScaleTimes);
        HandleMgr.getInstance().ScaleObject(GetDefender() , new Vector3(fAttackScaleTimes, fAttackScaleTimes, fAttackScaleTimes) , new Vector3(1, 1, 1), 0.2f, 0.4f, null);
        HandleMgr.getInstance().OnlyEffect(GetDefendeEffectPos(), sEffectName, sEffectTime, false, ResUse.EmNormal, 0, null);
        
        HandleMgr.getInstance().AttackProcess(GetAttackEffectPos(), GetDefendeProfession(), !IsRedToBlue(), 0, null);

        HandleMgr.getInstance().WaitTimes(mHitEffectWaitTime, new Delegate_PlayDone(OnStartHitEffect));
    }

    protected void OnStartHitEffect()
    {
        FightEventAttackNormal kEvent = (FightEventAttackNormal)mEvent;

        HandleMgr.getInstance().OnlyEffect(GetAttackEffectPos(), sHitName, fHitTime, false, ResUse.EmNormal, 0, null);
        // The red flash lasts 1 / GetEffectSpeed(): speed 2 gives 0.5 seconds and speed 1 a full
        // second.
        HandleMgr.getInstance().ColorChange(GetAttacker(), new Color(0.61f, 0.02f, 0.02f, 1), new Color(1, 1, 1, 1), 1 / GetEffectSpeed(), 0, null);
        // The attacker moves from its target position minus the move offset back to the target
        // position over 0.3 seconds.
        HandleMgr.getInstance().MoveObject(GetAttacker(), GetAttackTargetPos() - GetAttackMoveOffset(), GetAttackTargetPos(), 0.3f, 0, null, null);

        GameObject mNumberParent = UIHelper.GetChildByName(GetAttackEffectPos(), "Number", false, false);
        HandleMgr.getInstance().JumpWord(mNumberParent, kEvent.nFanJiValue, sNumberName, 10, 0, null);

        //此处数值提前,最好在血量变化的时候变,因为触发几率的问题
        FightManager.GetInst().OnEffectChanged(mEvent.iSourcePlayerID, kEvent.nFanJiValue, Assets.Script.Effect.Fight.FightEnum.EffectType.EffectType_AttackHp);
        
        
        // The step completes one second after the hit, independent of the flash and move lengths.
        HandleMgr.getInstance().WaitTimes(1, OnWaitEnd);
    }

    protected void OnWaitEnd()
    {
        OnEffectDone(0);
    }
    /** 播放动画结束回调. */
    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }

    /** 职业配置器. */
    private void initJob(int job)
    {
        // Professions 1, 2, 4 and 5 set both timings; profession 2 waits 0.3 seconds before the
        // hit, while 3 or any other value waits 0.5 and leaves the static fProcessWaitTime as it
        // was.
        switch (job)
        {
            case 1:
                fProcessWaitTime = 0.6f;
                mHitEffectWaitTime = 0.35f;
                break;
            case 2:
                fProcessWaitTime = 0.2f;
                mHitEffectWaitTime = 0.3f;
                break;
            case 4:
                fProcessWaitTime = 0.7f;
                mHitEffectWaitTime = 0.2f;
                break;
            case 5:
                fProcessWaitTime = 0.6f;
                mHitEffectWaitTime = 0.5f;
                break;
            default:
                mHitEffectWaitTime = 0.5f;
                break;
        }
    }
}
