/*
 * Scales a target from a start scale to an end scale over a given duration with a FET_Scale
 * effect, and reports completion to PlayBase when the effect is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayScaleObject : PlayBase
{
    private GameObject mTargetObject;
    private Vector3 mStartScale;
    private Vector3 mEndScale;
    private float fDuration;

    protected override void PrePlayHandle()
    {
        mTargetObject = GetParam<GameObject>(0);
        mStartScale = GetParam<Vector3>(1);
        mEndScale = GetParam<Vector3>(2);
        fDuration = GetParam<float>(3);
    }

    protected override void PlayEffect()
    {
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        // Key 0 is set explicitly to null. The start, end and duration go under keys 2, 3 and 6,
        // and keys 8 and 5 take constants.
        dictionary[0] = null;
        dictionary[2] = mStartScale;
        dictionary[3] = mEndScale;
        dictionary[8] = 1.0f;
        dictionary[5] = 1;
        dictionary[6] = fDuration;
        FightEffectBase FightEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mTargetObject, dictionary);
        FightEffect.EvnFightEffectDone += OnEffectDone;
    }

    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
