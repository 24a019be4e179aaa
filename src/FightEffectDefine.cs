/*
 * Defines fight effects that take their settings from a byte-keyed parameter dictionary and are
 * then driven frame by frame. Each SetParameters first passes the dictionary to the base class,
 * then reads its own keys. StartEffect begins the effect. Update does nothing until Active is set,
 * then advances the shared effect timer and does one step each time mEffectTimer reaches
 * mEffectUpdateTime. Effects finish by calling FightEffectDone with their hash code, and some
 * start chained effects through ActiveEventEffect or FightEffectManager. The effects fade child
 * widget alpha, play a clip on a target, dash to a point and back, shake around a point, or follow
 * a Bezier path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;

public class AlphaTestEffect : FightEffectBase
{
    public enum AlphaTestEffectParameters : byte
    {
        StartAlpha = 2,
        StopAlpha,
        AlphaSpeed,
        AlphaSpeedAdd,

        Unknown = 6
    }

    private float mStartAlpha = 0f;
    private float mStopAlpha = 0f;
    private float mAlphaSpeed = 0f;
    private float mAlphaSpeedAdd = 0f;

    private float fStrength = 0;

    ArrayList UIWidgets = new ArrayList();
    private bool mIns = true;

    public float StartAlpha
    {
        get
        {
            return mStartAlpha;
        }
        set
        {
            mStartAlpha = value;
        }
    }
    public float StopAlpha
    {
        get
        {
            return mStopAlpha;
        }
        set
        {
            mStopAlpha = value;
        }
    }
    public float AlphaSpeed
    {
        get
        {
            return mAlphaSpeed;
        }
        set
        {
            mAlphaSpeed = value;
        }
    }
    public float AlphaSpeedAdd
    {
        get
        {
            return mAlphaSpeedAdd;
        }
        set
        {
            mAlphaSpeedAdd = value;
        }
    }

    /// <summary>
    /// Each key is optional here, so a missing one keeps the current value. A value that is present
    /// must be a boxed float, because unboxing a boxed double or int throws InvalidCastException.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        if (parameters.ContainsKey((byte)AlphaTestEffectParameters.StartAlpha))
        {
            mStartAlpha = (float)(parameters[(byte)AlphaTestEffectParameters.StartAlpha]);
        }
        if (parameters.ContainsKey((byte)AlphaTestEffectParameters.StopAlpha))
        {
            mStopAlpha = (float)(parameters[(byte)AlphaTestEffectParameters.StopAlpha]);
        }
        if (parameters.ContainsKey((byte)AlphaTestEffectParameters.AlphaSpeed))
        {
            mAlphaSpeed = (float)(parameters[(byte)AlphaTestEffectParameters.AlphaSpeed]);
        }
        if (parameters.ContainsKey((byte)AlphaTestEffectParameters.AlphaSpeedAdd))
        {
            mAlphaSpeedAdd = (float)(parameters[(byte)AlphaTestEffectParameters.AlphaSpeedAdd]);
        }
    }

    void Start()
    {

    }

    void Update()
    {       
        if (!Active)
        {
            return;
        }
        
        UpdateEffectTimer();

        if (mEffectTimer >= mEffectUpdateTime)
        {
            // Child widgets are collected only once, on the first tick, so widgets added later are
            // not faded.
            if (mIns)
            {
                UIWidget[] comps = GetComponentsInChildren<UIWidget>();

                foreach (UIWidget widget in comps)
                {
                    UIWidgets.Add(widget);
                }

                mIns = false;
            }


            // mStartAlpha is overwritten on each tick and serves as the current alpha. SpringLerp
            // moves it toward StopAlpha with strength AlphaSpeed plus AlphaSpeedAdd over the
            // elapsed mEffectTimer.
            fStrength = mAlphaSpeed + mAlphaSpeedAdd;

            mStartAlpha = NGUIMath.SpringLerp(mStartAlpha, StopAlpha, fStrength, mEffectTimer);

            bool bDone = false;
            // The effect ends here only near 0 or 1. A fade from 1 to a StopAlpha of 0 finishes
            // once alpha falls to 0.001. A StopAlpha such as 0.5 never meets this test and relies
            // on the fixed-time check below.
            if (mStartAlpha <= 0.001f || mStartAlpha >= 0.99f)
            {               
                bDone = true;
            }
            for (int i = 0; i < UIWidgets.Count; i++)
            {
                UIWidget widget = UIWidgets[i] as UIWidget;
                widget.alpha = mStartAlpha;
            }
           
            if (bDone)
            {               
                if (mDictEvent.ContainsKey((byte)EVENT_TYPE.ET_ONDONE))
                {
                    List<int> effectIDs = mDictEvent[(byte)EVENT_TYPE.ET_ONDONE];

                    foreach (int effectId in effectIDs)
                    {
                        // Starts the chained effects listed for ET_ONDONE and skips the invalid-id
                        // placeholder.
                        if (effectId != (int)FIGHT_EFFECT_BASE_TYPE.FIGHT_EFFECT_INVALID_ID)
                        {
                            FightEffectManager.GetInst().ActiveEffect(effectId);
                        }
                    }
                }

                Active = false;
                FightEffectDone(HashCode);

                return;
            }
       
            mEffectTimer = 0f;
        }
        // This is a separate fixed-time end. Once mDeltaTime exceeds a positive mEffectTime, the
        // ET_ONDONE_FIXED effects fire and the effect reports done.
        if (Active && mEffectTime > 0f
              && mDeltaTime - mEffectTime >= 0.0001f)
        {
            ActiveEventEffect((int)EVENT_TYPE.ET_ONDONE_FIXED);
            FightEffectDone(HashCode);
        }
    }
}
public class AnimationEffect : FightEffectBase
{

    public enum AnimationParameters : byte
    {
        AnimationName = 2,
        OnKeyFrame,
        OnFinish,
        TargetParent,

        Unknown = 6,
    }

    private string m_szAniName = string.Empty;
    private GameObject m_targetParent = null;


    public delegate void Delegate_KeyFrame(AnimationEvent et);


    public event Delegate_KeyFrame Evn_KeyFram;

    /// <summary>
    /// Only the name and target keys are read. If the name key is missing, m_szAniName stays empty.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);
        if (parameters.ContainsKey((byte)AnimationParameters.AnimationName))
        {
            m_szAniName = (string)(parameters[(byte)AnimationParameters.AnimationName]);
        }
        if (parameters.ContainsKey((byte)AnimationParameters.TargetParent))
        {
            m_targetParent = (GameObject)(parameters[(byte)AnimationParameters.TargetParent]);
        }
    }

    public override void StartEffect()
    {
        base.StartEffect();

        // Loads the clip by resource path. Nothing plays unless a target with an Animation
        // component was supplied.
        AnimationClip ac = Resources.Load(m_szAniName) as AnimationClip;

        if( m_targetParent!=null )
        {
            Animation animation = m_targetParent.GetComponent<Animation>();
            if (animation != null)
            {
                // The clip is added once under its own name, so repeated starts reuse it.
                if (animation.GetClip(ac.name) == null)
                {
                    animation.AddClip(ac, ac.name);
                }
                AnimationState state = animation[ac.name];
                if (state != null)
                {
                    state.enabled = true;
                    // Sets the state to enabled at speed 1 before Play, overriding any speed left
                    // from earlier playback.
                    state.speed = 1;
                }
                animation.Play(ac.name);
            }
        }       
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Unity calls this by name for animation events named OnKeyFrame, and the event is passed on
    /// to subscribers.
    /// </summary>
    void OnKeyFrame(AnimationEvent et)
    {
        if (Evn_KeyFram != null)
        {
            Evn_KeyFram(et);
        }
    }

    /// <summary>
    /// Called by an animation event; reports this effect done.
    /// </summary>
    void OnAnimationFinish()
    {
        FightEffectDone(mHashCode);
    }

    public void registerKeyFrame(Delegate_KeyFrame keyFrame)
    {
        // This assignment replaces all existing subscribers with this one handler.
        Evn_KeyFram = keyFrame;
    }
}

public class AttackEffect : MoveEffect
{
    public enum AttackEffectParameters : byte
    {
        FightTimeIn = 5,
        FightTimeOut = 6,
        Speed = 7,
        SpeedAcc = 8,
        TargetObject = 9,

        Unknown = 10,
    }

    private bool mTimeInIsDone = false;

    private float mSpeedAcc = 0.0f;
    private float mSpeed = 0.0f;

    private float mFightTimeIn = 3.0f;
    private float mFightTimeOut = 5.0f;

    private Vector3 mSpeedDir = Vector3.zero;

    private GameObject mTargetObject;

    public AttackEffect(float timeIn, float timeOut)
    {
        mFightTimeIn = timeIn;
        mFightTimeOut = timeOut;
    }

    /// <summary>
    /// All five keys are required. A missing key throws KeyNotFoundException from the indexer.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        mFightTimeIn = (float)parameters[(byte)AttackEffectParameters.FightTimeIn];
        mFightTimeOut = (float)parameters[(byte)AttackEffectParameters.FightTimeOut];
        mSpeed = (float)parameters[(byte)AttackEffectParameters.Speed];
        mSpeedAcc = (float)parameters[(byte)AttackEffectParameters.SpeedAcc];
        this.mTargetObject = (GameObject)parameters[(byte)AttackEffectParameters.TargetObject];
    }

    void Start()
    {
        mTimeInIsDone = false;
        UpdateRealTimeDelta();
        mEffectTimer = 0f;

        // The dash direction is a unit vector from StartPos to EndPos. It is used outward and,
        // negated, on the way back.
        mSpeedDir = EndPos - StartPos;
        mSpeedDir.Normalize();

        transform.localPosition = StartPos;
    }

    void Update()
    {
       if( !Active )
       {
           return;
       }

       UpdateEffectTimer();

       if( mEffectTimer >= mEffectUpdateTime )
       {
            mEffectTimer = 0f;

            // Runs FightEffectSpeedScale sub-steps per tick, so a larger scale moves the effect
            // further per tick.
            for( int i = 0 ; i < FightEffectManager.GetInst().FightEffectSpeedScale ; i ++ )
            {
                if (!mTimeInIsDone)
                {
                    Vector3 curPos = transform.localPosition;
                    transform.localPosition = curPos + mSpeedDir * mSpeed;

                    Vector3 checkDir = EndPos - transform.localPosition;
                    checkDir.Normalize();

                    // Overshoot test: once a step carries the effect past EndPos, the vector to
                    // EndPos points the other way and no longer matches mSpeedDir, which ends the
                    // outward phase.
                    if (checkDir != mSpeedDir)
                    {
                        mTimeInIsDone = true;
                        mEffectTimer = 0f;

                        mSpeed = 0.4f;
                    }

                    // Speed grows on each step, and after the first step the acceleration becomes
                    // 1.5. Example: mSpeed 2 and mSpeedAcc 0.5 give steps of 2, 2.5, 4 and 5.5.
                    mSpeed = mSpeed + mSpeedAcc;

                    mSpeedAcc = 1.5f;
                }
                else if (mTimeInIsDone)
                {
                    Vector3 curPos = transform.localPosition;
                    // The return trip moves a fixed 5 units per sub-step toward StartPos. Passing
                    // StartPos snaps the effect back to it and ends the effect.
                    transform.localPosition = curPos - mSpeedDir * 5;

                    Vector3 checkDir = StartPos - transform.localPosition;
                    checkDir.Normalize();

                    if (checkDir != -mSpeedDir)
                    {
                        transform.localPosition = StartPos;
                        Active = false;
                        FightEffectDone(mHashCode);

                        return;
                    }
                }
            }
        }
    }

    public override void StartEffect()
    {
        base.StartEffect();
    }
}

public class BeatenEffect : MoveEffect
{
    public enum BeatenEffectParameters : byte
    {
        Duration = 5,

        QuakeRate,
        QuakeSpeed,

        QuakeDirection,

        QuakeSize,
        QuakeDecreaseValue,


        Unknown = 11,
    }

    private float mDuration = 0f;
    private float mDurationTimer = 0f;
    private float mQuakeRate = 1f;
    private float mQuakeSpeed = 0.7f;
    private Vector3 mQuakeDirection = new Vector3(1f, 0f, 0f);
    private float mCurrentQuakeSize = 0f;
    private float mQuakeSize = 3f;
    private float mQuakeDecreaseValue = 0.1f;

    private Vector3 mCurrentDir = Vector3.zero;
    private Vector3 mOldDir = Vector3.zero;

    private Vector3 mOriginalPos = Vector3.zero;
    private Vector3 mCurrentTargetPos = Vector3.zero;

    public BeatenEffect()
    {
        
    }

    /// <summary>
    /// All six keys are required. QuakeDirection must be a boxed Vector3 and the other values boxed
    /// floats.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);
        
        mDuration = (float)parameters[(byte)BeatenEffectParameters.Duration];        
        mQuakeRate = (float)parameters[(byte)BeatenEffectParameters.QuakeRate];
        mQuakeSpeed = (float)parameters[(byte)BeatenEffectParameters.QuakeSpeed];
        mQuakeDirection = (Vector3)parameters[(byte)BeatenEffectParameters.QuakeDirection];
        mQuakeSize = (float)parameters[(byte)BeatenEffectParameters.QuakeSize];
        mQuakeDecreaseValue = (float)parameters[(byte)BeatenEffectParameters.QuakeDecreaseValue];
    }

    void Start()
    {
    }

    void Update()
    {
        if( !Active )
        {
            return;
        }

        float deltaTime = UpdateEffectTimer();

        mDurationTimer += deltaTime;


        if (mEffectTimer >= mEffectUpdateTime)
        {
            mEffectTimer = 0f;

            for( int i = 0 ; i < FightEffectManager.GetInst().FightEffectSpeedScale ; i ++ )
            {
                // Each sub-step moves mQuakeSpeed times the current direction. The direction is
                // not normalized, so a longer QuakeDirection gives bigger steps.
                Vector3 pos = transform.localPosition + mCurrentDir * mQuakeSpeed;

                Vector3 target = mCurrentTargetPos - pos;
                target.Normalize();

                transform.localPosition = pos;

                // A target vector that points against the motion means the target was passed.
                // Example: origin x 0, direction (1,0,0), size 3, speed 0.7 give positions 0.7,
                // 1.4, 2.1, 2.8 and 3.5. At 3.5 the direction flips, the size drops to 2.9 with a
                // decrease of 0.1, and the next target is x −2.9.
                if (target == -mCurrentDir.normalized)
                {                    
                    mCurrentDir *= -1f;
                    mCurrentQuakeSize = mCurrentQuakeSize - mQuakeDecreaseValue;

                    mCurrentTargetPos = mOriginalPos + mCurrentDir * mCurrentQuakeSize;
                }
            }
        }

        // The effect ends once mDuration is exceeded by 0.01 or the swing size has shrunk to 0.01.
        // With size 3 and decrease 0.1, the second case takes about 30 reversals.
        if (mDurationTimer-mDuration>=0.01f||mCurrentQuakeSize<=0.01f)
        {
            Active = false;
            FightEffectDone(mHashCode);
        }

        if (Active && mEffectTime > 0f
            && mDeltaTime - mEffectTime >= 0.0001f)
        {
            ActiveEventEffect((int)EVENT_TYPE.ET_ONDONE_FIXED);
        }
    }

    public override void StartEffect()
    {
        mDurationTimer = 0f;

        mCurrentDir = mQuakeDirection;
        mCurrentQuakeSize = mQuakeSize;

        mOldDir = mQuakeDirection;

        // The shake is centred on wherever the object sits at start, so its position must be set
        // before StartEffect is called.
        mOriginalPos = transform.localPosition;
        mCurrentTargetPos = mOriginalPos + mCurrentDir*mQuakeSize;

        base.StartEffect();
    }
}

public class BezierPathEffect : MoveEffect
{
    public enum BezierPathEffectParameters : byte
    {
        IncreaseValue = 5,

        ControlPosLeft,
        ControlPosRight,

        Unknown = 8,
    }

    public delegate void Delegate_PathPosUpdate(float lerpPos);
    public event Delegate_PathPosUpdate EvnLerpPosUpdte;

    private Bezier mBezier = null;
    private float mCurrentLerpPos = 0f;

    private Vector3 mControlPosLeft = Vector3.zero;
    private Vector3 mControlPosRight = Vector3.zero;

    private float mIncreaseValue = 0.01f;

    public override void StartEffect()
    {
        mCurrentLerpPos = 0f;
        base.StartEffect();

        // The path is built after base.StartEffect, from StartPos, the two control points and
        // EndPos.
        mBezier = new Bezier(StartPos, mControlPosLeft, mControlPosRight, EndPos);
    }

    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);
        mIncreaseValue = (float)parameters[(byte)BezierPathEffectParameters.IncreaseValue];
        mControlPosLeft = (Vector3)parameters[(byte)BezierPathEffectParameters.ControlPosLeft];
        mControlPosRight = (Vector3)parameters[(byte)BezierPathEffectParameters.ControlPosRight];
    }

    void Start()
    {

    }

    void Update()
    {
        if (!Active)
        {
            return;
        }


        UpdateEffectTimer();

        float deltaTime = UpdateRealTimeDelta();

        if (mEffectTimer >= mEffectUpdateTime)
        {            
            mEffectTimer = 0f;

            for( int i = 0 ; i < 1 ; i ++ )
            {
                // The 0.001 tolerance still lets a lerp position of about 1 be drawn. Example:
                // with mIncreaseValue 0.01, points 0, 0.01 … 1.0 are placed over 101 ticks, and
                // then 1.01 takes the else branch.
                if (mCurrentLerpPos - 1f < 0.001f)
                {
                    transform.localPosition = mBezier.GetBezierPos(mCurrentLerpPos);

                    mCurrentLerpPos += mIncreaseValue;

                    if (EvnLerpPosUpdte != null)
                    {
                        // Listeners receive the position after the increase, one step ahead of the
                        // point just placed.
                        EvnLerpPosUpdte(mCurrentLerpPos);
                    }
                }
                else
                {
                    transform.localPosition = EndPos;

                    // The ET_ONTIMEOUTDONE effects fire at the end of the path only when no fixed
                    // effect time is set.
                    if( mEffectTime <= 0f )
                    {
                        ActiveEventEffect((int)EVENT_TYPE.ET_ONTIMEOUTDONE);
                    }                    

                    FightEffectDone(mHashCode);

                    return;
                }
            }           
        }

        if (Active && mEffectTime > 0f
              && mDeltaTime - mEffectTime >= 0.0001f)
        {
            ActiveEventEffect((int)EVENT_TYPE.ET_ONDONE_FIXED);
        }
    }
}
