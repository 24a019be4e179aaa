/*
 * Moves its GameObject's local position from StartPos to EndPos in one of three modes chosen by
 * SetParameters: a constant-rate lerp over a set duration, a cubic Bezier over a set time, or
 * motion from an initial speed and acceleration. Update does nothing while inactive and uses its
 * first active frame for setup. After that it advances the base class's scaled timer each frame
 * and places the object. On arrival it deactivates, reports completion and then fires event code
 * 5; passing mMoveTimeout fires event code 4 once.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Assets.Script.Common;
using SanGuo.Common;

public class LinePath : MoveEffect
{
    public enum LinePathParameters : byte
    {
        InitSpeed = 5,
        SpeedAcc,
        LerpMode,
        LineDuration,
        BezierMode,
        BezierTime,
        BezierControlPos_1,
        BezierControlPos_2,
        Unknown,
    }
    /// <summary>
    /// Receives a progress fraction: the clamped Bezier parameter in Bezier mode, or distance
    /// covered over mDistance in acceleration mode; lerp mode never raises it.
    /// </summary>
    public delegate void Delegate_LinePathLerpPosUpdate(float lerpPos);
    public event Delegate_LinePathLerpPosUpdate EvnLerpPosUpdte;
    private float mV0 = 0f;
    private float mA = 0f;
    private bool mLerpMode = false;
    private float m_LinePathDuration = 0f;//到目标的时间
    private bool mBezierMode = false;
    private float mBezierTime = 0f;
    private Vector3 mBezierControlPos_1 = Vector3.zero;
    private Vector3 mBezierControlPos_2 = Vector3.zero;
    private Bezier mBezier;//贝塞尔曲线，包含四个点，两个控制点，一个起始点和一个结束点

    private float mDistance;
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        if (parameters.ContainsKey((byte)LinePathParameters.InitSpeed))
        {
            mV0 = (float)parameters[(byte)LinePathParameters.InitSpeed];
        }

        if(parameters.ContainsKey((byte)LinePathParameters.SpeedAcc))
        {
            mA = (float)parameters[(byte)LinePathParameters.SpeedAcc];
        }

        if(parameters.ContainsKey((byte)LinePathParameters.LerpMode))
        {
            mLerpMode = (bool)parameters[(byte)LinePathParameters.LerpMode];
        }

        if (parameters.ContainsKey((byte)LinePathParameters.BezierMode))
        {
            mBezierMode = (bool)parameters[(byte)LinePathParameters.BezierMode];
        }

        if (parameters.ContainsKey((byte)LinePathParameters.BezierTime))
        {
            mBezierTime = (float)parameters[(byte)LinePathParameters.BezierTime];
        }

        if (parameters.ContainsKey((byte)LinePathParameters.BezierControlPos_1))
        {
            mBezierControlPos_1 = (Vector3)parameters[(byte)LinePathParameters.BezierControlPos_1];
        }

        if (parameters.ContainsKey((byte)LinePathParameters.BezierControlPos_2))
        {
            mBezierControlPos_2 = (Vector3)parameters[(byte)LinePathParameters.BezierControlPos_2];
        }

        if (parameters.ContainsKey((byte)LinePathParameters.LineDuration))
        {
            m_LinePathDuration = (float)parameters[(byte)LinePathParameters.LineDuration];
        }

        // Computed only here from the endpoints as they are after base.SetParameters, so a later
        // change to either endpoint does not update it; lerp speed and progress reports both
        // depend on it.
        mDistance = Vector3.Distance(StartPos, EndPos);
    }

    public override void StartEffect()
    {
        base.StartEffect();
    }
    void Start()
    {

    }

    private bool mIsTimeout = false;
    void Update()
    {
        if (!Active)
        {
            return;
        }

        // mRunOnce comes from the base class and StartEffect does not clear it, so this setup
        // happens on the instance's first active frame only, and the object does not move on that
        // frame.
        if (!mRunOnce)
        {
            mRunOnce = true;

            UpdateRealTimeDelta();

            if (mBezierMode)
            {
                mBezier = new Bezier(StartPos, mBezierControlPos_1, mBezierControlPos_2, EndPos);
            }
        }
        else
        {
            UpdateEffectTimer();

            // A value of -1 or lower disables the timeout; otherwise event 4 fires once the scaled
            // time passes mMoveTimeout by 0.0001, and mIsTimeout limits it to one firing.
            if (mMoveTimeout > -1f)
            {
                if (mDeltaTime - mMoveTimeout >= 0.0001f)
                {
                    if (!mIsTimeout)
                    {
                        ActiveEventEffect(4);
                        mIsTimeout = true;
                    }
                }
            }

            // Lerp mode wins over Bezier mode when both flags are set. A zero duration returns
            // every frame, so the object stays put and never finishes.
            if (mLerpMode)//线性运动  按照时间表示目标位置
            {
                //StartPos+直线方向*时间占比值
                if (m_LinePathDuration == 0)
                {
                    return;
                }

                // lineDirection points from EndPos back to StartPos, so subtracting it moves
                // forward. Example: Start (0,0,0), End (10,0,0), duration 2, elapsed 1 gives
                // (5,0,0); elapsed 2.1 gives (10.5,0,0), whose offset from EndPos normalizes to
                // (1,0,0) = -lineDirection, so it snaps to EndPos and finishes.
                Vector3 lineDirection = StartPos - EndPos;
                lineDirection.Normalize();

                var posSum = StartPos;

                posSum = StartPos - lineDirection * mDistance * (mDeltaTime) / m_LinePathDuration;

                var a = posSum - EndPos;
                a.Normalize();
                if (a == -lineDirection)
                {
                    posSum = EndPos;
                    Active = false;
                    FightEffectDone(mHashCode);
                    //务必放在这里 不能在FightEffectDone前 也不能再激活事件之前
                    ActiveEventEffect(5);
                }

                this.transform.localPosition = posSum;
            }
            else if (mBezierMode)
            {
                // Scaled time over mBezierTime, clamped to 1 so the final frame lands on the
                // curve's end point and ends the move.
                var lerpPartten = (mDeltaTime) / mBezierTime;
                if (lerpPartten > 1)
                {
                    lerpPartten = 1;
                }

                if (EvnLerpPosUpdte != null)
                {
                    EvnLerpPosUpdte(lerpPartten);
                }

                var position = mBezier.GetBezierPos(lerpPartten);

                this.transform.localPosition = position;

                if (lerpPartten >= 1)
                {
                    Active = false;
                    FightEffectDone(mHashCode);
                    //务必放在这里 不能在FightEffectDone前 也不能再激活事件之前
                    ActiveEventEffect(5);
                }
            }
            else
            {
                //ele的移动
                Vector3 posSum = Vector3.zero;

                var lineDistance = EndPos - StartPos;

                // Distance is the average of start and current speed times elapsed time. Example:
                // v0 2, a 1, elapsed 2 gives sucessV 4 and distance (4+2)*2/2 = 6, the same as
                // v0*t + a*t*t/2. Abs keeps the offset pointing toward EndPos even when the
                // formula turns negative.
                var sucessV = mV0 + mA * mDeltaTime;

                var distance = (sucessV + mV0) * mDeltaTime / 2;
                distance = Math.Abs(distance);

                lineDistance.Normalize();

                posSum = StartPos + lineDistance * distance;

                var a = posSum - EndPos;
                a.Normalize();
                // A match means posSum has gone past EndPos along the line, so the object is
                // snapped to EndPos instead.
                if (a == lineDistance)
                {
                    this.transform.localPosition = EndPos;
                    Active = false;
                    FightEffectDone(mHashCode);
                    //务必放在这里 不能在FightEffectDone前 也不能再激活事件之前
                    ActiveEventEffect(5);

                }
                else
                {
                    this.transform.localPosition = posSum;
                }
                if (EvnLerpPosUpdte != null)
                {
                    // Measured from the unsnapped posSum, so on the finishing frame the reported
                    // fraction can be above 1.
                    var distanceTemp = Vector3.Distance(StartPos, posSum);
                    EvnLerpPosUpdte(distanceTemp / mDistance);
                }
            }
        }
    }
}
