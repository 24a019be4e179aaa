/*
 * Pauses a play sequence for a set time. It reads the duration before playing, creates a wait
 * effect with that time, and completes when that effect reports done.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayWait : PlayBase
{
    private float fDuration;

    public PlayWait()
    { }

    protected override void PrePlayHandle()
    {
        // The first play parameter must be a float giving the wait time.
        fDuration = GetParam<float>(0);
    }

    protected override void PlayEffect()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)WaitEffect.WaitEffectParameters.WaitTime] = fDuration;
        FightEffectBase waitEffect = FightEffectManager.GetInst().
                              AddEffect(FightEffectManager.FightEffectType.FET_Wait,
                              HandleHelp.getInstance().GetEffectPos(),
                              parameters, true, true);

        // Completion of the wait effect is routed to OnEffectDone, which passes it straight to the
        // base class.
        waitEffect.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(OnEffectDone);
    }

    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
