/*
 * Rotates the object on each base-timer tick, either about its own axis mAxis or around the world
 * origin about -Vector3.forward. The angle comes from one of two sources: in lerp mode it is a
 * fraction from EffectData.FloatData, otherwise it is elapsed time over mDuration. Each tick first
 * undoes the previous tick's angle and then applies the new total, so the net rotation always
 * equals the current total. When the rotation completes, the effect deactivates, reports done and
 * raises EE_EffectTimeout.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateEffect : FightEffectBase
{
    public enum RotateEffectParameters : byte
    {
        Duration = 2,
        RotateAngle = 3,
        EventAngle = 4,
        SupportLerp = 5,
        Axis = 6,
        SelfRotate = 7,
        Direction = 8,
        RotateSpeed = 9,
        Unknown
    }

    public enum EffectEvent
    {
        EE_RotateEvent = 3,
        Unknown
    }

    float mDuration = -1.0f;

    float mRotateAngle = 0;
    float mRotateValue = 1.0f;
    float mEventAngle = 0;
    bool mSupportLerp = false;

    float mCurrentRotateAngle = 0;

    Vector3 mAxis = Vector3.zero;

    bool mSelfRotate = false;

    /// <summary>
    /// Holds the negated angle applied on the last tick, so that the next tick can undo it first.
    /// It starts at 0.
    /// </summary>
    float mLastRotateValue = 0.0f;

    /// <summary>
    /// Sign multiplier for the angle; for example, -1 turns the other way.
    /// </summary>
    float mDirection = 1f;

    float mRotateSpeed = 1f;

    float mAddTime = 0.0f;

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
            if (mSelfRotate)
            {
                if (mSupportLerp)
                {
                    // A FloatData of -1 means no value yet, so nothing rotates this tick.
                    if (EffectData != null && EffectData.FloatData != -1.0f)
                    {
                        float currentValue = EffectData.FloatData;
                        // The lerp value is clamped to 1, and the effect ends once it reaches 1.
                        if (currentValue - 1.0f >= 0.0001f)
                        {
                            currentValue = 1.0f;
                        }

                        float rotateValue = mRotateAngle * currentValue * mDirection;

                        // Undo, then apply. For example, if last tick applied 30 and this tick
                        // needs 45, the object turns -30 and then +45, a net 45 from its starting
                        // rotation.
                        transform.Rotate(mAxis, mLastRotateValue);
                        transform.Rotate(mAxis, rotateValue);
                        mLastRotateValue = rotateValue * (-1.0f);

                        // The effect ends when the fraction reaches 1, within 0.0001.
                        if (1.0f - currentValue <= 0.0001f)
                        {
                            Active = false;
                            FightEffectDone(mHashCode);
                            ActiveEventEffect((int)FightEffectBase.EffectEvent.EE_EffectTimeout);
                            return;
                        }
                    }
                }
                else
                {
                    // The angle grows linearly with time. For example, angle 90, duration 2,
                    // elapsed 1, speed 1 and direction -1 give -45.
                    float newRotateValue = (mRotateAngle / mDuration) * (mDeltaTime + mAddTime) * mRotateSpeed * mDirection;

                    // The angle is clamped to the full angle, keeping its sign; this compares
                    // against Abs, so mRotateAngle is expected to be non-negative.
                    if (Mathf.Abs(newRotateValue) - mRotateAngle >= 0.0001f)
                    {
                        newRotateValue = mRotateAngle * mDirection;
                    }

                    transform.Rotate(mAxis, mLastRotateValue);
                    transform.Rotate(mAxis, newRotateValue);
                    mLastRotateValue = newRotateValue * (-1.0f);

                    // The effect ends once elapsed time passes mDuration by 0.01, or the angle
                    // comes within 0.01 of the full angle. For example, with speed 2 and a
                    // 90-degree turn over 2 seconds, it ends after 1 second.
                    if (mDeltaTime + mAddTime - mDuration >= 0.01f || mRotateAngle - Mathf.Abs(newRotateValue) <= 0.01f)
                    {
                        Active = false;
                        FightEffectDone(mHashCode);
                        ActiveEventEffect((int)FightEffectBase.EffectEvent.EE_EffectTimeout);
                        return;
                    }
                }
            }
            else
            {
                if (mSupportLerp)
                {
                    if (EffectData != null && EffectData.FloatData != -1.0f)
                    {
                        float currentValue = EffectData.FloatData;
                        if (currentValue - 1.0f >= 0.0001f)
                        {
                            currentValue = 1.0f;
                        }

                        float rotateValue = mRotateAngle * currentValue * mDirection;

                        // The orbit is around the world origin about -Vector3.forward; mAxis is
                        // not used in this mode.
                        transform.RotateAround(Vector3.zero, -Vector3.forward, mLastRotateValue);
                        transform.RotateAround(Vector3.zero, -Vector3.forward, rotateValue);
                        mLastRotateValue = rotateValue * (-1.0f);

                        if (1.0f - currentValue <= 0.0001f)
                        {
                            Active = false;
                            FightEffectDone(mHashCode);
                            ActiveEventEffect((int)FightEffectBase.EffectEvent.EE_EffectTimeout);
                            return;
                        }
                    }
                }
                else
                {
                    // Same timing as the self-rotation branch; only the way the angle is applied
                    // differs.
                    float newRotateValue = (mRotateAngle / mDuration) * (mDeltaTime + mAddTime) * mRotateSpeed * mDirection;

                    if (Mathf.Abs(newRotateValue) - mRotateAngle >= 0.0001f)
                    {
                        newRotateValue = mRotateAngle * mDirection;
                    }

                    transform.RotateAround(Vector3.zero, -Vector3.forward, mLastRotateValue);
                    transform.RotateAround(Vector3.zero, -Vector3.forward, newRotateValue);
                    mLastRotateValue = newRotateValue * (-1.0f);

                    if (mDeltaTime + mAddTime - mDuration >= 0.01f || mRotateAngle - Mathf.Abs(newRotateValue) <= 0.01f)
                    {
                        Active = false;
                        FightEffectDone(mHashCode);
                        ActiveEventEffect((int)FightEffectBase.EffectEvent.EE_EffectTimeout);
                        return;
                    }
                }
            }

            // Reached only while the rotation continues; the finishing branches return before this
            // line.
            mEffectTimer = 0.0f;
        }

        // Nothing marks this event as sent, so it can repeat on every frame after mEffectTime.
        if (Active && mEffectTime > 0 && (mDeltaTime - mEffectTime) >= 0.0001f)
        {
            ActiveEventEffect((int)FightEffectBase.EffectEvent.EE_EffectTimeout);
        }
    }

    /// <summary>
    /// Every key is optional, and values are unboxed with direct casts. Axis defaults to zero, so
    /// it must be set for self-rotation.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);
        if (parameters.ContainsKey((byte)RotateEffectParameters.Duration))
        {
            mDuration = (float)parameters[(byte)RotateEffectParameters.Duration];
        }

        if (parameters.ContainsKey((byte)RotateEffectParameters.RotateAngle))
        {
            mRotateAngle = (float)parameters[(byte)RotateEffectParameters.RotateAngle];
        }

        if (parameters.ContainsKey((byte)RotateEffectParameters.EventAngle))
        {
            mEventAngle = (float)parameters[(byte)RotateEffectParameters.EventAngle];
        }

        if (parameters.ContainsKey((byte)RotateEffectParameters.SupportLerp))
        {
            mSupportLerp = (bool)parameters[(byte)RotateEffectParameters.SupportLerp];
        }
      
        if (parameters.ContainsKey((byte)RotateEffectParameters.Axis))
        {
            mAxis = (Vector3)parameters[(byte)RotateEffectParameters.Axis];
        }

        if (parameters.ContainsKey((byte)RotateEffectParameters.SelfRotate))
        {
            mSelfRotate = (bool)parameters[(byte)RotateEffectParameters.SelfRotate];
        }

        if (parameters.ContainsKey((byte)RotateEffectParameters.Duration))
        {
            mDuration = (float)parameters[(byte)RotateEffectParameters.Duration];
        }

        if (parameters.ContainsKey((byte)RotateEffectParameters.Direction))
        {
            mDirection = (float)parameters[(byte)RotateEffectParameters.Direction];
        }

        if (parameters.ContainsKey((byte)RotateEffectParameters.RotateSpeed))
        {
            mRotateSpeed = (float)parameters[(byte)RotateEffectParameters.RotateSpeed];
        }
      
    }

    /// <summary>
    /// Reset after the base start, so each run measures time from zero extra time.
    /// </summary>
    public override void StartEffect()
    {
        base.StartEffect();
        mCurrentRotateAngle = 0;
        mAddTime = 0.0f;
    }
}
