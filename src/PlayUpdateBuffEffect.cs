/*
 * Plays the on-screen result of a buff update. It logs the buff, runs the trigger effect for the
 * update skill, and optionally shakes the screen. For types other than the two MP types it tells
 * FightManager about the value change. For the two HP types it jumps the number on the side node
 * chosen by GetEffectPos. It ends by playing either the needle animation or the configured update
 * effect on the target player.
 */
using UnityEngine;
using Assets.Script.Effect.Fight;
using Assets.Script.Common;
using FightEnum = Assets.Script.Effect.Fight.FightEnum;

//更新Buff
public class PlayUpdateBuffEffect : PlayBuffEffect {

	public PlayUpdateBuffEffect()
	{

	}

	protected override void PlayEffect()
	{
        UIDebug.LogUI("更新Buff" + mEffectInfo.sName + "\t Id:" + mEffectInfo.id);
        HanldeBuffTriggerEffect(mEffectInfo.nUpdateSkillId);
        //震动
        if (mEffectInfo.bUpdateShake)
        {
            HandleMgr.getInstance().ShakeEffect(10, 0.1f, 5, 0, null);
        } 

        // The two MP effect types do not go through OnEffectChanged.
        if ((FightEnum.EffectType)mEffectInfo.effectType != FightEnum.EffectType.EffectType_AttackMp
            && (FightEnum.EffectType)mEffectInfo.effectType != FightEnum.EffectType.EffectType_TargetMp)
        {
            FightManager.GetInst().OnEffectChanged(mBuffEvent.nTargetId, mBuffEvent.nValue
                , (FightEnum.EffectType)mEffectInfo.effectType);
        }

        //数值动画
		var goParent = GetEffectPos();
        if ((FightEnum.EffectType)mEffectInfo.effectType == FightEnum.EffectType.EffectType_AttackHp || (FightEnum.EffectType)mEffectInfo.effectType == FightEnum.EffectType.EffectType_TargetHp)
        {
            // The number is shown under the child named "Number" of the side node.
            var goWordJumpParent = UIHelper.GetChildByName(goParent, "Number");
            HandleMgr.getInstance().JumpWord(goWordJumpParent, mBuffEvent.nValue, "Buff_Jump_Word", 10, 0, null);
        }

        //特效动画
        if (mEffectInfo.sUpdateEffect == "54564")
        {
            bool bOPPDir = false;
            // Target ids below 6 pass false and ids of 6 or more pass true.
            if (mBuffEvent.nTargetId < 6) { bOPPDir = false; } else { bOPPDir = true; }
            HandleMgr.getInstance().MpNeedle(bOPPDir);
        }
        else
        {
            // The configured update effect plays on the target for fUpdateTime, together with
            // nUpdateWord.
            PlayEffect(GetTargetPlayer(), mEffectInfo.sUpdateEffect, mEffectInfo.fUpdateTime, true, false, mEffectInfo.nUpdateWord);
        }
	}



    /// <summary>
    /// Target ids up to 6 count as the own side, where an even effect type picks the red node and
    /// an odd type picks the blue node; for higher ids the colours swap. For example, target 8 with
    /// type 3 gets the red node.
    /// </summary>
    protected GameObject GetEffectPos()
    {
        if (mBuffEvent.nTargetId <= 6)
        {
            //己方
            if (mEffectInfo.effectType % 2 == 0)
            {
                return FightManager.GetInst().GetFightForm().GetEffectNodeRed();
            }
            else
            {
                return FightManager.GetInst().GetFightForm().GetEffectNodeBlue();
            }
        }
        else
        {
            //敌方
            if (mEffectInfo.effectType % 2 == 0)
            {
                return FightManager.GetInst().GetFightForm().GetEffectNodeBlue();
            }
            else
            {
                return FightManager.GetInst().GetFightForm().GetEffectNodeRed();
            }
        }
    }
}
