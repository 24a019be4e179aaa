/*
 * Plays a frame animation by moving UISprite.spriteName through the atlas sprites whose names
 * start with namePrefix, sorted, at mFPS. Each full pass raises the static EvnAnimStop with iFlag.
 * Because every instance shares that event, iFlag tells them apart. After a pass, a non-looping
 * animation fades its alpha to zero. A looping one with nRestTime set waits that many seconds
 * before playing again, and with nRestTime 0 it keeps playing.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/*
 *  fps精灵动画
 */
public class UISpriteAnimationEx : MonoBehaviour
{
    public delegate void Delegate_AnimtionStop(int iFlag);
    //动画结束后的callback
    public static event Delegate_AnimtionStop EvnAnimStop = null;

    //动画不再播放flag
    private bool IsStop = false;

    public bool LoopPlay = false;
    public int nRestTime = 0;
    private float fLastPlayedTime = 0f;

    /// <summary>
    /// 图集的FPS
    /// </summary>
    public int mFPS = 30;

    private string mPrefix = string.Empty;
    private List<string> mSpriteNames = new List<string>();

    private UISprite mSprite;
    private float mDelta = 0f;
    private int mIndex = 0;

    private float alphaTime = 0;
    private float currentAlpha = 1;

    public int iFlag = -1;

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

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
                // Changing the prefix rebuilds the frame list at once. Assigning the same value
                // does nothing.
                RebuildSpriteList();
            }
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!LoopPlay && IsStop)
        {
            if (currentAlpha > 0)
            {
                mDelta += Time.deltaTime;
                // t is the time since the stop, because alphaTime holds the mDelta left over at
                // that moment. The fade reaches zero about one second later.
                currentAlpha = Mathf.Lerp(currentAlpha, 0, mDelta - alphaTime);
                mSprite.alpha = currentAlpha;
            }
            return;
        }
        else if (IsStop && LoopPlay && nRestTime != 0)
        {
            // The rest is measured from fLastPlayedTime. That starts at 0 and is updated each time
            // playback resumes.
            if (Time.time - fLastPlayedTime > nRestTime)
            {
                fLastPlayedTime = Time.time;
                IsStop = false;

            }
            else
            {
                return;
            }
        }
        // With one sprite or none there is nothing to cycle, so the sprite stays as it is.
        if (mSpriteNames.Count > 1 && Application.isPlaying)
        {
            mDelta += Time.deltaTime;
            // If mFPS is 0 or less, the frame time is 0, so the frame advances every Update and
            // mDelta is reset to 0.
            float fFrameTime = mFPS > 0 ? 1f / mFPS : 0;
            if (fFrameTime < mDelta)
            {
                // The leftover time is kept. At 30 fps (about 0.033 s per frame), a delta of 0.05
                // leaves about 0.017 for the next frame.
                mDelta = (fFrameTime > 0) ? mDelta - fFrameTime : 0;
                if (++mIndex >= mSpriteNames.Count)
                {
                    // Wrapping shows frame 0 again before the stop takes effect on the next
                    // Update.
                    mIndex = 0;
                    IsStop = true;

                    if(EvnAnimStop != null)
                    {
                        EvnAnimStop(iFlag);
                    }
                    currentAlpha = 1;
                    alphaTime = mDelta;
                }

                mSprite.spriteName = mSpriteNames[mIndex];
                
                mSprite.MakePixelPerfect();
            }
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;
            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UIAtlas.Sprite sp = sprites[i];
                // An empty prefix takes every sprite in the atlas.
                if (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix))
                    mSpriteNames.Add(sp.name);
            }
            // This is a string sort, so "a10" comes before "a2". Frame names need equal-width
            // numbers to play in order.
            mSpriteNames.Sort();
        }
    }
}
