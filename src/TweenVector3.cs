using UnityEngine;

/// <summary>
/// Tweens a position, rotation, scale or alpha (x of the vector) over a number of frames after a
/// delay in frames; several can run on one object, each removes itself when done.
/// </summary>
public class TweenVector3 : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public VectorType vectorType = VectorType.Position;
    public int frameCount = 1;
    public int delayFrame = 0;

    private int mFrame = 0;

    /// <summary>Adds a new tween on go; callWhenFinished is sent to receiver when it ends.</summary>
    public static TweenVector3 Begin(GameObject go, Vector3 from, Vector3 to, int nFrame, int nDelayFrame = 0,
        VectorType type = VectorType.Position, string callWhenFinished = "", GameObject receiver = null)
    {
        TweenVector3 comp = go.AddComponent<TweenVector3>();
        comp.from = from;
        comp.to = to;
        comp.frameCount = Mathf.Max(1, nFrame);
        comp.delayFrame = Mathf.Max(0, nDelayFrame);
        comp.vectorType = type;
        comp.callWhenFinished = callWhenFinished;
        comp.eventReceiver = receiver;
        comp.style = Style.Once;
        comp.mFrame = 0;
        return comp;
    }

    public static void DelTweenVector3(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        foreach (TweenVector3 tween in go.GetComponents<TweenVector3>())
        {
            Destroy(tween);
        }
    }

    /// <summary>Replaces UITweener's first timed step: an undelayed tween starts at from.</summary>
    void Start()
    {
        if (delayFrame == 0)
        {
            Sample(0f, false);
        }
    }

    /// <summary>Steps by frames instead of UITweener's time.</summary>
    void Update()
    {
        mFrame++;
        if (mFrame <= delayFrame)
        {
            return;
        }
        float factor = Mathf.Clamp01((mFrame - delayFrame) / (float)frameCount);
        bool bFinished = factor >= 1f;
        Sample(factor, bFinished);
        if (bFinished)
        {
            if (onFinished != null)
            {
                onFinished(this);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            Destroy(this);
        }
    }

    protected override void OnUpdate(float factor)
    {
        Vector3 value = from * (1f - factor) + to * factor;
        switch (vectorType)
        {
            case VectorType.Position:
                transform.localPosition = value;
                break;
            case VectorType.Rotation:
                transform.localEulerAngles = value;
                break;
            case VectorType.Scale:
                transform.localScale = value;
                break;
            case VectorType.Alpha:
                // the sign of x is ignored: 0 to -1 fades in like 0 to 1
                gameObject.BroadcastMessage("UpdateAlpha", Mathf.Abs(value.x), SendMessageOptions.DontRequireReceiver);
                break;
        }
    }
}
