// NGUI stand-in: IgnoreTimeScale, UITweener and the stock tweens. A tween runs over the frames from
// `from` to `to` in `duration` (Once, Loop, PingPong), applies its value, and when a Once tween ends
// it calls onFinished and sends callWhenFinished to eventReceiver (or its own object).
using UnityEngine;

/// <summary>
/// IgnoreTimeScale measures real time between frames, so a UITweener can keep running while the
/// game is paused. Each frame the tweener adds amountPerDelta times that delta to its factor, wraps
/// or reverses the factor according to its style, shapes it in Sample by the method and the curve,
/// and hands the result to a subclass's OnUpdate, which writes position, scale or colour.
/// Begin&lt;T&gt; reuses or adds the component and resets it, and the typed Begin then sets from
/// and to. TypewriterEffect shows a UILabel's text one character at a time, timed by game time.
/// </summary>
public class IgnoreTimeScale : MonoBehaviour
{
    float mTimeStart;
    float mTimeDelta;
    float mActual;
    bool mTimeStarted;

    public float realTimeDelta { get { return mTimeDelta; } }

    protected virtual void OnEnable()
    {
        mTimeStarted = true;
        mTimeDelta = 0f;
        mTimeStart = Time.realtimeSinceStartup;
    }

    /// <summary>Real time since the last call, in steps of a millisecond, at most one second.</summary>
    protected float UpdateRealTimeDelta()
    {
        float rt = Time.realtimeSinceStartup;
        if (mTimeStarted)
        {
            mActual += Mathf.Max(0f, rt - mTimeStart);
            mTimeDelta = 0.001f * Mathf.Round(mActual * 1000f);
            mActual -= mTimeDelta;
            if (mTimeDelta > 1f) mTimeDelta = 1f;
            mTimeStart = rt;
        }
        else
        {
            mTimeStarted = true;
            mTimeStart = rt;
            mTimeDelta = 0f;
        }
        return mTimeDelta;
    }
}

public abstract class UITweener : IgnoreTimeScale
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public delegate void OnFinished(UITweener tween);

    public OnFinished onFinished;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public bool steeperCurves = false;
    public int tweenGroup = 0;
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1f;
    float mFactor;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }
    public float factor { get { return mFactor; } }

    public AnimationOrTween.Direction direction
    {
        get { return mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
    }

    void Start() { Update(); }

    void Update()
    {
        float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
        float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            // NGUI's UITweener sends callWhenFinished only when an eventReceiver is set; this stub
            // also sends it to the tweened object when none is set.
            if (onFinished != null) onFinished(this);
            // Without a receiver the tweened object itself hears of the end (UIDialogBase's close).
            if (!string.IsNullOrEmpty(callWhenFinished))
                (eventReceiver != null ? eventReceiver : gameObject).SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Applies the value for a factor from 0 to 1, shaped by the method.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
            if (steeperCurves) val *= val;
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
            if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
        }
        else if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
        }
        else if (method == Method.BounceIn) val = BounceLogic(val);
        else if (method == Method.BounceOut) val = 1f - BounceLogic(1f - val);
        OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(val) : val);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f) val = 7.5685f * val * val;
        else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
        else if (val < 0.909090f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
        else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
        return val;
    }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Reset()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void Toggle()
    {
        if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
        else mAmountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    protected abstract void OnUpdate(float factor);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
        comp.style = Style.Once;
        comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }
}

[AddComponentMenu("NGUI/Tween/Position")]
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }

    protected override void OnUpdate(float factor) { cachedTransform.localPosition = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.position;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

[AddComponentMenu("NGUI/Tween/Scale")]
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public bool updateTable = false;

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public Vector3 scale { get { return cachedTransform.localScale; } set { cachedTransform.localScale = value; } }

    protected override void OnUpdate(float factor)
    {
        cachedTransform.localScale = from * (1f - factor) + to * factor;
        if (updateTable)
        {
            UITable table = NGUITools.FindInParents<UITable>(gameObject);
            if (table != null) table.repositionNow = true;
        }
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.scale;
        comp.to = scale;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

[AddComponentMenu("NGUI/Tween/Color")]
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;
    Material mMat;
    Light mLight;

    /// <summary>The colour of the widget, light or material on this object.</summary>
    public Color color
    {
        get
        {
            if (mWidget == null) Cache();
            if (mWidget != null) return mWidget.color;
            if (mLight != null) return mLight.color;
            if (mMat != null) return mMat.color;
            return Color.black;
        }
        set
        {
            if (mWidget == null) Cache();
            if (mWidget != null) mWidget.color = value;
            if (mMat != null) mMat.color = value;
            if (mLight != null) mLight.color = value;
        }
    }

    void Cache()
    {
        mWidget = GetComponentInChildren<UIWidget>();
        Renderer ren = GetComponent<Renderer>();
        if (ren != null) mMat = ren.material;
        mLight = GetComponent<Light>();
    }

    protected override void OnUpdate(float factor) { color = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

/// <summary>
/// Shows a label's text one character at a time. The project's version: it can be restarted
/// (SetStartUpdate), finished at once, and tells LabelFinish when the text is complete.
/// </summary>
[RequireComponent(typeof(UILabel))]
[AddComponentMenu("NGUI/Examples/Typewriter Effect")]
public class TypewriterEffect : MonoBehaviour
{
    public delegate void OnLabelFinish();

    public int charsPerSecond = 40;
    public OnLabelFinish LabelFinish;
    public bool m_bUdpateEffect = true;
    public bool m_bIsAtOnceFinishEffect = false;
    public bool m_isEnd = false;

    UILabel mLabel;
    string mText;
    int mOffset = 0;
    float mNextChar = 0f;
    bool mStart = true;

    /// <summary>Starts typing the label's current text from the beginning, or stops.</summary>
    public void SetStartUpdate(bool start)
    {
        mStart = start;
        if (!start) return;
        mLabel = null;
        mOffset = 0;
        mNextChar = 0f;
        m_isEnd = false;
        m_bIsAtOnceFinishEffect = false;
    }

    void Update()
    {
        if (!mStart || !m_bUdpateEffect || m_isEnd) return;
        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            mLabel.supportEncoding = false;
            mText = mLabel.text;
        }
        if (m_bIsAtOnceFinishEffect) mOffset = mText.Length;
        if (mOffset < mText.Length)
        {
            if (mNextChar <= Time.time)
            {
                charsPerSecond = Mathf.Max(1, charsPerSecond);
                float delay = 1f / charsPerSecond;
                char c = mText[mOffset];
                if (c == '.' || c == '\n' || c == '!' || c == '?') delay *= 4f;
                mNextChar = Time.time + delay;
                mLabel.text = mText.Substring(0, ++mOffset);
            }
            return;
        }
        mLabel.text = mText;
        m_isEnd = true;
        if (LabelFinish != null) LabelFinish();
    }
}
