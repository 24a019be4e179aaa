/*
 * Fight effect that only waits. On timer steps, once t = mDeltaTime + mAddTime exceeds the
 * WaitTime parameter, it raises EE_TimeOut (unless mEffectTime is positive), deactivates and
 * reports FightEffectDone.
 */
using UnityEngine;
using System.Collections.Generic;

/**
* @brief Wait效果
*/
public class WaitEffect : FightEffectBase
{
    #region NestedType
    public enum WaitEffectParameters:byte
    {
        WaitTime = 2,

        Unknown,
    }

    public enum EffectEvent
    {
        EE_TimeOut = 3,
        
        Unknown,
    }
    #endregion

    #region MemberVariable
    private float mWaitTime							= 0.0f;
    private float mAddTime                         = 0.0f;
    #endregion

    #region 属性
    #endregion

    #region GameInterface

    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        // Read without a ContainsKey check, so the dictionary must hold key 2 as a boxed float, or
        // a KeyNotFoundException or InvalidCastException is thrown.
        mWaitTime = (float)parameters[(byte)WaitEffectParameters.WaitTime];
    }
    #endregion

    #region Functions

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!Active)
        {
            return;
        }

        UpdateEffectTimer();
        if (mEffectTimer >= mEffectUpdateTime)
        {
            if (mDeltaTime + mAddTime - mWaitTime >=  0.0001f)
            {
                if (mEffectTime <= 0.0f)
                {
                    ActiveEventEffect((int)EffectEvent.EE_TimeOut);
                }
                Active = false;
                FightEffectDone(mHashCode);
                return;
            }
            mEffectTimer = 0.0f;
        }
        if (Active)
        {
            if (mEffectTime > 0.0f)
            {
                // No flag records this event, so event 2 is raised on every frame past mEffectTime
                // while the effect is active.
                if (mDeltaTime-mEffectTime >= 0.0001f)
                {
                    ActiveEventEffect(2);
                }
            }
        }
    }
    #endregion
}
