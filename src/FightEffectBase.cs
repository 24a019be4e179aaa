/*
 * Base class for timed fight effects. SetParameters reads optional data and a duration from a
 * byte-keyed dictionary. StartEffect marks the effect active, records the speed scale and raises
 * the start event. Subclasses then advance it each frame through UpdateEffectTimer and report the
 * end through FightEffectDone. Every event hands listeners the hash code set by SetHashCode, and
 * RegisterEvent with ActiveEventEffect lets an effect ask the manager to activate other effects,
 * stored by hash code, when it reaches a numbered event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Payload stored as-is by SetParameters under the EffectData key; nothing in this class reads its
/// fields.
/// </summary>
public class FightEffectData
{
    public int IntData = 0;
    public bool BoolData = false;
    public float FloatData = -1f;
    public string StringData = string.Empty;
}

public class FightEffectBase : IgnoreTimeScale
{
    /// <summary>
    /// Keys this class reads in SetParameters; subclasses read their own keys from the same
    /// dictionary, and LinePath's start at 5 so they stay clear of these two.
    /// </summary>
    public enum FightEffectBaseParameters : byte
    {
        EffectData = 0,
        EffectTime,
        Unknown,
    }

    public enum EffectEvent
    {
        EE_EffectStart = 0,
        EE_EffectStop,
        EE_EffectTimeout,
        Unknown,
    }
    protected GameObject mParent;
    public GameObject Parent
    {
        get
        {
            return mParent;   
        }

        set
        {
            mParent = value;
        }
    }

    protected GameObject mTarget;
    public GameObject Target
    {
        get
        {
            return mTarget;
        }

        set
        {
            mTarget = value;
        }
    }

    protected FightEffectManager.FightEffectType mFightEffectType = FightEffectManager.FightEffectType.Unknown;
    public FightEffectManager.FightEffectType EffectType
    {
        get
        {
            return mFightEffectType;
        }

        set
        {
            mFightEffectType = value;
        }
    }

    /// <summary>
    /// 持续时间 如果为-1 则是一直存在
    /// </summary>
    protected float mEffectTime = -1.0f;
    public float EffectTime
    {
        get
        {
            return mEffectTime;
        }

        set
        {
            mEffectTime = value;
        }
    }

    /// <summary>
    /// 相比于AttackNodes的位置偏差
    /// </summary>
    protected Vector3 mEffectPosOffset = Vector3.zero;
    public Vector3 PositionOffset
    {
        get
        {
            return mEffectPosOffset;
        }

        set
        {
            mEffectPosOffset = value;
        }
    }
    /// <summary>
    /// 是否有效
    /// </summary>
    public bool Active
    {
        get
        {
            return mEffectActive;
        }

        set
        {
            mEffectActive = value;
        }
    }

    /// <summary>
    /// Set by the first FightEffectDone call and never cleared in this class, so an instance
    /// reports completion once and any later call only logs the type.
    /// </summary>
    protected bool bHasDone = false;

    /// <summary>
    /// 特效timer
    /// </summary>
    public float mEffectTimer = 0.0f;
    /// <summary>
    /// 帧数间的差距
    /// </summary>
    protected float mDeltaTime = 0;

    protected bool mEffectActive = false;
    /// <summary>
    /// 用mHashCode来决定特效的执行和销毁对其他组件的影响
    /// </summary>
    protected int mHashCode = 0;
    public int HashCode
    {
        get
        {
            return mHashCode;
        }
    }
    /// <summary>
    /// The code given here is what every event passes to listeners and what another effect stores
    /// through RegisterEvent so it can be activated later.
    /// </summary>
    public void SetHashCode(int code)
    {
        mHashCode = code;
    }

    private FightEffectData mEffectData = null;
    public FightEffectData EffectData
    {
        get
        {
            return mEffectData;
        }
    }

    public delegate void Delegate_FightEffectStart(int hashCode);
    public event Delegate_FightEffectStart EvnFightEffectStart;
    public delegate void Delegate_FightEffectDone(int hashCode);
    public event Delegate_FightEffectDone EvnFightEffectDone;
    public delegate void Delegate_FightEffectTimeout(int hashCode);
    public event Delegate_FightEffectTimeout EvnFightEffectTimeout;

    public static float mEffectUpdateTime = 0.00001f;

    protected Dictionary<byte, List<int>> mDictEvent = new Dictionary<byte, List<int>>();

    /// <summary>
    /// Only keys that are present are applied; missing ones keep the current values. Values are
    /// unboxed with direct casts, so, for example, an int stored under EffectTime throws
    /// InvalidCastException.
    /// </summary>
    public virtual void SetParameters(Dictionary<byte, object> parameters)
    {
        if (parameters.ContainsKey((byte)FightEffectBaseParameters.EffectData))
        {
            mEffectData = (FightEffectData)parameters[(byte)FightEffectBaseParameters.EffectData];
        }
        if(parameters.ContainsKey((byte)FightEffectBaseParameters.EffectTime))
        {
            mEffectTime = (float)parameters[(byte)FightEffectBaseParameters.EffectTime];
        }
    }

    protected bool mTimeout = false;

    protected bool mRunOnce = false;

    protected bool bSpeedScaleEnable = true;//该特效是否受特效速度的影响

    protected float nStartSpeed = 1.5f;
    /// <summary>
    /// 设置该特效是否受特效速度的影响
    /// </summary>
    /// <param name="bEnable"></param>
    public void SetSpeedScaleEnable(bool bEnable)
    {
        bSpeedScaleEnable = bEnable;
    }

    public virtual void StartEffect()
    {
        // The returned delta is dropped and mDeltaTime is zeroed, so time accumulated by later
        // UpdateEffectTimer calls counts from this start.
        UpdateRealTimeDelta();

        mDeltaTime = 0;

        Active = true;
        // The speed is sampled once here: a later change to FightEffectSpeedScale does not affect
        // an effect already running. With scaling disabled the effect runs at 1, and the initial
        // 1.5 only holds if the timer is advanced without StartEffect.
        if (bSpeedScaleEnable)
        {
            nStartSpeed = FightEffectManager.GetInst().FightEffectSpeedScale;
        }
        else
        {
            nStartSpeed = 1;
        }
        // Raised after Active is set, so start listeners already see the effect as active.
        FightEffectStart(HashCode);
        if (FightSimulator.GetInstance().ShowDebugInfo)
        {
            UIDebug.LogError("--------StartEffect:" + mFightEffectType.ToString() + " hash code is:" + HashCode);
        }
    }

    public virtual void EffectUpdate(float fDeltaTime)
    {
 
    }

    protected void FightEffectStart(int hashCode)
    {
        if (EvnFightEffectStart != null)
        {
            EvnFightEffectStart(hashCode);
        }
    }

    protected void FightEffectDone(int hashCode)
    {
        if (!bHasDone)
        {
            if (EvnFightEffectDone != null)
            {
                EvnFightEffectDone(hashCode);
            }
            bHasDone = true;
            if (FightSimulator.GetInstance().ShowDebugInfo)
            {
                UIDebug.LogError("FightEffectDone:" + mFightEffectType.ToString() + " hash code is:" + HashCode + "--------");
            }
        }
        else
        {
            UIDebug.LogError("重复的类型:" + EffectType.ToString());
        }

    }

    protected void FightEffectTimeout(int hashCode)
    {
        if (EvnFightEffectTimeout != null)
        {
            EvnFightEffectTimeout(hashCode);
        }
    }

    /// <summary>
    /// 添加特效执行的时间
    /// </summary>
    protected float UpdateEffectTimer()
    {
        // Debug trace throttled to frames whose count is a multiple of 100.
        if (Time.frameCount % 100 == 0 && FightSimulator.GetInstance().ShowDebugInfo)
        {
            UIDebug.LogError("当前组件为:" + mFightEffectType.ToString());
        }

        // Both timers grow by the scaled delta, but only mDeltaTime is reset by StartEffect.
        // Example: a real delta of 0.02 with nStartSpeed 1.5 adds 0.03 to each and returns the
        // unscaled 0.02.
        float deltaTime = UpdateRealTimeDelta();

        mEffectTimer += deltaTime * nStartSpeed;
        mDeltaTime += deltaTime * nStartSpeed;

        return deltaTime;
    }

    /// <summary>
    /// Appends without a duplicate check, so a hash registered twice is activated twice; the result
    /// is always true.
    /// </summary>
    public bool RegisterEvent(byte eventType, int effectHashCode)
    {
        List<int> list = null;
        if (mDictEvent.ContainsKey(eventType))
        {
            list = mDictEvent[eventType];
        }
        else
        {
            list = new List<int>();
        }
        list.Add(effectHashCode);

        mDictEvent[eventType] = list;

        return true;
    }

    /// <summary>
    /// Entries of -1 are skipped and an unregistered code does nothing. LinePath fires codes 4 and
    /// 5, which are outside EffectEvent's values.
    /// </summary>
    public void ActiveEventEffect(byte eventCode)
    {
        if (mDictEvent != null && mDictEvent.ContainsKey(eventCode))
        {
            List<int> list = mDictEvent[eventCode];
            foreach (var each in list)
            {
                if (each != -1)
                {
                    FightEffectManager.GetInst().ActiveEffect(each);
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Passes the scaled time accumulated in mDeltaTime, not a per-frame delta, and
        // EffectUpdate does nothing in this class.
        EffectUpdate(mDeltaTime);
    }
}
