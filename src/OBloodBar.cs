/*
 * Shows an integer between Min and Max by shifting the clip range of a UIPanel that holds the fill
 * texture, and writes "value/(Max-Min)" into a child label. Setting Value clamps it, remembers the
 * previous value and marks the bar dirty. Update then calls Refresh every frame until the stepped
 * animation, or the immediate update when Animate is off, clears the dirty flag. Refresh does
 * nothing until Start has found the child texture named Texture_Fill, and
 * Panel_FillTextureContainer must be assigned from outside.
 */
using UnityEngine;

// Health value bar. Has different styles of bars that can be choosen in the Inspector. Anyway, you can define
// your ownstyle by creating a value bar background and foreground and add them as children to the health bar.
public class OBloodBar : IgnoreTimeScale
{
    /// <summary>
    /// Chooses which clip-range axis Refresh moves. Unknown leaves the panel untouched.
    /// </summary>
    public enum BloodBarOrientation
    {
        Horizontal,
        Vertical,
        Unknown
    };

    /// <summary>
    /// Sets the sign of the target clip offset: CW gives a positive offset and CCW a negative one.
    /// Unknown leaves the target at 0.
    /// </summary>
    public enum BloodIncreaseDirection
    {
        BID_CW,
        BID_CCW,
        Unknown
    };

    private int mValue = 0;
    public int mMax = 100;
    public int mMin = 0;
    /// <summary>
    /// The animation runs from mOldValue to mValue.
    /// </summary>
    private int mOldValue = 0;

    private UITexture mTexture_Fill;
    private UILabel mLabel_Percent;

    string mTextureName_Fill = "Texture_Fill";
    string mLabelName_Percent = "Label_Value";

    public BloodBarOrientation mOrientation = BloodBarOrientation.Horizontal;
    public BloodIncreaseDirection mIncreaseDirection = BloodIncreaseDirection.BID_CW;
    bool mAnim = true;

    public float FillSize = 0;
    Vector3 mInitFillPos = Vector3.zero;
    Vector3 mInitFillScale = Vector3.zero;
    /// <summary>
    /// Minimum real time, in seconds, between animation steps. With the 0.001 tolerance in Refresh,
    /// a step needs just over 0.031 s.
    /// </summary>
    float mLerpTime = 0.03f;

    /// <summary>
    /// mAnimTimer accumulates real time between steps. mLerpPos is the step progress and grows by
    /// 0.05 per step.
    /// </summary>
    float mAnimTimer = 0;
    float mLerpPos = 0;
    /// <summary>
    /// While this flag is true, Update keeps calling Refresh.
    /// </summary>
    bool mDirty;

    //test
    public bool Test = false;
    public int TestValue = 0;

    public int Value
    {
        get { return mValue; }
        // Clamps into 0..mMax, so 250 with Max 200 stores 200 and -5 stores 0. Resetting the timer
        // and the step position restarts the animation from the previously stored value.
        set
        {
            mAnimTimer = 0;
            mLerpPos = 0;

            mOldValue = mValue;
            if (value < 0)
            {
                mValue = 0;
            }
            else if (value > mMax)
            {
                mValue = mMax;
            }
            else
            {
                mValue = value;
            }

            // Restarts the real-time delta, so the first step measures time from this assignment
            // rather than from the last Refresh.
            UpdateRealTimeDelta();

            mDirty = true;
        }
    }

    public int Max
    {
        get { return mMax; }
        set { mMax = value; }
    }

    public int Min
    {
        get { return mMin; }
        set { mMin = value; }
    }

    public bool Animate
    {
        get { return mAnim; }
        set { mAnim = value; }
    }

    public BloodBarOrientation Orientation
    {
        get { return mOrientation; }
        set { mOrientation = value; }
    }

    public UIPanel Panel_FillTextureContainer;

    /// <summary>
    /// Setting Value marks the bar dirty. Once Refresh runs, it replaces the "0/0" text with "0/"
    /// followed by Max-Min, unless no fill texture was found.
    /// </summary>
    public void ResetBloodBarValue()
    {
        Min = 0;
        Value = 0;
        if (mLabel_Percent != null)
        {
            mLabel_Percent.text = "0/0";
        }
    }

    // Use this for initialization
    void Start()
    {
        // If several children share the name, the last one found wins.
        UITexture[] tUITextures = GetComponentsInChildren<UITexture>();

        foreach (UITexture i in tUITextures)
        {
            if (i != null && i.name.CompareTo(mTextureName_Fill) == 0)
            {
                mTexture_Fill = i;
            }
        }

        if (mTexture_Fill != null)
        {
            mInitFillScale.x = mTexture_Fill.transform.localScale.x;
            mInitFillScale.y = mTexture_Fill.transform.localScale.y;
            mInitFillScale.z = mTexture_Fill.transform.localScale.z;

            mInitFillPos.x = mTexture_Fill.transform.localPosition.x;
            mInitFillPos.y = mTexture_Fill.transform.localPosition.y;
            mInitFillPos.z = mTexture_Fill.transform.localPosition.z;
        }

        UILabel[] tUILabels = GetComponentsInChildren<UILabel>();

        foreach (UILabel i in tUILabels)
        {
            if (i != null && i.name.CompareTo(mLabelName_Percent) == 0)
            {
                mLabel_Percent = i;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Setting Test in the Inspector applies TestValue once and then clears the flag.
        if (Test)
        {
            Value = TestValue;
            Test = false;
        }

        if (mDirty)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Computes the target clip offset from the fill texture's current scale, then steps toward it
    /// or jumps to it. Finally, it writes only the axis chosen by Orientation back to the panel.
    /// </summary>
    void Refresh()
    {
        if (mTexture_Fill == null) return;

        // Fraction of the range: with Min 0, Max 200, Value 50 gives 0.25. Max equal to Min
        // divides by zero.
        float length = (float)(Value - Min) / ((float)Max - (float)Min);
        // The target is scale times (1 - length). With a scale of 200 and a length of 0.25 it is
        // 150, or -150 for CCW. A full bar gives 0, and an empty bar gives the whole scale.
        float fillSize = 0;
        if (Orientation == BloodBarOrientation.Horizontal)
        {
            if(mIncreaseDirection == BloodIncreaseDirection.BID_CW)
            {
                fillSize = Mathf.Lerp(mTexture_Fill.transform.localScale.x, 0, length);
            }
            else if(mIncreaseDirection == BloodIncreaseDirection.BID_CCW)
            {
                fillSize = Mathf.Lerp(-mTexture_Fill.transform.localScale.x, 0, length);
            }
            
        }
        else if(Orientation == BloodBarOrientation.Vertical)
        {
            if(mIncreaseDirection == BloodIncreaseDirection.BID_CW)
            {
                fillSize = Mathf.Lerp(mTexture_Fill.transform.localScale.y, 0, length);
            }
            else if(mIncreaseDirection == BloodIncreaseDirection.BID_CCW)
            {
                fillSize = Mathf.Lerp(-mTexture_Fill.transform.localScale.y, 0, length);
            }
        }

        float curFillSize = Orientation == BloodBarOrientation.Horizontal ? length * mTexture_Fill.transform.localScale.x : length * mTexture_Fill.transform.localScale.y;
        // Starts from the panel's present offset, so a new value set mid-animation continues from
        // wherever the clip currently is.
        float curClipRange = Orientation == BloodBarOrientation.Horizontal ? Panel_FillTextureContainer.clipRange.x : Panel_FillTextureContainer.clipRange.y;
        int curValue = 0;
        if (Animate)
        {
            float delta = UpdateRealTimeDelta();

            mAnimTimer += delta;

            // At most one step per frame, because the timer is reset after each step.
            if (mAnimTimer - mLerpTime >= 0.001f)
            {
                // The label starts 40% of the way from old to new. Since Mathf.Lerp clamps t to
                // 0..1, it reaches the new value once mLerpPos hits 0.6. For example, going from
                // 100 to 50 shows 80 on the first step.
                float curFloatValue = Mathf.Lerp(mOldValue, mValue, mLerpPos + 0.4f);
                curValue = (int)curFloatValue;
                // Moves by the growing fraction mLerpPos of the remaining gap. The first step
                // moves nothing, and later steps close the gap quickly.
                curClipRange = Mathf.Lerp(curClipRange, fillSize, mLerpPos);
                mLerpPos += 0.05f;

                // After 21 steps mLerpPos is about 1.05 and passes this test, so one animation
                // lasts at least about 0.65 s of real time before the values snap to their
                // targets.
                if (mLerpPos - 1.0f >= 0.001f)
                {
                    curClipRange = fillSize;
                    curValue = mValue;
                    mDirty = false;
                }
                if (mLabel_Percent != null)
                {
                    mLabel_Percent.text = System.Convert.ToString(curValue) + "/" + System.Convert.ToString(Max - Min);
                }
                mAnimTimer = 0;
            }
        }
        else
        {
            // Without animation the clip is set straight to the animated target used above.
            curClipRange = fillSize;
            curValue = mValue;
            mDirty = false;

            if (mLabel_Percent != null)
            {
                mLabel_Percent.text = System.Convert.ToString(curValue) + "/" + System.Convert.ToString(Max - Min);
            }
        }

        // Only the matching axis changes; the other offset and the clip size in z and w are kept.
        if (Orientation == BloodBarOrientation.Horizontal)
        {
            if (Panel_FillTextureContainer != null)
            {
                Panel_FillTextureContainer.clipRange = new Vector4(curClipRange, Panel_FillTextureContainer.clipRange.y,
                                                                                 Panel_FillTextureContainer.clipRange.z,
                                                                                 Panel_FillTextureContainer.clipRange.w);
            }
        }
        else if (Orientation == BloodBarOrientation.Vertical)
        {
            if (Panel_FillTextureContainer != null)
            {
                Panel_FillTextureContainer.clipRange = new Vector4(Panel_FillTextureContainer.clipRange.x, curClipRange,
                                                                                 Panel_FillTextureContainer.clipRange.z,
                                                                                 Panel_FillTextureContainer.clipRange.w);
            }

        }

    }
}
