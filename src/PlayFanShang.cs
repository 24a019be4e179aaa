/*
 * Plays a damage reflection in one pass: the reflect effect on the defender, then a red flash,
 * knockback and hit effect on the attacker. The reflected value is shown and applied to the source
 * player, and the step completes after one second.
 */
using Assets.Script.Effect.Fight.FightEvent;
using UnityEngine;

class PlayFanShang : PlayBase
{
    private static string sEffectName = "Effect/TX_JN_fantan";
    private static float sEffectTime = 1.4f;

    private static string sNumberName = "FanShang_Number";

    private static string sHitName = "Effect/TX_JN_hit_mingzhong";
    private static float fHitTime = 0.66f;

    public PlayFanShang() { }

    /** 播放前的数据处理. */
    protected override void PrePlayHandle()
    {
    }

    /** 播放动画. */
    protected override void PlayEffect()
    {
        FightEventAttackNormal kEvent = (FightEventAttackNormal)mEvent;
        if (kEvent == null)
        {
            // A null event completes the step without any visuals.
            OnEffectDone(0);
            return;
        }

        HandleMgr.getInstance().OnlyEffect(GetDefendeEffectPos(), sEffectName, sEffectTime, false, ResUse.EmNormal, 0, null);

        // The flash length is 1 / GetEffectSpeed(), so it lasts 0.5 seconds at speed 2.
        HandleMgr.getInstance().ColorChange(GetAttacker(), new Color(0.61f, 0.02f, 0.02f, 1), new Color(1, 1, 1, 1), 1 / GetEffectSpeed(), 0, null);
        HandleMgr.getInstance().MoveObject(GetAttacker(), GetAttackTargetPos() - GetAttackMoveOffset(), GetAttackTargetPos(), 0.3f, 0, null, null);

        HandleMgr.getInstance().OnlyEffect(GetAttackEffectPos(), sHitName, fHitTime, false, ResUse.EmNormal, 0, null);

        GameObject mNumberParent = UIHelper.GetChildByName(GetAttackEffectPos(), "Number", false, false);
        // The value is shown under the attacker's Number child, with the numeric arguments passed
        // through unchanged.
        HandleMgr.getInstance().JumpWord(mNumberParent, kEvent.nFanShangValue, sNumberName, 10, 0, null);

        //此处数值提前,最好在血量变化的时候变,因为触发几率的问题
        FightManager.GetInst().OnEffectChanged(mEvent.iSourcePlayerID, kEvent.nFanShangValue, Assets.Script.Effect.Fight.FightEnum.EffectType.EffectType_AttackHp);

        // Completion waits a fixed second regardless of the effect lengths.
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
}
