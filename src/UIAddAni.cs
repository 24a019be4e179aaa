/*
 * Plays a named clip on mAnimation at a given speed, loading it from Resources under the same name
 * the first time it is asked for.
 */
using UnityEngine;


public class UIAddAni : MonoBehaviour
{
    //动画部件
    public Animation mAnimation;

    public void addAnimation(string sAniName, float nSpeed = 1)
    {
        if (mAnimation.GetClip(sAniName) == null)
        {
            AnimationClip aniClip = Resources.Load(sAniName) as AnimationClip;
            if (aniClip != null)
            {
                mAnimation.AddClip(aniClip, sAniName);
            }
        }
        // Checked again because the Resources load can fail, in which case nothing plays.
        if (mAnimation.GetClip(sAniName) != null)
        {
            AnimationState curAni = mAnimation[sAniName];
            if (curAni != null)
            {
                curAni.enabled = true;
                curAni.speed = nSpeed;
            }
            mAnimation.Play(sAniName);
        }
    }
}
