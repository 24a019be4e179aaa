/*
 * Fight effect that scales its transform from StartScale towards EndScale. It is configured by
 * SetParameters and stepped whenever the FightEffectBase timer mEffectTimer reaches
 * mEffectUpdateTime. Each step first handles the optional time trigger, then moves the scale in
 * the mode chosen by ScaleType: 1 is proportional to time, 2 grows by powers of two, 3 uses a
 * supplied progress factor. Once the target is passed and the trigger is done, it snaps to
 * EndScale, deactivates and reports FightEffectDone. StartEffect resets the per-run counters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
* @brief Scale效果
*/
public class ScaleEffect : FightEffectBase
{
    #region NestedType
    /// <summary>
    /// Byte keys for SetParameters. The unnumbered members continue the sequence, so ScaleTime is
    /// 6, ScaleSpeed 8, LerpScale 9 and TriggerTime 10.
    /// </summary>
    public enum ScaleEffectParameters : byte
    {
        /// <summary>
        /// 开始Scale
        /// </summary>
        StartScale = 2,
        /// <summary>
        /// 结束位置Scale
        /// </summary>
        EndScale = 3,
        EvnScale = 4,
        /// <summary>
        /// Scale类型
        /// </summary>
        ScaleType = 5,
        /// <summary>
        /// Scale时间
        /// </summary>
        ScaleTime,
        DirectionScale,
        ScaleSpeed,
        LerpScale,
        TriggerTime,
        
        Unknown,
    }

    /// <summary>
    /// EE_ScaleDone is raised through ActiveEventEffect. The EE_ScaleTimeTrigger key is read
    /// straight from mDictEvent to find linked effect IDs.
    /// </summary>
    public enum EffectEvent
    {
        /// <summary>
        /// Scale效果结束时触发
        /// </summary>
        EE_ScaleDone = 3,
        EE_ScaleHalf = 4,
        /// <summary>
        /// Scale效果达到指定时间时触发
        /// </summary>
        EE_ScaleTimeTrigger = 5,
        
        Unknown,
    }

    public delegate void Delegate_PathScale(Vector3 scale);
    public event Delegate_PathScale EvnPathScale;
    public delegate void Delegate_TimeTrigger(int iHashCode);
    public event Delegate_TimeTrigger EvnTimeTrigger;
    #endregion

    #region MemberVariable
    private Vector3 mStartScale							= Vector3.zero;
    
    private Vector3 mEndScale							= Vector3.zero;
    
    private Vector3 mEvnScale							= Vector3.zero;

    /// <summary>
    /// With the default -1, the switch in Update takes its default branch and leaves the scale
    /// unchanged.
    /// </summary>
    private int mScaleType								= -1;

    private float mScaleTime							= 1.0f;

    private float mScaleSpeed							= 0.0f;

    private float mScaleAddSpeed						= 1.0f;

    private float mLerpPos							    = 0.0f;

    private float mAddScale2						    = 0.0f;

    /// <summary>
    /// Exponent for mode 2. Each step raises it by (int)ScaleSpeed, and StartEffect resets it.
    /// </summary>
    private int mPow                                    = 0;

    private float mAddTime								= 0.0f;

    /// <summary>
    /// Time for EE_ScaleTimeTrigger. Exactly -1 disables the trigger, and the default 0 fires it on
    /// the first step.
    /// </summary>
    private float mTriggerTime							= 0.0f;

    /// <summary>
    /// Gates completion. While it is false, reaching the target only returns, leaving the scale
    /// where it was last set, until the trigger time passes.
    /// </summary>
    private bool mTriggerDone							= false;

    private bool mEffectTimeEventDone					= false;
    #endregion

    #region 属性
    public Vector3 StartScale
    {
        get { return mStartScale; }
        set { mStartScale = value; }
    }

    public Vector3 EndScale
    {
        get { return mEndScale; }
        set { mEndScale = value; }
    }
    public Vector3 EvnScale
    {
        get { return mEvnScale; }
        set { mEvnScale = value; }
    }

    /// <summary>
    /// Scale的类型
    /// </summary>
    public int ScaleType
    {
        get { return mScaleType; }
        set { mScaleType = value; }
    }

    /// <summary>
    /// Scale的所需要的时间
    /// </summary>
    public float ScaleTime
    {
        get { return mScaleTime; }
        set { mScaleTime = value; }
    }

    public float ScaleSpeed
    {
        get { return mScaleSpeed; }
        set { mScaleSpeed = value; }
    }

    public float LerpScale
    {
        get { return mLerpPos; }
        set { mLerpPos = value; }
    }
    #endregion

    #region GameInterface

    /// <summary>
    /// Only keys that are present overwrite their fields, so missing keys keep earlier values. Each
    /// value must be boxed as the exact type cast to (Vector3, int or float); otherwise the
    /// unboxing cast throws InvalidCastException.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        if (parameters.ContainsKey((byte)ScaleEffectParameters.StartScale))
        {
            mStartScale = (Vector3)parameters[(byte)ScaleEffectParameters.StartScale];
        }

        if (parameters.ContainsKey((byte)ScaleEffectParameters.EndScale))
        {
            mEndScale = (Vector3)parameters[(byte)ScaleEffectParameters.EndScale];
        }

        if (parameters.ContainsKey((byte)ScaleEffectParameters.EvnScale))
        {
            mEvnScale = (Vector3)parameters[(byte)ScaleEffectParameters.EvnScale];
        }

        if (parameters.ContainsKey((byte)ScaleEffectParameters.ScaleType))
        {
            mScaleType = (int)parameters[(byte)ScaleEffectParameters.ScaleType];
        }

        if (parameters.ContainsKey((byte)ScaleEffectParameters.ScaleTime))
        {
            mScaleTime = (float)parameters[(byte)ScaleEffectParameters.ScaleTime];
        }

        if (parameters.ContainsKey((byte)ScaleEffectParameters.ScaleSpeed))
        {
            mScaleSpeed = (float)parameters[(byte)ScaleEffectParameters.ScaleSpeed];
        }

        if (parameters.ContainsKey((byte)ScaleEffectParameters.LerpScale))
        {
            mLerpPos = (float)parameters[(byte)ScaleEffectParameters.LerpScale];
        }

        if (parameters.ContainsKey((byte)ScaleEffectParameters.TriggerTime))
        {
            mTriggerTime = (float)parameters[(byte)ScaleEffectParameters.TriggerTime];
        }
    }
    #endregion

    #region Functions

    // Use this for initialization
    void Start()
    {
        if (FightSimulator.GetInstance().DebugLogEnable)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!Active)
        {
            return;
        }
        UpdateEffectTimer();
        // A step runs only when mEffectTimer reaches mEffectUpdateTime. The timer is zeroed only
        // after a step that does not return.
        if (mEffectTimer >= mEffectUpdateTime)
        {
            // Any trigger time other than exactly -1 is compared with t = mDeltaTime + mAddTime
            // using a 0.001 margin.
            if (mTriggerTime != -1.0f)
            {
                // Once the time is reached, linked effects are activated on the first such tick
                // only.
                if (mDeltaTime + mAddTime - mTriggerTime >= 0.001f)
                {
                    if (!mTriggerDone && mDictEvent.ContainsKey((byte)EffectEvent.EE_ScaleTimeTrigger))
                    {
                        List<int> arrLinkEffectIDs = mDictEvent[(byte)EffectEvent.EE_ScaleTimeTrigger];
                        foreach (int id in arrLinkEffectIDs)
                        {
                            if (id != -1)
                            {
                                FightEffectManager.GetInst().ActiveEffect(id);
                            }
                        }
                    }
                    mTriggerDone = true;
                }
                else
                {
                    mTriggerDone = false;
                }
            }
            else
            {
                mTriggerDone = true;
            }

            for (int iId = 0; iId < 1; ++iId )
            {
                switch (ScaleType)
                {
                    case 1:
                        float distance   = Vector3.Distance(StartScale,EndScale);
                        float addSpeed   = 0.0f;
                        if (ScaleTime == 0.0f)
                        {
                            addSpeed    = distance;
                        }
                        else
                        {
                            // Offset is distance * t / ScaleTime. With distance 2, ScaleTime 1 and
                            // t 0.25, addSpeed = 2 / (1 / 0.25) = 0.5. A ScaleTime of 0 jumps the
                            // full distance in one step.
                            addSpeed    = distance/(ScaleTime/(mDeltaTime+mAddTime));
                        }
                            Vector3 oldScale    = EndScale - StartScale;
                            oldScale.Normalize();
                            Vector3 newScale    = StartScale + oldScale*addSpeed;
                            Vector3 newScaleTmp = EndScale - newScale;
                            newScaleTmp.Normalize();
                            // The target counts as passed when the remaining direction points
                            // opposite to the travel direction, using Unity's approximate Vector3
                            // ==. Exactly at the target the remainder normalizes to zero and the
                            // test fails, so completion comes one step later. Equal StartScale and
                            // EndScale finish at once, since both vectors are zero.
                            if (oldScale == newScaleTmp * -1.0f)
                            {
                                if (mTriggerDone)
                                {
                                    // With a positive mEffectTime, EE_ScaleDone is skipped, and
                                    // only the timed event 2 at the end of Update is raised,
                                    // provided the effect is still active when that time passes.
                                    if (mEffectTime <= 0.0f)
                                    {
                                        ActiveEventEffect((int)EffectEvent.EE_ScaleDone);
                                    }
                                    transform.localScale = EndScale;
                                    Active = false;
                                    FightEffectDone(HashCode);
                                }

                                return;
                            }
                        transform.localScale    = newScale;
                        break;
                    case 2:
                        // Moves 2^mPow / mScaleAddSpeed from StartScale along the start-to-end
                        // direction, then adds (int)ScaleSpeed to mPow. With ScaleSpeed 1 the
                        // offsets run 1, 2, 4, 8. A ScaleSpeed below 1 truncates to 0, so the
                        // offset stays 1.
                        mAddScale2              = Mathf.Pow(2.0f,mPow)/mScaleAddSpeed;
                        mPow                    = mPow + (int)ScaleSpeed;
                        Vector3 newScale2       = EndScale - StartScale;
                        newScale2.Normalize();
                        Vector3 oldScale2       = StartScale + newScale2*mAddScale2;
                        // The scale is written before the overshoot test, so while the trigger is
                        // pending the transform stays past EndScale.
                        transform.localScale    = oldScale2;
                        Vector3 oldScaleTmp     = EndScale-oldScale2;
                        oldScaleTmp.Normalize();
                        if (newScale2 == oldScaleTmp * -1.0f)
                        {
                            if (mTriggerDone)
                            {
                                if (mEffectTime <= 0.0f)
                                {
                                    ActiveEventEffect((int)EffectEvent.EE_ScaleDone);
                                }
                                transform.localScale    = EndScale;
                                Active = false;
                                FightEffectDone(HashCode);
                            }

                            return;
                        }
                       break;
                    case 3:
                        // Progress comes from EffectData.FloatData when EffectData is set,
                        // otherwise from LerpScale. Progress 0.5 from (1,1,1) to (3,3,3) gives
                        // distance of about 3.46, an offset of about 1.73 along the unit diagonal,
                        // and a scale of (2,2,2). A negative value returns without stepping, and 1
                        // or more finishes.
                        if (EffectData != null)
                        {
                            mLerpPos = EffectData.FloatData;
                        }
                        if (mLerpPos < 0.0f)
                        {
                            return;
                        }
                        float distance2   = Vector3.Distance(StartScale,EndScale);
                        float scaleAdd    = mLerpPos * distance2;
                        Vector3 normalize = EndScale - StartScale;
                        normalize.Normalize();
                        Vector3 newScale3 = StartScale + normalize * scaleAdd;
                        
                        if (mLerpPos >= 1.0f)
                        {
                            if (FightSimulator.GetInstance().DebugLogEnable)
                            {
                            }
                            if (mTriggerDone)
                            {
                                if (mEffectTime <= 0.0f)
                                {
                                    ActiveEventEffect((int)EffectEvent.EE_ScaleDone);
                                }
                                transform.localScale    = EndScale;
                                Active = false;
                                if (FightSimulator.GetInstance().DebugLogEnable)
                                {
                                }
                                FightEffectDone(mHashCode);
                            }

                            return;
                        }
                        else
                        {
                            transform.localScale    = newScale3;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Steps that return leave the timer at or above the interval, so they are retried on
            // the next frame.
            mEffectTimer = 0.0f;
        }
        if (Active)
        {
            // When mEffectTime is positive, event 2 is raised once when elapsed time passes it,
            // while the effect stays active.
            if (mEffectTime > 0.0f)
            {
                if (!mEffectTimeEventDone && mDeltaTime-mEffectTime >= 0.0001f)
                {
                    ActiveEventEffect(2);
                    mEffectTimeEventDone = true;
                }
            }
        }
    }

    /// <summary>
    /// Clears this class's run state after the base reset, so a reused effect starts mode 2 from an
    /// offset of 1 again and can fire its trigger and timed event again.
    /// </summary>
    public override void StartEffect()
    {
        base.StartEffect();
        mAddTime    = 0.0f;
        mPow        = 0;
        mTriggerDone = false;
        mEffectTimeEventDone = false;
    }
    #endregion
}
