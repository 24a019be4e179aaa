/*
 * Rotates a target through a given angle over a given duration with a FET_Rotate effect, and
 * reports completion to PlayBase when the effect is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayRotateObject : PlayBase
{
    private GameObject mTargetObject;
    private Vector3 mAxis;
    private float fAngle;
    private float fDuration;

    protected override void PrePlayHandle()
    {
        mTargetObject = GetParam<GameObject>(0);
        mAxis = GetParam<Vector3>(1);
        fAngle = GetParam<float>(2);
        fDuration = GetParam<float>(3);
    }

    protected override void PlayEffect()
    {
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        dictionary[6] = new Vector3(0.0f, 1.0f, 0.0f);
        dictionary[7] = true;
        dictionary[5] = false;
        // Only the angle and the duration come from the parameters. The vector under key 6 is the
        // constant (0, 1, 0), and the other keys are constants too.
        dictionary[3] = fAngle;
        dictionary[9] = 1.0f;
        dictionary[2] = fDuration;
        FightEffectBase FightEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Rotate, mTargetObject, dictionary);
        FightEffect.EvnFightEffectDone += OnEffectDone;
    }

    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
