/*
 * Shows a star rating from 0 to 6 by enabling the first N of six child UITextures named Texture1
 * to Texture6. Each set of StarLevel scans the children again to find those textures, then toggles
 * every one it found. StarLevelChanged lets a message carrying the new level go through the same
 * setter, and FN_StarLevel_Changed holds that handler's name. Textures that are missing are
 * skipped.
 */
using System;
using System.Collections;
using UnityEngine;
using SanGuo.Common;

public class OStarLevel 
	: MonoBehaviour
{
	/////////////////////////////////////////////////////////////////////////////////////////

	// Fields
	int mStarLevel;
	VariableNameManager mVarNameMgr;
	/// <summary>
	/// Lookup table read by GetSprite, keyed by name.
	/// </summary>
	Hashtable mHtblSprite = new Hashtable();

	bool mInit = false;

	/// <summary>
	/// Texture1 to Texture6 in order; the texture at position k is shown when the level is k or
	/// higher.
	/// </summary>
	UITexture mSpriteLevel1;
	UITexture mSpriteLevel2;
	UITexture mSpriteLevel3;
	UITexture mSpriteLevel4;
	UITexture mSpriteLevel5;
	UITexture mSpriteLevel6;
	

	public static string FN_StarLevel_Changed = "StarLevelChanged";
	/////////////////////////////////////////////////////////////////////////////////////////
	
	// Properties
	public int StarLevel
	{
		get
		{
			return mStarLevel;
		}
		set
		{
			mStarLevel = value;
			// Scanning before toggling lets the setter work even when it runs before Start.
			InitControl();

			UISprite us = null;

			// For example, level 3 shows textures 1 to 3 and hides 4 to 6; a level of 0 or less
			// hides all six, and a level above 6 shows all six.
			if(mSpriteLevel1 != null)
			{
				if(mStarLevel >= 1)
				{
					mSpriteLevel1.enabled = true;
				}
				else
				{
					mSpriteLevel1.enabled = false;
				}
			}
			if(mSpriteLevel2 != null)
			{
				if(mStarLevel >= 2)
				{
					mSpriteLevel2.enabled = true;
				}
				else
				{
					mSpriteLevel2.enabled = false;
				}
			}
			if(mSpriteLevel3 != null)
			{
				if(mStarLevel >= 3)
				{
					mSpriteLevel3.enabled = true;
				}
				else
				{
					mSpriteLevel3.enabled = false;
				}
			}
			if(mSpriteLevel4 != null)
			{
				if(mStarLevel >= 4)
				{
					mSpriteLevel4.enabled = true;
				}
				else
				{
					mSpriteLevel4.enabled = false;
				}
			}
			if(mSpriteLevel5 != null)
			{
				if(mStarLevel >= 5)
				{
					mSpriteLevel5.enabled = true;
				}
				else
				{
					mSpriteLevel5.enabled = false;
				}
			}
			if(mSpriteLevel6 != null)
			{
				if(mStarLevel >= 6)
				{
					mSpriteLevel6.enabled = true;
				}
				else
				{
					mSpriteLevel6.enabled = false;
				}
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////////
	
	// Methods
	// Use this for initialization
	void Start () {
	
		InitControl();
		mInit = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void InitControl()
	{
		mVarNameMgr = VariableNameManager.GetInst();

		// Searches this object and its active children; a texture whose name does not match is
		// ignored, and with duplicate names the last one wins.
		UITexture[] arrayTextures = GetComponentsInChildren<UITexture>();
		foreach(UITexture ut in arrayTextures)
		{
			if(ut.name.CompareTo("Texture1") == 0)
			{
				mSpriteLevel1 = ut;
			}
			else if(ut.name.CompareTo("Texture2") == 0)
			{
				mSpriteLevel2 = ut;
			}
			else if(ut.name.CompareTo("Texture3") == 0)
			{
				mSpriteLevel3 = ut;
			}
			else if(ut.name.CompareTo("Texture4") == 0)
			{
				mSpriteLevel4 = ut;
			}
			else if(ut.name.CompareTo("Texture5") == 0)
			{
				mSpriteLevel5 = ut;
			}
			else if(ut.name.CompareTo("Texture6") == 0)
			{
				mSpriteLevel6 = ut;
			}
		}
	}

	UISprite GetSprite(string name)
	{
		return mHtblSprite[name] as UISprite;
	}

	// Events
	void StarLevelChanged(int newLevel)
	{
		// Passes the value through the setter so the textures update.
		StarLevel = newLevel;
	}
}
