/*
 * Plays a frame-texture prefab as a timed fight effect. SetParameters must run before StartEffect.
 * It reads the target node, resource name, play time, mirroring and cache options from byte keys 2
 * to 7, and keeps the field defaults for absent keys. StartEffect loads the prefab through the
 * cache or Resources.Load, instantiates it under the target and sets its texture animation to play
 * once. Update advances the effect timer, then destroys the instance and reports done when the
 * play time is reached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a frame-texture animation prefab on a target node for a set time, mirrored when asked,
/// then removes it and reports done.
/// </summary>
public class FrameTextrueEffect : FightEffectBase
{
    public enum FrameTextrueEffectParameters : byte
    {
        TargetNode = 2,
        TextureName = 3,
        PlayTime = 4,
        Overturn = 5,
        UseCache = 6,
        CacheUseType = 7,
    }

    private GameObject mTargetNode = null;
    private string mTextureName = string.Empty;
    private float mPlayTime = 1.0f;
    private bool mOverturn = false;
    private bool mUseCache = false;
    private ResUse mUse = ResUse.EmNormal;
    private GameObject mInstance = null;

    public override void SetParameters(Dictionary<byte, object> parameters)
    {
        // The base class reads its own parameters first, so this class only handles the keys in
        // FrameTextrueEffectParameters.
        base.SetParameters(parameters);

        if (parameters.ContainsKey((byte)FrameTextrueEffectParameters.TargetNode))
        {
            mTargetNode = (GameObject)parameters[(byte)FrameTextrueEffectParameters.TargetNode];
        }
        if (parameters.ContainsKey((byte)FrameTextrueEffectParameters.TextureName))
        {
            mTextureName = (string)parameters[(byte)FrameTextrueEffectParameters.TextureName];
        }
        if (parameters.ContainsKey((byte)FrameTextrueEffectParameters.PlayTime))
        {
            // The cast needs a boxed float; a value stored as a double or an int throws here.
            mPlayTime = (float)parameters[(byte)FrameTextrueEffectParameters.PlayTime];
        }
        if (parameters.ContainsKey((byte)FrameTextrueEffectParameters.Overturn))
        {
            mOverturn = (bool)parameters[(byte)FrameTextrueEffectParameters.Overturn];
        }
        if (parameters.ContainsKey((byte)FrameTextrueEffectParameters.UseCache))
        {
            mUseCache = (bool)parameters[(byte)FrameTextrueEffectParameters.UseCache];
        }
        if (parameters.ContainsKey((byte)FrameTextrueEffectParameters.CacheUseType))
        {
            // The cast to ResUse needs a value that unboxes to the enum's underlying type.
            mUse = (ResUse)parameters[(byte)FrameTextrueEffectParameters.CacheUseType];
        }
    }

    public override void StartEffect()
    {
        base.StartEffect();

        // Without a target node the effect's own object becomes the parent; the parent is
        // activated so that the child instance can be active in the hierarchy.
        GameObject parent = (mTargetNode != null) ? mTargetNode : gameObject;
        parent.SetActive(true);

        GameObject prefab = null;
        if (mUseCache)
        {
            prefab = ResourceManager.GetIns().LoadCacheRes(mTextureName, mUse, ResType.EmSrcouceRes) as GameObject;
        }
        else
        {
            prefab = Resources.Load(mTextureName) as GameObject;
        }
        if (prefab == null)
        {
            UIDebug.LogError("FrameTextrueEffect: no resource " + mTextureName);
            // No instance is made in this case, and Update still ends the effect by the timer
            // while it is active, with nothing to destroy.
            return;
        }

        mInstance = Instantiate(prefab) as GameObject;
        mInstance.transform.parent = parent.transform;
        mInstance.transform.localPosition = Vector3.zero;
        // Starts from the prefab's own scale and negates only x, so (1, 1, 1) becomes (-1, 1, 1)
        // when mirrored.
        Vector3 scale = prefab.transform.localScale;
        // Mirrored horizontally when the animation plays from the other side.
        if (mOverturn)
        {
            scale.x = -scale.x;
        }
        mInstance.transform.localScale = scale;

        UITextureAni ani = mInstance.GetComponentInChildren<UITextureAni>();
        if (ani != null)
        {
            // The animation receives the same play time that Update uses to end the effect.
            ani.resetType = UITextureAni.ResetType.PlayOnce;
            ani.m_fPlayTime = mPlayTime;
        }
    }

    void Update()
    {
        if (!Active)
        {
            return;
        }
        UpdateEffectTimer();
        // With mPlayTime at 1.0, cleanup happens in the first Update where mDeltaTime reaches one
        // second.
        if (mDeltaTime >= mPlayTime)
        {
            if (mInstance != null)
            {
                Destroy(mInstance);
                mInstance = null;
            }
            // Active is cleared before reporting, so later frames return early and done is
            // reported only once.
            Active = false;
            FightEffectDone(HashCode);
        }
    }
}
