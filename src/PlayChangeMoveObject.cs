/*
 * Moves one object along a straight path. PrePlayHandle reads the object, the start and end
 * positions, the initial speed and the added speed from parameters 0 to 4. PlayEffect hands them
 * to a line path effect whose done event completes the step.
 */
using System.Collections.Generic;
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using UnityEngine;


public class PlayChangeMoveObject : PlayBase
{
    private GameObject mTargetObject = null;
    private Vector3 mStartPos = Vector3.zero;
    private Vector3 mEndPos = Vector3.zero;
    private float fInitSpeed = 0;
    private float fAddSpeed = 0;

    public PlayChangeMoveObject() { }

    /** 播放前的数据处理. */
    protected override void PrePlayHandle()
    {
        mTargetObject = (GameObject)GetParam<GameObject>(0);
        mStartPos = (Vector3)GetParam<Vector3>(1);
        mEndPos = (Vector3)GetParam<Vector3>(2);
        // Missing speeds read as 0 and missing positions as Vector3.zero, since GetParam returns
        // defaults.
        fInitSpeed = GetParam<float>(3);
        fAddSpeed = GetParam<float>(4);
        
    }

    /** 播放动画. */
    protected override void PlayEffect()
    {
        Dictionary<byte, object> fWaitParam = new Dictionary<byte, object>();
        fWaitParam.Add(2, mStartPos);
        fWaitParam.Add(3, mEndPos);
        fWaitParam.Add(7, false);
        fWaitParam.Add(9, false);
        fWaitParam.Add(5, fInitSpeed);
        fWaitParam.Add(6, fAddSpeed);

        // Completion depends entirely on this effect finishing; nothing else calls OnEffectDone.
        FightEffectBase fEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetObject, fWaitParam, true, true);
        fEffect.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(OnEffectDone);
    }

    /** 播放动画结束回调. */
    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
