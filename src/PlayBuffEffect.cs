/*
 * Serves as the base for buff playback steps. PrePlayHandle takes the buff event from parameter 0
 * and its effect info from parameter 1, and the helpers use the target id and the info to pick
 * screen nodes. Subclasses play the main effect through the six-argument PlayEffect, whose
 * particle done event completes the step. HanldeBuffTriggerEffect plays a skill trigger effect
 * alongside it without affecting completion. Both load handlers set two name images on a
 * UIEffectName component when the loaded particle has one.
 */
using System.Collections.Generic;
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using Assets.Script.Controls.NewUICode.Fight;
using UnityEngine;

public class PlayBuffEffect:PlayBase
{
    protected BuffEvent mBuffEvent;
    protected BuffEffectInfo mEffectInfo;

    public PlayBuffEffect() { }

    /** 播放前处理. */
    protected override void PrePlayHandle()
    {
        // Either field is null if its parameter is missing or of another type, and the helpers
        // below read both without checks.
        mBuffEvent = (BuffEvent)GetParam<BuffEvent>(0);
        mEffectInfo = GetParam<BuffEffectInfo>(1);
    }

    protected override void PlayEffect() { }

   

    /** 播放动画结束回调. */
    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }

    /** 处理Buff触发特效. */
    protected void HanldeBuffTriggerEffect(int nSkillId)
    {
        // Gives up silently if no node or no effect info is found; no done callback is attached
        // either way, so the step's completion never waits on this effect.
        GameObject effectPos = GetBuffTriggerPos();
        if (effectPos == null) return;

        EffectInfo effectInfo = NewSkillManager.GetInst().GetEffectInfo(nSkillId);
        if (effectInfo == null) return;

        PlayBuffTriggerEffect(effectPos, effectInfo);
    }

    /** 播放Buff触发特效. */
    private void PlayBuffTriggerEffect(GameObject effectPos, EffectInfo effectInfo)
    {
        Dictionary<byte, object> fWaitParam = new Dictionary<byte, object>();
        fWaitParam.Add(2, effectInfo.triggerStartTime);
        // The wait effect carries triggerStartTime and registers the particle's hash code under
        // event 3, which links the two; the particle is created with false as the fourth argument,
        // where the wait uses true.
        FightEffectBase fEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, effectPos, fWaitParam, true, true);

        Dictionary<byte, object> fParam = new Dictionary<byte, object>();
        fParam.Add(3, effectInfo.triggerEffect);
        fParam.Add(2, effectPos);
        fParam.Add(4, effectInfo.triggerTime);
        fParam.Add(14, effectPos);
        fParam.Add(15, effectInfo);
        FightEffectBase fEffect2 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, effectPos, fParam, false, true);

        fEffect.RegisterEvent(3, fEffect2.HashCode);
        ((ParticleEffect)fEffect2).EvnParticleEffectLoad += new ParticleEffect.Delegate_ParticleEffectLoad(OnBuffTriggerEffectStart);
    }

    protected void OnBuffTriggerEffectStart(GameObject mParticle, System.Object loadParam1, System.Object loadParam2)
    {
        GameObject mEffectObj = mParticle;
        if (mEffectObj == null) return;
        UIEffectName mNameWord = mEffectObj.GetComponent<UIEffectName>();
        if (mNameWord == null) return;
        // loadParam2 is cast to EffectInfo, so this handler relies on the particle passing an
        // EffectInfo as its second load parameter.
        ImageInfoData img = NewSkillManager.GetInst().GetImageInfo( ((EffectInfo)loadParam2).skillNameImg );
        if (img == null) return;
        mNameWord.setName1Image(NewSkillManager.GetInst().GetImageInfoPath() + img.image1);
        mNameWord.setName2Image(NewSkillManager.GetInst().GetImageInfoPath() + img.image2);
    }

    /** 取得Buff触发点. */
    protected GameObject GetBuffTriggerPos()
    {
        GameObject effectPos = null;
        // Target ids up to 6 take the down node when triggerSkillPos is 0 and the up node
        // otherwise; ids above 6 mirror that, so id 8 with triggerSkillPos 0 gives the up node.
        if (mBuffEvent.nTargetId <= 6)
        {
            if (mEffectInfo.triggerSkillPos == 0)
            {
                effectPos = GetFightForm().GetEffectNodeDown();
            }
            else 
            {
                effectPos = GetFightForm().GetEffectNodeUp();
            }
        }
        else 
        {
            if (mEffectInfo.triggerSkillPos == 0)
            {
                effectPos = GetFightForm().GetEffectNodeUp();
            }
            else
            {
                effectPos = GetFightForm().GetEffectNodeDown();
            }
        }

        return effectPos;
    }

    /** 播放非触发特效. */
    protected void PlayEffect(GameObject mTargetParent, string sEffect, float fTime, bool isContinue, bool isAddTFDel, int nWord)
    {
        // An empty effect name completes the step at once, so playback does not stall.
        if (sEffect.Length == 0) { OnEffectDone(0); return; }

        // The effect is parented to the child named BuffEffect under the given target rather than
        // to the target itself.
        GameObject kBase = UIHelper.GetChildByName(mTargetParent, "BuffEffect", false, false);
        Dictionary<byte, System.Object> hMap = new Dictionary<byte, System.Object>();
        hMap.Add(3, sEffect);
        hMap.Add(2, kBase);
        hMap.Add(4, fTime);
        hMap.Add(12, isContinue);
        hMap.Add(13, isAddTFDel);
        hMap.Add(14, nWord);

        //回合开始的需要在上层设置为Modal的值
        if (mBuffEvent.nTargetId < 6 && mEffectInfo.triggerPos == 2) hMap.Add(16, true);

        // A null result completes the step at once; otherwise the step completes when the
        // particle's done event fires.
        FightEffectBase mEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, kBase, hMap, true, true);
        if (mEffect != null)
        {
            ((ParticleEffect)mEffect).EvnParticleEffectLoad += new ParticleEffect.Delegate_ParticleEffectLoad(OnBuffLoad);
            mEffect.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(OnEffectDone);
        }
        else 
	    {
            OnEffectDone(0);
	    }
    }

    private void OnBuffLoad(GameObject mParticle, System.Object mParam1, System.Object mParam2)
    {
        GameObject mEffectObj = mParticle;
        if (mEffectObj == null) return;
        UIEffectName mNameWord = mEffectObj.GetComponent<UIEffectName>();
        if (mNameWord == null) return;
        // Unlike the trigger handler, this handler reads the first load parameter, cast to an int
        // image id.
        ImageInfoData img = NewSkillManager.GetInst().GetImageInfo((int)mParam1);
        if (img == null) return;
        mNameWord.setName1Image(NewSkillManager.GetInst().GetImageInfoPath() + img.image1);
        mNameWord.setName2Image(NewSkillManager.GetInst().GetImageInfoPath() + img.image2);
    }

    protected GameObject GetTargetPlayer()
    {
        // Even effect types select the target's own side and odd types the other side: id 3 with
        // type 4 gives the red card's parent, and with type 5 the blue one; ids above 6 swap the
        // colors.
        if (mBuffEvent.nTargetId <= 6)
        {
            if (mEffectInfo.effectType % 2 == 0)
            {
                return GetFightForm().GetRedCard().parent;
            }
            else 
            {
                return GetFightForm().GetBlueCard().parent;
            }
        }
        else
        {
            if (mEffectInfo.effectType % 2 == 0)
            {
                return GetFightForm().GetBlueCard().parent;
            }
            else
            {
                return GetFightForm().GetRedCard().parent;
            }
        }
    }

    protected GameObject GetPlayer()
    {
        // Ids up to 6 map to the red card's parent and higher ids to the blue one, regardless of
        // effect type.
        if (mBuffEvent.nTargetId <= 6)
        {
            return GetFightForm().GetRedCard().parent;
        }
        else
        {
            return GetFightForm().GetBlueCard().parent;
        }
    }
}
