/*
 * Plays a texture animation on a target. PrePlayHandle reads the target, the effect path, the
 * duration, a flip flag, a cache flag and a ResUse value in that order. PlayEffect passes them
 * under keys 2 to 7 to a FET_TextureAni effect, and its done event runs OnEffectDone.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayTextureAni : PlayBase
{
    private GameObject mTargetObject;
    private string sEffectName;
    private float fDuration;
    private bool bOverturn;
    private bool bUseCache;
    private ResUse use = ResUse.EmNormal;

    protected override void PrePlayHandle()
    {
        mTargetObject = GetParam<GameObject>(0);
        sEffectName = GetParam<string>(1);
        fDuration = GetParam<float>(2);
        bOverturn = GetParam<bool>(3);
        bUseCache = GetParam<bool>(4);
        use = GetParam<ResUse>(5);
    }

    protected override void PlayEffect()
    {
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        dictionary[2] = mTargetObject;
        dictionary[3] = sEffectName;
        dictionary[4] = fDuration;
        dictionary[5] = bOverturn;
        dictionary[6] = bUseCache;
        dictionary[7] = use;
        FightEffectBase FightEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_TextureAni, mTargetObject, dictionary);
        FightEffect.EvnFightEffectDone += OnEffectDone;
    }

    protected override void OnEffectDone(int hashCode)
    {
        // Reactivates the target before reporting completion, so the target ends up active
        // whatever state the animation left it in.
        mTargetObject.SetActive(true);
        base.OnEffectDone(hashCode);
    }
}
