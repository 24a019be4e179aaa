using UnityEngine;

/// <summary>
/// Plays the frame sequence (UITextureAni) on the target once and reports done when it stops.
/// </summary>
public class FrameAniEffect : FightEffectBase
{
    private UITextureAni mAni = null;

    public override void StartEffect()
    {
        base.StartEffect();

        mAni = GetComponentInChildren<UITextureAni>();
        if (mAni == null)
        {
            Active = false;
            FightEffectDone(HashCode);
            return;
        }
        mAni.resetType = UITextureAni.ResetType.PlayOnce;
        mAni.EvnAnimStop += OnAnimStop;
        mAni.enabled = true;
    }

    private void OnAnimStop()
    {
        mAni.EvnAnimStop -= OnAnimStop;
        Active = false;
        FightEffectDone(HashCode);
    }
}
