/*
 * Plays a frame sequence on a child UITexture by swapping its material's main texture. Start loads
 * textures named Prefix plus 1 up to ImageCount from Resources, skipping any that fail to load.
 * While Play is set, Update accumulates frame time and advances at most one frame per call once a
 * full 1/FPS step has built up. Loop mode can pause SleepTime between passes, once mode clears
 * Play at the end, and an ElapsedTime other than -1 stops playback after that much consumed time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OAnimPlayer : MonoBehaviour
{
    public enum AnimPlayMode : byte
    {
        APM_Once = 0,
        APM_Loop = 1,
        APM_Unknown,
    }

    public AnimPlayMode mPlayMode = AnimPlayMode.APM_Unknown;

    public int ImageCount;
    public string AtlasPath = string.Empty;
    public string Prefix = string.Empty;
    public bool Play = false;
    public int FPS = 30;
    public float ElapsedTime = -1.0f;       // -1 is for not using
	
	public float SleepTime = 0f;		// sleep interval between loop

    private UITexture mSprite = null;
    private float mDeltaTime = 0.0f;
    private float mTimer = 0.0f;
    private int mIndex = 0;
	private float mLoopTimer = 0f;
	private bool mLoopDone = false;

    private List<Texture2D> mArrayTexture = new List<Texture2D>();
    private bool mAnimActive = true;

    void Start()
    {
        RebuildSpriteList();
    }

    public void PlayAnim()
    {
        mTimer = 0f;
        mAnimActive = true;
    }

    void Update()
    {
        if (Play)
        {
            mDeltaTime += Time.deltaTime;

            // An FPS of zero or below gives a step of 0, so any positive frame time advances one
            // frame and the whole accumulator is consumed.
            float step = FPS > 0 ? 1f / FPS : 0f;

            if (step < mDeltaTime)
            {
                // One step is consumed from the accumulator and added to mTimer; the time beyond
                // it is kept for later frames.
                float consumed = step > 0f ? step : mDeltaTime;
                mDeltaTime = step > 0f ? mDeltaTime - step : 0f;
                mTimer = mTimer + consumed;

                if ( ElapsedTime > -1f ){
                    if (mTimer > ElapsedTime)
                            Play = false;
                }
				
				// After a loop wraps, frames are held until SleepTime of consumed step time has
				// built up; with FPS 10 and SleepTime 0.5 the animation resumes about five steps
				// after wrapping.
				if( mLoopDone ) {
					// handle for loop sleep
					mLoopTimer += consumed;
					if( mLoopTimer >= SleepTime) {
						mAnimActive = true;
						mLoopDone = false;
						mLoopTimer = 0f;
					} else {
						mAnimActive = false;
					}
				}
				
                if (mAnimActive){
                    // mIndex starts at 0 and is pre-incremented, so the first frame shown is index
                    // 1; on a loop wrap index 0 is shown and stays up during the sleep.
                    if (++mIndex >= mArrayTexture.Count){
                        switch (mPlayMode)
                        {
                            case AnimPlayMode.APM_Loop:
                                mIndex = 0;
								mLoopTimer = 0f;
								mLoopDone = true;
                                break;
                            case AnimPlayMode.APM_Once:
                                Play = false;
                                break;
                        }
                    }

                    // Only replaces a texture already on the material, and skips the out-of-range
                    // index left when once mode ends.
                    if ( mIndex < mArrayTexture.Count && mSprite.material != null && mSprite.material.mainTexture != null)
                    {
                        mSprite.material.mainTexture = mArrayTexture[mIndex];
                    }
                }
            }
        }
    }

    public Texture2D LoadTexture(string textureName)
    {
        Texture2D obj = null;
        try
        {
            obj = Resources.Load(textureName, typeof(Texture2D)) as Texture2D;
        }
        catch
        {
        }

        return obj;
    }

    void RebuildSpriteList()
    {
        if (mSprite == null)
        {
            mSprite = GetComponentInChildren<UITexture>();
        }

        mArrayTexture.Clear();

        for (int i = 1; i <= ImageCount; ++i)
        {
            string image = Prefix + Convert.ToString(i);
            Texture2D tx = LoadTexture(image);
            if (tx != null)
            {
                mArrayTexture.Add(tx);
            }
        }
    }
}
