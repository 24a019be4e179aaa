/*
 * Fight effect that, once t = mDeltaTime + mAddTime exceeds the ETime parameter, sets the
 * transform's local z to the ZValue parameter in one jump, deactivates and reports
 * FightEffectDone. Until then it leaves the position alone.
 */
using UnityEngine;
using System.Collections.Generic;

/**
* @brief Z效果
*/
public class ZEffect : FightEffectBase
{
    #region NestedType
    /// <summary>
    /// Byte keys for SetParameters: ZValue is 2 and ETime is 3.
    /// </summary>
    public enum ZEffectParameters : byte
    {
        /// <summary>
        /// 位置
        /// </summary>
        ZValue = 2,

        ETime,

        Unknown,
    }
    #endregion

    #region MemberVariable
    private float mZValue                   = 0.0f;
    private float mAddTime                      = 0.0f;
    float mETime                                = 0.0f;
    #endregion

    #region 属性
    #endregion

    #region GameInterface

    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        // Both keys are read without ContainsKey, so each must be present as a boxed float, or the
        // call throws.
        mZValue = (float)parameters[(byte)ZEffectParameters.ZValue];
        mETime      = (float)parameters[(byte)ZEffectParameters.ETime];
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
            if (mDeltaTime + mAddTime - mETime >= 0.0001f)
            {
                Vector3 pos = transform.localPosition;
                pos.z       = mZValue;
                transform.localPosition = pos;
                Active      = false;
                FightEffectDone(mHashCode);
                return;
            }
            mEffectTimer = 0.0f;
        }
    }
    #endregion
}
