/*
 * Creates, tracks and retires fight effects as components attached to game objects, through one
 * shared instance reached by GetInst. AddEffect maps the requested type to a component class and
 * gives the new effect a fresh integer id, its parameters and its speed flag. It then subscribes
 * to the effect's done and timeout events, records it in the id table and optionally starts it.
 * Effects added without starting are started later with ActiveEffect using that id, and FindEffect
 * looks them up. When an effect reports done, its component is destroyed, its id is dropped from
 * the table and EvnEffectDone is raised with that id; SetCurrentSpeedScale stores the playback
 * speed and applies it to Unity's global time scale.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Effect.Fight;

public class FightEffectManager
{
    /// <summary>
    /// FET_LerpScale, FET_EndScale and Unknown have no case in AddEffect, so requesting them
    /// returns null and registers nothing.
    /// </summary>
    public enum FightEffectType
    {
        FET_Attack,             //==> 攻击效果
        FET_Beaten,             //==> 受击效果
        FET_BezierPathMove,     //==> 贝塞尔曲线移动效果
        FET_Scale,              //==> 缩放通用效果
        FET_LerpScale,          //==> 插值缩放效果
        FET_EndScale,           //==> 收尾缩放效果
        FET_Rotate,             //==> 旋转通用效果
        FET_NormalPathMove,     //==> 普通曲线移动效果
        FET_Shake,              //==> 震动通用效果
        FET_Particle,           //==> 粒子通用效果
        FET_Alpha,              //==> 透明度效果
        FET_ChangeActive,       //==> 改变否是可活跃效果
        FET_Wait,               //==> 等待效果
        FET_ZValue,             //==> Z轴值
        FET_LinePath,           //==> 直线运动效果
        FET_Ani,                //==> 动画效果
        FET_FrameAni,			//==> 帧序列动画效果
        FET_TextureAni,			//==> 图片替换效果
        Unknown
    }

    /// <summary>
    /// Receives the id that AddEffect assigned; it is raised after the effect's component is
    /// destroyed and its table entry removed.
    /// </summary>
    public delegate void Delegate_EffectDone(int hashCode);
    public event Delegate_EffectDone EvnEffectDone;
    
    /// <summary>
    /// Built by the static initializer; the constructor is private, so GetInst hands out only this
    /// one object.
    /// </summary>
    protected static FightEffectManager instance = new FightEffectManager();
    public static int nSpeedScaleLevel = 1;
    //==========================================================================
    public static FightEffectManager GetInst()
    {
        return instance;
    }

    /// <summary>
    /// Next id to hand out: it starts at 0 and grows by one per created effect, and nothing resets
    /// it.
    /// </summary>
    int mHashCode;
    /// <summary>
    /// Maps each live effect id to the Component added for it; entries leave only in
    /// OnFightEffectDone.
    /// </summary>
    Hashtable mHtblEffects = new Hashtable();
    IDictionary<int, GameObject> mEffectMap = new Dictionary<int, GameObject> ();
    public float mFightEffectSpeedScale;
    public float FightEffectSpeedScale { 	        
        get { return mFightEffectSpeedScale; }
	    set { mFightEffectSpeedScale = value; }
    }

    /// <summary>
    /// Speed steps 1, 2 and 3, filled by the constructor; the list is public, so other code can
    /// change it.
    /// </summary>
    public List<float> SpeedValue = new List<float>();
    private FightEffectManager()
    {
        SpeedValue.Add(1);
        SpeedValue.Add(2);
        SpeedValue.Add(3);

        // Must follow the Adds, since reading index 0 of an empty list would throw; this makes the
        // starting scale 1.
        mFightEffectSpeedScale = SpeedValue[0];
    }

    public void Init()
    {

    }

    /// <summary>
    /// Besides storing the value, this sets Unity's global Time.timeScale, so every time-scaled
    /// update speeds up, not only the fight effects; for example, 2 runs them all at double rate.
    /// </summary>
    public void SetCurrentSpeedScale(float fSpeed)
    {
        FightEffectSpeedScale = fSpeed;

        Time.timeScale = fSpeed;
    }
	//==========================================================================
    public FightEffectBase AddEffect(FightEffectType type, GameObject targetObject, Dictionary<byte, object> parameters, bool startImmediate = true, bool bSpeedScaleEnable = true)
    {
		// Each mapped type adds a new component of its class to targetObject. A null targetObject
		// or an unmapped type leaves effect null, so null is returned and no id is used.
		FightEffectBase effect = null;
		Component component = null;
		switch (type) {
		case FightEffectType.FET_Attack:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(AttackEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_Beaten:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(BeatenEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_BezierPathMove:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(BezierPathEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_Scale:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(ScaleEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_Particle:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(ParticleEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_Rotate:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(RotateEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_NormalPathMove:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(NormalPathEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_Shake:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(ShakeEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_Alpha:
			if (targetObject != null) {
					// GetComponentsInChildren includes targetObject itself, so every earlier alpha
					// effect on it or below it is destroyed before the new one is added.
					AlphaTestEffect[] com = targetObject.GetComponentsInChildren<AlphaTestEffect> ();
					for (int i = 0; i < com.Length; i++) {
							GameObject.Destroy (com [i]);
					}
					component = targetObject.AddComponent (typeof(AlphaTestEffect));
					effect = component as FightEffectBase;
			}   
			break;
		case FightEffectType.FET_ChangeActive:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(ChangeActiveEffect));
					effect = component as FightEffectBase;
			}   
			break;
		case FightEffectType.FET_Wait:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(WaitEffect));
					effect = component as FightEffectBase;
			}   
			break;
		case FightEffectType.FET_ZValue:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(ZEffect));
					effect = component as FightEffectBase;
			}
			break;
		case FightEffectType.FET_LinePath:
			if (targetObject != null) {
					component = targetObject.AddComponent (typeof(LinePath));
					effect = component as LinePath;
			}   
			break;
        case FightEffectType.FET_Ani:
			if (targetObject != null) {
				component = targetObject.AddComponent(typeof(AnimationEffect));
				effect = component as AnimationEffect;
			}
			break;
		case FightEffectType.FET_FrameAni:
			if (targetObject != null) {
				component = targetObject.AddComponent(typeof(FrameAniEffect));
				effect = component as FrameAniEffect;
			}
			break;
		case FightEffectType.FET_TextureAni:
			if (targetObject != null) {
				component = targetObject.AddComponent(typeof(FrameTextrueEffect));
				effect = component as FrameTextrueEffect;
			}
			break;
		default:
			break;
		}
        if (effect != null)
        {
            // Post-increment: the first effect gets id 0 and the counter moves to 1. Under default
            // unchecked arithmetic the int wraps to negative past int.MaxValue.
            int nHashCode = mHashCode++;

            effect.EffectType = type;

            // Ids come from a counter that only grows, so this key can already be present only
            // after the counter wraps around.
            if (!mHtblEffects.Contains(nHashCode) )
            {
                effect.SetHashCode(nHashCode);
                effect.SetParameters(parameters);
                effect.SetSpeedScaleEnable(bSpeedScaleEnable);

                // Done events route back to OnFightEffectDone, which destroys the component and
                // drops the id.
                effect.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(OnFightEffectDone);
                effect.EvnFightEffectTimeout += new FightEffectBase.Delegate_FightEffectTimeout(OnFightEffectTimeout);

                // The component is registered before StartEffect so that an effect finishing
                // during that call is still found in the table and cleaned up.
                mHtblEffects.Add(nHashCode, component);
                // When this is false, the caller starts the effect later through ActiveEffect with
                // the same id.
                if (startImmediate)
                {
                    effect.StartEffect();
                }
            }
        }

        return effect;
    }
	//==========================================================================
    public bool ActiveEffect(int hashCode)
    {
        // Returns false only when the id is not in the table, for example an id never issued or
        // one already finished.
        if ( !mHtblEffects.Contains(hashCode) )
        {
            return false;
        }

        FightEffectBase effect = mHtblEffects[hashCode] as FightEffectBase;
        if (effect != null)
        {
            effect.StartEffect();
        }

        return true;
    }

    /// <summary>
    /// Finished effects are removed in OnFightEffectDone, so their ids also return null here.
    /// </summary>
    public FightEffectBase FindEffect(int hashCode)
    {
        if ( !mHtblEffects.Contains(hashCode) )
        {
            return null;
        }

        FightEffectBase effect = mHtblEffects[hashCode] as FightEffectBase;

        return effect;
    }

    public void OnSkipFight()
    {
    }
	//==========================================================================
    void OnFightEffectDone(int hashCode)
    {
        // Unknown ids are ignored, so a repeated done report for the same id does nothing and
        // raises no event.
        if (mHtblEffects.Contains(hashCode))
        {
			Component effectObject = mHtblEffects[hashCode] as Component;
            if (effectObject != null)
            {
                // Destroys only the effect component; targetObject itself stays in the scene.
                GameObject.Destroy(effectObject);
            }

            mHtblEffects.Remove(hashCode);
            if (EvnEffectDone != null)
            {
                EvnEffectDone(hashCode);
            }
        }
    }

    void OnFightEffectTimeout(int hashCode)
    {
    }
	//==========================================================================
}
