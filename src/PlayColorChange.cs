/*
 * Tweens a target object's color. PrePlayHandle reads the object, the start and end colors and the
 * duration from parameters 0 to 3, and PlayEffect configures a TweenColor component. After a
 * HandleMgr wait of the same duration, the component is destroyed and the step completes.
 */
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using UnityEngine;

public class PlayColorChange : PlayBase
{
    private GameObject mTargetObject = null;
    private Color mStartColor;
    private Color mEndColor;
    private float fDuration = 0;

    public PlayColorChange() { }

    /** 播放前的数据处理. */
    protected override void PrePlayHandle()
    {
        mTargetObject = (GameObject)GetParam<GameObject>(0);
        mStartColor = (Color)GetParam<Color>(1);
        mEndColor = (Color)GetParam<Color>(2);
        fDuration = GetParam<float>(3);
    }

    /** 播放动画. */
    protected override void PlayEffect()
    {
        TweenColor mTweenColor = mTargetObject.GetComponent<TweenColor>();
        // An existing TweenColor is reused, so its settings are overwritten rather than stacked.
        if (mTweenColor == null)
            mTweenColor = mTargetObject.AddComponent<TweenColor>();

        mTweenColor.from = mStartColor;
        mTweenColor.to = mEndColor;
        mTweenColor.duration = fDuration;

        HandleMgr.getInstance().WaitTimes(fDuration, OnEffectDone);
    }

    /** 播放动画结束回调. */
    protected void OnEffectDone()
    {
        TweenColor mTweenColor = mTargetObject.GetComponent<TweenColor>();
        if (mTweenColor != null)
        {
            // The tween is removed once the wait ends, so a 0.5 second duration keeps it for 0.5
            // seconds.
            Object.Destroy(mTweenColor);
        }
        OnEffectDone(0);
    }

    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
