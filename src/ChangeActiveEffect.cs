/*
 * Sets a GameObject's active state once the fight effect's timer reaches its update time, using
 * the target and state given to SetParameters, then reports the effect done.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeActiveEffect : FightEffectBase
{
	public enum ChangeActiveEffectParameters : byte
	{
		Active = 2,
		/// <summary>
		/// Takes key 3, following Active = 2.
		/// </summary>
		TargetObject,

		Unknown = 4
	}

	private bool mActive;

	private GameObject mTargetObject;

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

		// Before the update time is reached, a positive effect time can end the effect with a
		// timeout instead.
		if (mEffectTimer < mEffectUpdateTime)
		{
			if (Active && mEffectTime > 0 && mDeltaTime - mEffectTime >= 0.0001f)
			{
				FightEffectTimeout(mHashCode);
			}
		}
		else
		{
			mEffectTimer = 0;

			if (mTargetObject != null)
			{
				mTargetObject.SetActive(mActive);
			}			
			
			// Clearing Active makes later Updates return at once, so the change is applied only
			// once.
			Active = false;
			FightEffectDone(mHashCode);
		}
	}

	public override void SetParameters(Dictionary<byte, object> parameters)
	{
		base.SetParameters(parameters);

		// A missing key keeps the previously stored value.
		if (parameters.ContainsKey((byte)ChangeActiveEffectParameters.Active))
		{
			mActive = (bool)parameters[(byte)ChangeActiveEffectParameters.Active];
		}
		if (parameters.ContainsKey((byte)ChangeActiveEffectParameters.TargetObject))
		{
			mTargetObject = (GameObject)parameters[(byte)ChangeActiveEffectParameters.TargetObject];
		}
	}
}
