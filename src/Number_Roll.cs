/*
 * Animates a UISprite by cycling, at mFPS frames per second while IsStop is false, through the
 * atlas sprites whose names start with the prefix, sorted by name. After LoopCount full passes it
 * stops, shows the name at index StopNumber and raises EvnAnimStop with iFlag. StopNumber is
 * therefore an index into the sorted name list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
[ExecuteInEditMode]
[RequireComponent(typeof(UISprite)), AddComponentMenu("NGUI/UI/Sprite Animation")]
public class Number_Roll : MonoBehaviour
{
	public delegate void Delegate_NumEffect_AnimtionStop (int iFlag);
	public event Delegate_NumEffect_AnimtionStop 	EvnAnimStop;

	[SerializeField]
	bool   					LoopPlay;
	float 					mLastTime;
	public UISprite 		mSprite;
	float 					mDelta 				            = 0f;
	int 					mIndex 				            = 0;
	float 					alphaTime;
	public int 				StartNumber;
	public int 				StopNumber;
	public 	bool 			IsStop					        = true;
	public bool                 ReciveStopEvent             = true;
	[SerializeField]
	int 					mFPS 				            = 30;
	[SerializeField]
	string                  mPrefix = string.Empty;

	public List<string> mSpriteNames = new List<string>();
	float currentAlpha = 1;
	public int iFlag  = -1;
	int CurrLoopCount;
	public int	LoopCount = 1;
	string mAnimPlayerName = "AnimPlayer___Firght";
	
	/// <summary>
	/// Animation framerate.
	/// </summary>
	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	
	/// <summary>
	/// Sprite name prefixes that will be used by this animated sprite.
	/// </summary>
	public string namePrefix
	{
		get
		{
			return mPrefix;
		}
		set
		{
			if (mPrefix != value)
			{
				mPrefix = value;
				RebuildSpriteList();
			}
		}
	}

	void Start ()
	{
		RebuildSpriteList();
		// Sets the index one before StartNumber, so the first advance shows StartNumber.
		mIndex = StartNumber - 1;
	}
	
	void Update()
	{
		if(!IsStop&&mSpriteNames.Count>1&&Application.isPlaying)
		{
			mDelta+=Time.deltaTime;

			float rate=mFPS>0f?1f/mFPS:0;
			
			if(rate<mDelta)
			{
				// The leftover time carries over to the next frame. At 30 FPS the rate is about
				// 0.033 s, so a 0.05 s delta advances one frame and keeps about 0.017 s.
				mDelta= (rate > 0f) ? mDelta - rate : 0f;

				if (++mIndex >= mSpriteNames.Count)
				{
					CurrLoopCount++;
					mIndex = 0;
				}
				// CurrLoopCount counts wraps past the last name, and with LoopCount 1 the roll
				// stops on its first wrap. When ReciveStopEvent is false, the index and loop count
				// are not reset, so a restarted roll stops again on its next frame advance.
				if(CurrLoopCount >= LoopCount){
					IsStop=true;
					mSprite.spriteName = mSpriteNames[StopNumber];
					mSprite.alpha = 1;
					
					if(ReciveStopEvent)
					{
						if(EvnAnimStop!=null)
						{
							EvnAnimStop(iFlag);
						}
						mIndex = 0;
						CurrLoopCount=0;
					}
					currentAlpha=1f;
					alphaTime=mDelta;
				}
				if(!IsStop)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					mSprite.MakePixelPerfect();
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuild the sprite list first.
	/// </summary>
	
	void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		
		if (mSprite != null && mSprite.atlas != null)
		{
			List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;
			
			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UIAtlas.Sprite sprite = sprites[i];
				
				if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			mSpriteNames.Sort();
		}
	}
}
