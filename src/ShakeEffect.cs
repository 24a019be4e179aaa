/*
 * Built on MoveEffect, this effect shakes its transform around StartPos. On each timer step it
 * places the transform a random distance within plus or minus mShakeSize along a direction picked
 * by mShakeType. Once t = mDeltaTime + mAddTime passes mShakeTime, it returns to StartPos,
 * deactivates and reports FightEffectDone. SetParameters reads the size, time and type, and
 * StartEffect resets mAddTime.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
* @brief Camera抖动效果
*/
public class ShakeEffect : MoveEffect
{
    #region NestedType
    /// <summary>
    /// Cast to byte as dictionary keys: ShakeSize 5, ShakeTime 6, ShakeType 7.
    /// </summary>
    public enum ShakeEffectParameters :int
    {
        ShakeSize = 5,
        ShakeTime,
        ShakeType,

        Unknown,
    }

    public enum EffectEvent
    {
        /// <summary>
        /// 行动结束时触发
        /// </summary>
        EE_ShakeDone = 6,
        
        Unknown,
    }

    /// <summary>
    /// Values 1 to 4 match the cases in Update, and Unknown equals 5, the field's default.
    /// </summary>
    public enum ShakeType
    {
        ST_LeftToRight = 1,
        ST_LeftTopToRightBottom,
        ST_TopToBottom,
        ST_LeftBottomToRightTop,

        Unknown,
    }
    #endregion

    #region MemberVariable
    float mShakeSize                                = 0.0f;
    float mShakeTime                                = 0.0f;
    /// <summary>
    /// Without a ShakeType parameter, case 5 applies, using the (-1, 1) diagonal.
    /// </summary>
    int mShakeType                                  = 5;
    float mAddTime                                  = 0.0f;
    Vector3 mInitPos                                = Vector3.zero;
    #endregion

    #region 属性
    #endregion
    #region Functions
    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        base.SetParameters(parameters);

        if (parameters.ContainsKey((byte)ShakeEffectParameters.ShakeSize))
        {
            mShakeSize = (float)parameters[(byte)ShakeEffectParameters.ShakeSize];
        }
        if (parameters.ContainsKey((byte)ShakeEffectParameters.ShakeTime))
        {
            mShakeTime = (float)parameters[(byte)ShakeEffectParameters.ShakeTime];
        }
        if (parameters.ContainsKey((byte)ShakeEffectParameters.ShakeType))
        {
            mShakeType = (int)parameters[(byte)ShakeEffectParameters.ShakeType];
        }

        mInitPos    = transform.localPosition;
    }

    public override void StartEffect()
    {
        base.StartEffect();
        mAddTime    = 0.0f;
    }

	void Start () 
	{
	    
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (!Active)
        {
            return;
        }

        UpdateEffectTimer();
        if (mEffectTimer >= mEffectUpdateTime)
        {
            // Starts at zero on every step, so each case computes its unit direction afresh, and
            // the side of StartPos comes only from the random size's sign.
            Vector3 xverseVector = Vector3.zero;
            // Directions: 1 gives (-1,0,0), 2 and 5 give (-0.707,0.707,0), 3 gives (0,-1,0), 4
            // gives (-0.707,-0.707,0). Other types leave the vector zero, so the transform stays
            // at StartPos.
            switch(mShakeType)
            {
                case 1:
                if (xverseVector == Vector3.zero)
                {
                    Vector3 rand    = StartPos;
                    rand.x          -= 10.0f;
                    xverseVector    = rand - StartPos;
                    xverseVector.Normalize();
                }
                else
                {
                    xverseVector    *= -1.0f;
                }
                break;
                case 2:
                if(xverseVector == Vector3.zero)
                {
				
                    Vector3 rand    = StartPos;
                    rand.x          -= 10.0f;
                    rand.y          += 10.0f;
                    xverseVector    = rand - StartPos;
                    xverseVector.Normalize();
				
                }
                else
                {
                    xverseVector    *= -1.0f;
                }
                break;
                case 3:
                if(xverseVector == Vector3.zero)
                {
				
                    Vector3 rand    = StartPos;
                    rand.y          -= 10.0f;
                    xverseVector    = rand - StartPos;
                    xverseVector.Normalize();
				
                }
                else
                {
                    xverseVector    *= -1.0f;
                }
                break;
                case 4:
                if(xverseVector == Vector3.zero)
                {
				
                    Vector3 rand    = StartPos;
                    rand.x          -= 10.0f;
                    rand.y          -= 10.0f;
                    xverseVector    = rand - StartPos;
                    xverseVector.Normalize();

                }
                else
                {
                    xverseVector    *= -1.0f;
                }
                break;
                case 5:
                Vector3 rand0     = StartPos;
                rand0.x          -= 10.0f;
                rand0.y          += 10.0f;
                xverseVector    = rand0 - StartPos;
                xverseVector.Normalize();
                break;
                default:
                break;
            }

            // Unity's float Random.Range includes both ends. With mShakeSize 2 and direction
            // (-1,0,0), a draw of 0.5 puts the transform 0.5 left of StartPos.
            float size                  = UnityEngine.Random.Range(mShakeSize*-1.0f,mShakeSize);
            Vector3 shakePos            = StartPos + xverseVector*size;
            transform.localPosition     = shakePos;

            UIDebug.LogUI("Shake X:" + shakePos.x + "\tY:"+ shakePos.y + "\tZ:" + shakePos.z);
            // The end test follows the offset, so on the final step the offset is replaced at once
            // by StartPos. FightEffectDone is reported before EE_ShakeDone is raised.
            if (mDeltaTime + mAddTime - mShakeTime >= 0.001f)
            {
                transform.localPosition    = StartPos;
                Active                  = false;

                FightEffectDone(mHashCode);
                if (mEffectTime <= 0.0f)
                {
                    ActiveEventEffect((int)EffectEvent.EE_ShakeDone);
                }

                return;
            }

            mEffectTimer = 0.0f;
        }
        if (Active)
        {
            // Nothing records that event 2 was sent, so it is raised on every frame past
            // mEffectTime while the effect stays active.
            if (mEffectTime > 0.0f)
            {
                if (mDeltaTime-mEffectTime >= 0.0001f)
                {
                    NGUIDebug.Log("end shake");
                    ActiveEventEffect(2);
                }
            }
        }
	}
    #endregion
}
