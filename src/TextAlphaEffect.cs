/*
 * Makes a child UILabel's alpha pulse continuously between 0 and 1, timed in real time rather than
 * scaled game time. Each frame Update springs StartAlpha toward StopAlpha with NGUIMath.SpringLerp
 * and writes the result into the label's color through UpdateColor. When the two are within 0.01,
 * Update reloads the pair as 1→0 or 0→1 and flips TextSwitch, so the fade reverses direction.
 * Awake must find a label first, because UpdateColor and Awake both read mUILabel.
 */
using UnityEngine;


public class TextAlphaEffect : IgnoreTimeScale
{
    public float StartAlpha;
    public float StopAlpha;

    bool TextSwitch;

    /// <summary>
    /// Spring strength passed to SpringLerp; a larger value closes the gap to StopAlpha in fewer
    /// frames.
    /// </summary>
    float Strength = 5f;

    UILabel mUILabel;

    // Use this for initialization
    void Start()
    {
      
    }

    void Awake()
    {
        UILabel[] mUILabelArray = GetComponentsInChildren<UILabel>();
        
        // When there are several child labels, the last one returned is kept.
        foreach (UILabel label in mUILabelArray)
        {
            if (mUILabelArray != null)
            {
                mUILabel = label;
            }
        }

        Color mTempColor = mUILabel.color;
        mTempColor.a = StartAlpha;
    }

    void UpdateColor(float alphaValue)
    {
        Color mTempColor = mUILabel.color;
        mTempColor.a = StartAlpha;
        mUILabel.color = mTempColor;        
    }

    // Update is called once per frame
    void Update () 
    {
        if (TextSwitch == true)
        {
            float delta = this.UpdateRealTimeDelta();
            StartAlpha = NGUIMath.SpringLerp(StartAlpha, StopAlpha, Strength, delta);

            if (Mathf.Abs(StopAlpha - StartAlpha) <= 0.01f)
            {
                StartAlpha = StopAlpha;
                TextSwitch = false;

                // After snapping, the fade is restarted at 1 heading down to 0.
                StartAlpha = 1;
                StopAlpha = 0;
            }

            UpdateColor(StartAlpha);
        }

        if (TextSwitch == false)
        {
            float delta = this.UpdateRealTimeDelta();
            StartAlpha = NGUIMath.SpringLerp(StartAlpha, StopAlpha, Strength, delta);

            if (Mathf.Abs(StopAlpha - StartAlpha) <= 0.01f)
            {
                StartAlpha = StopAlpha;
                TextSwitch = true;

                // Mirror of the branch above: the next fade runs from 0 up to 1.
                StartAlpha = 0;
                StopAlpha = 1;
            }

            UpdateColor(StartAlpha);
        }
      
    }


}
