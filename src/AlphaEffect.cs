/*
 * Fades child widgets with a spring curve driven by unscaled real time, never touching the
 * original colours it snapshotted. Setting Visible takes the widget and colour snapshot once
 * through Cache and starts playback. Update then eases mAlpha toward 0 or 1 each frame and writes
 * each cached colour with its alpha scaled by that factor. When it reaches the target it stops and
 * fires the event.
 */
using UnityEngine;

/// <summary>
/// Fades every widget under this object in (Visible = true) or out (false) in real time, then
/// raises EvnAlphaEffectStop with the alpha it reached.
/// </summary>
public class AlphaEffect : IgnoreTimeScale
{
    public delegate void Delegate_AlphaEffectStop(float fTargetAlpha);

    public event Delegate_AlphaEffectStop EvnAlphaEffectStop;

    public float Strength = 5.0f;

    private UIWidget[] mWidgets;
    private Color[] mColors;
    /// <summary>
    /// Starts at 1, so a first fade-out begins from the snapshotted colours at full strength.
    /// </summary>
    private float mAlpha = 1f;
    private float mTargetAlpha = 1f;
    private bool mPlaying = false;

    public bool Visible
    {
        get { return mTargetAlpha > 0f; }
        set
        {
            Cache();
            mTargetAlpha = value ? 1f : 0f;
            mPlaying = true;
        }
    }

    /// <summary>Puts back the colours the widgets had before any fade.</summary>
    public void ForceResetColor()
    {
        Cache();
        for (int i = 0; i < mWidgets.Length; i++)
        {
            if (mWidgets[i] != null)
            {
                mWidgets[i].color = mColors[i];
            }
        }
    }

    /// <summary>
    /// Runs only once, so widgets added later are never faded, and ForceResetColor restores the
    /// colours seen at the first call.
    /// </summary>
    void Cache()
    {
        if (mWidgets != null)
        {
            return;
        }
        mWidgets = GetComponentsInChildren<UIWidget>(true);
        mColors = new Color[mWidgets.Length];
        for (int i = 0; i < mWidgets.Length; i++)
        {
            mColors[i] = mWidgets[i].color;
        }
    }

    void Update()
    {
        // Also keeps mWidgets from being read before Visible has run Cache.
        if (!mPlaying)
        {
            return;
        }
        float delta = UpdateRealTimeDelta();
        mAlpha = NGUIMath.SpringLerp(mAlpha, mTargetAlpha, Strength, delta);
        // SpringLerp only approaches the target, so within 0.01 the value snaps to it and playback
        // can end.
        bool bStop = Mathf.Abs(mTargetAlpha - mAlpha) <= 0.01f;
        if (bStop)
        {
            mAlpha = mTargetAlpha;
        }
        for (int i = 0; i < mWidgets.Length; i++)
        {
            if (mWidgets[i] != null)
            {
                Color c = mColors[i];
                // Scales the snapshot rather than the current colour, e.g. original alpha 0.8 at
                // mAlpha 0.5 gives 0.4, so repeated fades never compound.
                c.a = mColors[i].a * mAlpha;
                mWidgets[i].color = c;
            }
        }
        if (bStop)
        {
            mPlaying = false;
            if (EvnAlphaEffectStop != null)
            {
                EvnAlphaEffectStop(mTargetAlpha);
            }
        }
    }
}
