/*
 * Destroys EffectParent once PlayTime seconds of real time have passed since Start or since
 * IsStart was last set. The count runs every frame whatever IsStart holds.
 */
using UnityEngine;

public class StartFight : IgnoreTimeScale {

    public enum AutoDeleteEffectType
    {
        /// <summary>
        /// 战场
        /// </summary>
        ADET_StartFight = 0,

        Unknown,
    }
    
    public delegate void Delegate_AutoDeleteEffectPlayTimeout(AutoDeleteEffectType type);
    public static event Delegate_AutoDeleteEffectPlayTimeout EvnAutoDeleteEffectPlayTimeout;
    
    public GameObject EffectParentNode;
    public GameObject EffectParent;
    public AutoDeleteEffectType     ADType = AutoDeleteEffectType.Unknown;
    public float                    PlayTime = 3.0f;
    
    bool mStart                     = false;
    float mTimer                    = 0.0f;

    /// <summary>
    /// Setting restarts the countdown. UpdateRealTimeDelta is called first so the time before the
    /// reset is not added on the next Update.
    /// </summary>
    public bool IsStart
    {
        set
        {
            mStart      = value;
            UpdateRealTimeDelta();
            mTimer      = 0.0f;
        }


        get { return mStart; }
    }
	// Use this for initialization
	void Start () 
    {
        UpdateRealTimeDelta();
	}
	
	// Update is called once per frame
	void Update () {
        float delta   = UpdateRealTimeDelta();
        mTimer        += delta;

        // The 0.001 s margin means PlayTime 3 destroys on the first frame past 3.001 s.
        if (mTimer - PlayTime > 0.001f)
        {
            if (EffectParent != null)
            {
                DestroyObject(EffectParent);   
            }
        }
	}
}
