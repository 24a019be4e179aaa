/*
 * Moves the object's local position in a straight line from StartPos toward EndPos, once per
 * update tick of the base timer. There are two modes. In lerp mode, a path fraction grows by the
 * current speed on each tick. In the other mode, the distance is the current speed times the
 * elapsed time. In both modes, the speed grows by the acceleration on each tick. Once a computed
 * point passes EndPos, the object snaps to EndPos, the effect deactivates and reports done, and
 * EE_StopMove is raised only when mEffectTime is not positive.
 */
using System.Collections.Generic;
using UnityEngine;


public class NormalPathEffect : MoveEffect
{
    public enum NormalPathEffectParameters : byte
    {
        MoveTime = 5,
        InitSpeed = 6,
        SpeedAcc = 7,
        SupportLerp = 8,
        Unknown
    }

    private float mMoveTime;
    private float mCurrentSpeed = 0.0f;
    private float mSpeedAcc;
    bool mSupportLerp = false;
    public delegate void Delegate_PathPosUpdate(float lerpPos);
    public event Delegate_PathPosUpdate EvnLerpPosUpdte;
    float mUpdateCount;
    /// <summary>
    /// Fraction of the path already covered: 0 is StartPos and 1 is EndPos. It is reset in Start.
    /// </summary>
    private float mCurrentLerpPos = 0;

    float mAddTime = 0.0f;

    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);
        if (parameters.ContainsKey((byte)NormalPathEffectParameters.MoveTime))
        {
            mMoveTime = (float)parameters[(byte)NormalPathEffectParameters.MoveTime];
        }

        if (parameters.ContainsKey((byte)NormalPathEffectParameters.InitSpeed))
        {
            mCurrentSpeed = (float)parameters[(byte)NormalPathEffectParameters.InitSpeed];
        }

        if (parameters.ContainsKey((byte)NormalPathEffectParameters.SpeedAcc))
        {
            mSpeedAcc = (float)parameters[(byte)NormalPathEffectParameters.SpeedAcc];
        }

        if (parameters.ContainsKey((byte)NormalPathEffectParameters.SupportLerp))
        {
            mSupportLerp = (bool)parameters[(byte)NormalPathEffectParameters.SupportLerp];

        }
    }

    public override void StartEffect()
    {
        // mAddTime is cleared before the base start, so each run measures distance from zero extra
        // time.
        mAddTime = 0;
        base.StartEffect();
    }

    void Start()
    {
        // A start of (-1,-1,-1) is read as "begin where the object already is". This check runs
        // only in Start.
        if (StartPos.x == -1)
        {
            if (StartPos.y == -1)
            {
                if (StartPos.z == -1)
                {
                    StartPos = transform.localPosition;
                }
            }
        }

        mCurrentLerpPos = 0;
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
            // If StartPos equals EndPos, dir and checkDir are both zero vectors, so the overshoot
            // test matches on the first tick and the move ends at once.
            float allDistance = Vector3.Distance(StartPos, EndPos);
            Vector3 dir = EndPos - StartPos;
            dir.Normalize();

            if (mSupportLerp)
            {

                Vector3 tmpPos = StartPos + dir * allDistance * mCurrentLerpPos;
                Vector3 checkDir = EndPos - tmpPos;
                checkDir.Normalize();
                // checkDir points back along -dir only once tmpPos lies beyond EndPos. For
                // example, with start (0,0,0), end (10,0,0) and fraction 1.2, tmpPos is (12,0,0),
                // checkDir is (-1,0,0), and the object snaps to (10,0,0).
                if (checkDir * (-1) == dir)
                {
                    this.transform.localPosition = EndPos;
                    tmpPos = EndPos;

                    if (mEffectTime <= 0)
                    {
                        ActiveEventEffect((int)EffectEvent.EE_StopMove);
                    }
                    Active = false;
                    FightEffectDone(mHashCode);
                    return;
                }
                else
                {
                    // The position uses the fraction from before this step, so the first tick
                    // places the object exactly at StartPos. The speed is a fraction per tick, not
                    // per second.
                    mCurrentLerpPos += mCurrentSpeed;
                    this.transform.localPosition = tmpPos;
                }

                // The acceleration is added once per tick, after the move, so it takes effect on
                // the next tick.
                mCurrentSpeed += mSpeedAcc;

                if (EvnLerpPosUpdte != null)
                {
                    // Listeners receive the fraction after it has advanced, which is one step
                    // ahead of the position just set.
                    EvnLerpPosUpdte(mCurrentLerpPos);
                }
            }
            else
            {
                // Here the distance is speed times total elapsed time. For example, speed 5 and
                // elapsed 2 put the object 10 units along dir. Because the speed also grows each
                // tick, a nonzero acceleration scales the whole elapsed time, not only the latest
                // tick.
                Vector3 tmpPos = StartPos + dir * mCurrentSpeed * (mDeltaTime + mAddTime);
                Vector3 checkDir = EndPos - tmpPos;
                checkDir.Normalize();
                if (checkDir * (-1) == dir)
                {

                    this.transform.localPosition = EndPos;
                    tmpPos = EndPos;
                    if (mEffectTime <= 0)
                    {
                        ActiveEventEffect((int)EffectEvent.EE_StopMove);
                    }
                    Active = false;
                    FightEffectDone(mHashCode);
                    return;
                }
                else
                {
                    this.transform.localPosition = tmpPos;
                }

                mCurrentSpeed += mSpeedAcc;
            }

            // The tick timer is reset only while the move continues; the finishing branches return
            // before this line.
            mEffectTimer = 0.0f;
        }

        // mTimeout makes EE_Timeout fire only once per effect, even though this check runs every
        // frame after the timeout passes.
        if (Active && mMoveTimeout > 0 && (mDeltaTime - mMoveTimeout) >= 0.0001f)
        {
            if (!mTimeout)
            {
                ActiveEventEffect((int)EffectEvent.EE_Timeout);
                mTimeout = true;
            }
        }
    }
}
