/*
 * Plays a buff removal. It first tries to destroy the persistent add effect; only when that
 * succeeds does it run the optional shake, the trigger effect and the removal particle. Both paths
 * remove the buff icons from the red or blue side by target id and delete the buff data before
 * finishing.
 */
using UnityEngine;
using System;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

public class PlayDelBuffEffect : PlayBuffEffect
{
    public PlayDelBuffEffect() { }
    
    /** 播放动画. */
    protected override void PlayEffect()
    {
        UIDebug.LogUI("删除Buff" + mEffectInfo.sName + "\t Id:" + mEffectInfo.id);

        //如果没有添加前摇，则删除特效
        if (!HandleDelAddBuff())
        {
            // On this early path there is no shake, trigger or removal effect; the step is done
            // at once.
            if (mBuffEvent.nTargetId <= 6)
            {
                FightManager.GetInst().GetFightForm().GetRedBuff().removeBuffIcon(BuffManager.getInstance().getBuffIconList(mBuffEvent.nTargetId));
            }
            else
            {
                FightManager.GetInst().GetFightForm().GetBlueBuff().removeBuffIcon(BuffManager.getInstance().getBuffIconList(mBuffEvent.nTargetId));
            }

            // The icons are removed before the buff data is deleted, and the icon list for this
            // target is fetched from BuffManager before delBuff runs.
            Assets.Script.Effect.Fight.BuffManager.getInstance().delBuff(mBuffEvent.nTargetId, mBuffEvent.nBuffId);
            OnEffectDone(0);
            return;
        }

        // The shake runs only when the info asks for it; its numeric arguments are passed through
        // unchanged.
        if (mEffectInfo.bDelShake)
        {
            HandleMgr.getInstance().ShakeEffect(10, 0.1f, 5, 0, null);
        }
      
        //删除触发特效
        HanldeBuffTriggerEffect(mEffectInfo.nDelSkillId);
        
        //播放删除Buff时的icon隐藏动画
        if (mBuffEvent.nTargetId <= 6)
        {
            FightManager.GetInst().GetFightForm().GetRedBuff().removeBuffIcon(BuffManager.getInstance().getBuffIconList(mBuffEvent.nTargetId));
        }
        else
        {
            FightManager.GetInst().GetFightForm().GetBlueBuff().removeBuffIcon(BuffManager.getInstance().getBuffIconList(mBuffEvent.nTargetId));
        }

        //处理数据包
        Assets.Script.Effect.Fight.BuffManager.getInstance().delBuff(mBuffEvent.nTargetId, mBuffEvent.nBuffId);

        //播放删除动画
        PlayEffect(GetTargetPlayer(), mEffectInfo.sDelEffect, mEffectInfo.fDelTime, true, false, mEffectInfo.nDelWord);
    }
    
    protected bool HandleDelAddBuff()
    {
        // Returns true only for a continuous buff whose add effect is still attached; with
        // sAddEffect "Glow" and a node named BuffEffect, it looks for a child named
        // BuffEffect_Glow and destroys it.
        if (!mEffectInfo.isContinue) return false;

        GameObject kPlayer = GetPlayer();
        GameObject kAddBase = UIHelper.GetChildByName(kPlayer, "BuffEffect", false, false);
        if (kAddBase != null)
        {
            string sName = kAddBase.name + "_" + mEffectInfo.sAddEffect;
            GameObject kDelEffect = UIHelper.GetChildByName(kAddBase, sName, false, false);
            if (kDelEffect != null)
            {
                UnityEngine.Object.Destroy(kDelEffect);
                return true;
            }
           
        }

        return false;
    }
}
