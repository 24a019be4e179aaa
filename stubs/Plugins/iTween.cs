// Stand-in for the iTween add-on (the project's copy, which adds key constants): MoveTo, RotateBy and
// ScaleTo move the object over time on a component of its own, then send oncomplete to their target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only a few of iTween's ease types exist here; others it has, such as easeOutExpo, cannot be
    /// named in this stub.
    /// </summary>
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, spring, punch }

    public const string Position = "position";
    public const string Times = "time";
    public const string Delays = "delay";
    public const string OnStart = "onstart";
    public const string OnStartTarget = "onstarttarget";
    public const string OnStartParams = "onstartparams";
    public const string OnComplete = "oncomplete";
    public const string OnCompleteTarget = "oncompletetarget";
    public const string OnCompleteParams = "oncompleteparams";

    enum Kind { Move, Rotate, Scale }

    Kind mKind;
    Hashtable mArgs;
    Vector3 mFrom, mTo;
    bool mLocal;
    float mTime = 1f, mDelay, mElapsed;
    bool mStarted;
    /// <summary>
    /// The default ease here is easeOutQuad, where iTween's own default is easeOutExpo.
    /// </summary>
    EaseType mEase = EaseType.easeOutQuad;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    static float Float(Hashtable args, string key, float fallback)
    {
        return args.Contains(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    /// <summary>
    /// Only time, delay, islocal and easetype are read at launch, and each motion's target when it
    /// begins; iTween's other arguments, such as speed, looptype or onupdate, are ignored here,
    /// unlike iTween.
    /// </summary>
    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mArgs = args;
        tween.mTime = Float(args, Times, 1f);
        tween.mDelay = Float(args, Delays, 0f);
        tween.mLocal = args.Contains("islocal") && (bool)args["islocal"];
        if (args.Contains("easetype")) tween.mEase = args["easetype"] is EaseType ? (EaseType)args["easetype"] : (EaseType)System.Enum.Parse(typeof(EaseType), args["easetype"].ToString());
        return tween;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash(Position, position, Times, time)); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, Times, time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, Times, time)); }

    /// <summary>Stops every tween in the scene.</summary>
    public static void Stop()
    {
        foreach (iTween t in FindObjectsOfType<iTween>()) t.Dispose();
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    void Dispose()
    {
        enabled = false;
        Destroy(this);
    }

    void Begin()
    {
        mStarted = true;
        Transform t = transform;
        switch (mKind)
        {
            case Kind.Move:
                mFrom = mLocal ? t.localPosition : t.position;
                mTo = WithAxes(mArgs.Contains(Position) ? (Vector3)mArgs[Position] : mFrom);
                break;
            case Kind.Rotate:
                mFrom = t.localEulerAngles;
                Vector3 amount = mArgs.Contains("amount") ? (Vector3)mArgs["amount"] : new Vector3(Float(mArgs, "x", 0f), Float(mArgs, "y", 0f), Float(mArgs, "z", 0f));
                mTo = mFrom + amount * 360f;
                break;
            case Kind.Scale:
                mFrom = t.localScale;
                mTo = WithAxes(mArgs.Contains("scale") ? (Vector3)mArgs["scale"] : mFrom);
                break;
        }
        Callback(OnStart, OnStartTarget, OnStartParams);
    }

    /// <summary>The target with each "x", "y" or "z" argument put in place of that axis.</summary>
    Vector3 WithAxes(Vector3 v)
    {
        if (mArgs.Contains("x")) v.x = Float(mArgs, "x", 0f);
        if (mArgs.Contains("y")) v.y = Float(mArgs, "y", 0f);
        if (mArgs.Contains("z")) v.z = Float(mArgs, "z", 0f);
        return v;
    }

    void Update()
    {
        if (mDelay > 0f) { mDelay -= Time.deltaTime; return; }
        if (!mStarted) Begin();
        mElapsed += Time.deltaTime;
        float p = mTime <= 0f ? 1f : Mathf.Clamp01(mElapsed / mTime);
        Apply(Vector3.Lerp(mFrom, mTo, Ease(p)));
        if (p < 1f) return;
        Callback(OnComplete, OnCompleteTarget, OnCompleteParams);
        Dispose();
    }

    float Ease(float p)
    {
        switch (mEase)
        {
            case EaseType.linear: return p;
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - p, 3f);
            case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - Mathf.Pow(-2f * p + 2f, 3f) / 2f;
            // spring and punch fall here and ease as easeOutQuad, unlike iTween, which gives each
            // its own curve.
            default: return 1f - (1f - p) * (1f - p);
        }
    }

    void Apply(Vector3 v)
    {
        Transform t = transform;
        if (mKind == Kind.Move) { if (mLocal) t.localPosition = v; else t.position = v; }
        else if (mKind == Kind.Rotate) t.localEulerAngles = v;
        else t.localScale = v;
    }

    void Callback(string nameKey, string targetKey, string paramsKey)
    {
        if (!mArgs.Contains(nameKey)) return;
        GameObject target = mArgs.Contains(targetKey) ? (GameObject)mArgs[targetKey] : gameObject;
        if (target == null) return;
        object param = mArgs.Contains(paramsKey) ? mArgs[paramsKey] : null;
        target.SendMessage((string)mArgs[nameKey], param, SendMessageOptions.DontRequireReceiver);
    }
}
