/*
 * Moves a target along a line path from a start position to an end position over a given duration.
 * It uses the four positional parameters read in PrePlayHandle and reports completion to PlayBase
 * when the FET_LinePath effect raises its done event.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayMoveObject : PlayBase
{
    private GameObject mTargetObject;
    private Vector3 mStartPos;
    private Vector3 mEndPos;
    private float fDuration;

    protected override void PrePlayHandle()
    {
        mTargetObject   = GetParam<GameObject>(0);
        mStartPos       = GetParam<Vector3>(1);
        mEndPos         = GetParam<Vector3>(2);
        fDuration       = GetParam<float>(3);
    }

    protected override void PlayEffect()
    {
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        dictionary[2] = mStartPos;
        dictionary[3] = mEndPos;
        dictionary[7] = true;
        // The duration goes under key 8, after the start and end positions under keys 2 and 3.
        dictionary[8] = fDuration;
        FightEffectBase FightEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetObject, dictionary);
        FightEffect.EvnFightEffectDone += OnEffectDone;
    }

    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
