/*
 * Waits a real-time span after Start and then, a single time, raises EvnDesWar with iFlag,
 * schedules its own object's destruction DestroyTime seconds later and raises EvnPlayBackMusic.
 */
using UnityEngine;

public class DestroyWarPre : IgnoreTimeScale
{
    public delegate void Delegate_DesWar(int iFlag);
    public delegate void Delegate_PlayBackMusic();
    public static event Delegate_DesWar EvnDesWar;
    public static event Delegate_PlayBackMusic EvnPlayBackMusic;

    private float mElapseTime = 0;


    public float HoldTime;
    public float DestroyTime = 5;
    public float mAnimTime = 8;
    public int iFlag = 101;
    public bool DesWarSwitch = true;
   
    void Start()
    {
        mElapseTime = 0;               
        UpdateRealTimeDelta();
    }

    void Update()
    {
        float delta = UpdateRealTimeDelta();
        mElapseTime += delta;
        // DesWarSwitch lets this run only once; with the defaults it triggers after 8.05 s of
        // accumulated real time.
        if (mElapseTime - mAnimTime >= 0.05f && DesWarSwitch)
        {
            if (EvnDesWar != null)
            {
                EvnDesWar(iFlag);
            }
            DesWarSwitch = false;
            Destroy(gameObject, DestroyTime);
            if (EvnPlayBackMusic != null)
            {
                EvnPlayBackMusic();
            }
        }  
    }
}
