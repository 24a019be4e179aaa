/*
 * Holds the start point, end point and move timeout shared by moving effects. SetParameters lets
 * the base class read its own keys first, then fills these fields; a key that is absent leaves the
 * field at its current value.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveEffect : FightEffectBase
{
    public enum MoveEffectParameters : byte
    {
        StartPos = 2,
        EndPos = 3,
        MoveTimeout = 4,
        Unknown
    }

    public enum EffectEvent
    {
        EE_StartMove = 3,
        EE_Timeout = 4,
        EE_StopMove = 5,
        Unknown
    }

    public Vector3 mPosStart = Vector3.zero;
    Vector3 mPosEnd = Vector3.zero;

    /// <summary>
    /// A value of -1 means no move timeout, because NormalPathEffect only checks the timeout when
    /// it is above zero.
    /// </summary>
    protected float mMoveTimeout = -1.0f;
    public Vector3 StartPos
    {
        set { mPosStart = value; }
        get { return mPosStart; }
    }

    public Vector3 EndPos
    {
        set { mPosEnd = value; }
        get { return mPosEnd; }
    }

    /// <summary>
    /// Each value is unboxed with a direct cast, so an entry of the wrong type (for example a
    /// double under MoveTimeout) throws InvalidCastException.
    /// </summary>
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);
        if (parameters.ContainsKey((byte)MoveEffectParameters.StartPos))
        {
            mPosStart = (Vector3)parameters[(byte)MoveEffectParameters.StartPos];
        }

        if (parameters.ContainsKey((byte)MoveEffectParameters.EndPos))
        {
            mPosEnd = (Vector3)parameters[(byte)MoveEffectParameters.EndPos];
        }

        if (parameters.ContainsKey((byte)MoveEffectParameters.MoveTimeout))
        {
            mMoveTimeout = (float)parameters[(byte)MoveEffectParameters.MoveTimeout];
        }
    }
}
