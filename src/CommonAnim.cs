/*
 * Plays a frame-by-frame animation on an NGUI UISprite by setting its spriteName to mFrameName
 * followed by a frame number. The frame count is the number of sprites in the sprite's atlas.
 * Update advances one frame every mFrameTime rendered frames, or every frame when mFrameTime is 0.
 * There are three modes: loop forever, stop after a number of loops, or stop at a given frame. A
 * stop clears mISPlaying and calls onStop.
 */
using UnityEngine;

public class CommonAnim : MonoBehaviour {
    public delegate void VoidStop(GameObject go);
    public VoidStop onStop;

    //播放的次数
    public int mPlayCount = 1;
    //当前帧
    public int mNowFrame = 1;
    //每帧间隔
    public int mFrameTime;
    //图片的名字
    public string mFrameName = "地";
    //总帧数
    public int mFrameCount;
    //当前的播放次数
    public int mPlayingCount;
    //播放类型
    private AnimPlayType mPlayType = AnimPlayType.PlayLoop;
    //停止帧数
    public int mStopFrame;
    //当前播放状态
    public bool mISPlaying;
    //播放图片的UISprite
    public UISprite mUISprite;

    void Awake()
    {
        if (mUISprite == null)
        {
            mUISprite = base.gameObject.GetComponent<UISprite>();
        }
        if (mUISprite == null)
        {
            UIDebug.LogError("CommonAnimError:mUISprite不能为null");
            return;
        }
        // Every sprite in the atlas counts as a frame, so the atlas should hold only this
        // animation's frames, named with the prefix and a number.
        mFrameCount = mUISprite.atlas.spriteList.Count;
        mNowFrame = 0;
    }
    void Update()
    {
        if (!mISPlaying)
            return;
        // Also guards the modulo below when the atlas is empty.
        if (mFrameCount == 0)
            return;
        // With mFrameTime 3, a frame advances only when Time.frameCount is divisible by 3, which
        // is about every third rendered frame.
        if (mFrameTime == 0 || Time.frameCount%mFrameTime == 0)
        {
            if (mNowFrame <= mFrameCount)
            {
                // Starting from 0 with 3 frames, the names shown are prefix0 to prefix3; after the
                // wrap below, later loops show prefix1 to prefix3.
                mUISprite.spriteName = mFrameName + (mNowFrame++);
            }
            // The check runs after the increment but before the wrap. So in count mode the stop is
            // detected on the next advance, which has already shown frame 1 of the new loop.
            CheckISStop();
            if (mNowFrame > mFrameCount)
            {
                mNowFrame = 1;
                mPlayingCount++;
                // Resets the loop counter before it can overflow int during a long loop.
                if (mPlayingCount > 1000000)
                {
                    mPlayingCount = 0;
                }
                
            }
            
        }
    }
    /// <summary>
    /// 播放循环的图片
    /// </summary>
    public void Play()
    {
        mPlayType = AnimPlayType.PlayLoop;
        mNowFrame = 0;
        mISPlaying = true;
    
    }
    /// <summary>
    /// 动画播放到指定帧停止
    /// </summary>
    /// <param name="stopFrame"></param>
    public void GotoFrameStop(int stopFrame)
    {
        mPlayType = AnimPlayType.PlayStopFrame;
        // Stops once mNowFrame passes stopFrame. GotoFrameStop(2) shows frames 0, 1 and 2, then
        // mNowFrame is 3, which reaches mStopFrame 3.
        mStopFrame = stopFrame+1;
        mNowFrame = 0;
        mISPlaying = true;
    }
    /// <summary>
    /// 直接停到指定帧
    /// </summary>
    /// <param name="stopFrame"></param>
    public void StopFrame(int stopFrame)
    {
        mPlayType = AnimPlayType.PlayStopFrame;
        mStopFrame = stopFrame+1;
        mNowFrame = stopFrame;
        // Shows the frame at once and leaves the animation paused there, without calling onStop.
        mUISprite.spriteName = mFrameName + mNowFrame;
        mISPlaying = false;
    }
    /// <summary>
    /// 播放N次后停止
    /// </summary>
    /// <param name="playCount"></param>
    public void PlayCount(int playCount)
    {
        mPlayType = AnimPlayType.PlayCount;
        mPlayCount = playCount;
        mPlayingCount = 0;
        mNowFrame = 0;
        mISPlaying = true;
    }

    void CheckISStop()
    {
        if(mPlayType == AnimPlayType.PlayLoop)
        {
            return;
        }
        if(mPlayType == AnimPlayType.PlayCount && mPlayingCount >= mPlayCount)
        {
            mISPlaying = false;
            OnStop(gameObject);
            return;
        }
        if(mPlayType == AnimPlayType.PlayStopFrame && mNowFrame >= mStopFrame)
        {
            mISPlaying = false;
            OnStop(gameObject);
            return;
        }
    }

    void OnStop(GameObject go)
    {
        if(onStop !=null)
            onStop(go);
    }
}
