/*
 * Plays a particle effect on a target object for a set duration. PrePlayHandle reads the target,
 * the effect path, the duration, a cache flag and a ResUse value in that order. PlayEffect passes
 * them to a FET_Particle effect, and completion is reported to PlayBase on its done event.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayOnlyEffect : PlayBase
{
    private GameObject mTargetObject;
    private string sEffectName;
    private float fDuration;
    private bool bUseCache;
    private ResUse use;

    protected override void PrePlayHandle()
    {
        mTargetObject = GetParam<GameObject>(0);
        sEffectName = GetParam<string>(1);
        fDuration = GetParam<float>(2);
        bUseCache = GetParam<bool>(3);
        use = GetParam<ResUse>(4);
    }

    protected override void PlayEffect()
    {
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        dictionary[3] = sEffectName;
        // The target is passed both as the effect's owner and under key 2.
        dictionary[2] = mTargetObject;
        dictionary[4] = fDuration;
        dictionary[17] = bUseCache;
        dictionary[18] = use;
        FightEffectBase FightEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mTargetObject, dictionary);
        FightEffect.EvnFightEffectDone += OnEffectDone;
    }

    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
