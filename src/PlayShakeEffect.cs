/*
 * Shakes the whole fight form by handing its GameObject to a FET_Shake effect with the amplitude
 * and time read in PrePlayHandle. It reports completion to PlayBase when the shake is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayShakeEffect : PlayBase
{
    private float fShakeSize;
    private float fDuration;
    private int nShakeType;

    protected override void PrePlayHandle()
    {
        fShakeSize = GetParam<float>(0); 
        fDuration = GetParam<float>(1);
        nShakeType = GetParam<int>(2);
    }

    protected override void PlayEffect()
    {
        GameObject obj = GetFightForm().gameObject;
        Vector3 pos3 = obj.transform.localPosition;

        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        dictionary[(byte)FightEffect_IDType.AMPLITUDE] = fShakeSize;
        dictionary[(byte)FightEffect_IDType.TIME] = fDuration;
        // The shake direction is always ST_LeftTopToRightBottom.
        dictionary[(byte)FightEffect_IDType.SHAKETYPE] = ShakeEffect.ShakeType.ST_LeftTopToRightBottom;
        FightEffectBase FightEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Shake, obj, dictionary);
        FightEffect.EvnFightEffectDone += OnEffectDone;
    }

    /// <summary>
    /// Forwards to the int overload with a hash code of 0.
    /// </summary>
    protected void OnEffectDone()
    {
        OnEffectDone(0);
    }
}
