/*
 * Runs a one-shot cube effect and then signals a task switch. While the object is visible, setting
 * start resets the rotation, plays the currentAnim clip once, rearms the component for the next
 * start and begins a real-time delay. When that delay runs out, the static EvnDoTaskSwitch event
 * fires once. Hiding the object through SetVisible pauses every phase, because Update returns at
 * once.
 */
using UnityEngine;

public class CubeRotateEffect : IgnoreTimeScale
{
    public delegate void Delegate_DoTaskSwitch();
    /// <summary>
    /// Static, so all instances share one subscriber list, and whichever instance finishes its
    /// delay raises it.
    /// </summary>
    public static event Delegate_DoTaskSwitch EvnDoTaskSwitch;

    public bool start;           ///切换任务开关

    public float InitRotateAngle;

    private Quaternion InitRotation;   
    private Transform mTransform;
    private Animation mAnim;

    private bool mStartAnim;
    private bool mStartDelay;
    private float mDelayTimer;
    private float mRotateAngle;
    private bool mVisible;  //可见
 
    public Vector3 VisiblePos = Vector3.zero;    //显示的位置
    public Vector3 HidePos = Vector3.zero;    //隐藏的位置
    public Vector2 vOffset  = Vector2.zero;
    public Vector3 InitSpeedDir = Vector3.zero;
    public float InitSpeed      = 0.1f ;
    public Vector3 rotateAxis   = Vector3.zero;
    public float rotateScale      =  1f;
    public string currentAnim     =  "1"; //当前动画
    public float delayTime       =  1f;
    public bool mPlayAnim       =  true;  //是否播放动作

    private Vector3 speedDir    = new Vector3(1, 1, 0 ); 
    private float speed           = 0.1f ;

    void Start()
    {
       // Captures the starting pose and copies the inspector's initial speed and direction into
       // the working fields, which the animation branch restores after each run.
       InitRotation = transform.rotation;
       mTransform = transform ;
       mRotateAngle = rotateScale;
       speed        = InitSpeed;
       speedDir     = InitSpeedDir;
       mVisible     = true;
       mAnim = GetComponent<Animation>();
    }
    public void SetVisible( bool bVisible)
    {
        mVisible = bVisible;
        if( bVisible )
            this.transform.localPosition = VisiblePos;
        else
            this.transform.localPosition = HidePos;
    }
    public bool EffectStart
    {
        get { return this.start; }        
        // Setting the flag through this property also switches to the "idle" clip; writing the
        // public field directly skips that.
        set {
                this.start = value;
                if( mAnim != null)
                    mAnim.Play ("idle");
            }

    }

    void Update()
    {
        if (!mVisible)
            return;

        // mStartAnim latches the request, so the rotation reset happens only on the first frame of
        // a run.
        if (start && !mStartAnim)
        {            
           UpdateRealTimeDelta();
            mStartAnim = true;
            transform.localRotation = InitRotation;
        } 
        if (mStartAnim)
        {
            speedDir.Normalize ();
            Vector3 scale = speedDir*speed;
            Vector3  tempPos = mTransform.localPosition;            
            // Bounces inside the ±vOffset box: if the next step would leave it, the direction
            // flips and the old direction is subtracted from the step; e.g. x 0.95, step 0.1 and
            // limit 1 give a step of -0.9 and a direction of -1.
            if(  tempPos.x+scale.x  < -vOffset.x || tempPos.x+scale.x >vOffset.x )
            {
                scale.x = scale.x +(-speedDir.x);
                speedDir.x = -speedDir.x;
            }
            if(   tempPos.y+scale.y  < -vOffset.y || tempPos.y+scale.y>vOffset.y )
            {
                scale.y = scale.y + (-speedDir.y);
                speedDir.y = -speedDir.y;
            }
            tempPos = tempPos + scale;
            if(tempPos.x > vOffset.x )
                tempPos.x = vOffset.x;
            if(tempPos.x < -vOffset.x )
                tempPos.x = -vOffset.x;
            if(tempPos.y > vOffset.y )
                tempPos.y = vOffset.y;
            if(tempPos.y < -vOffset.y )
                tempPos.y = -vOffset.y;
         
            speed = NGUIMath.SpringLerp(speed, 0.0f, 4.0f, UpdateRealTimeDelta());
            speed = 0.0f;
            // Because speed is set to zero just above, this branch runs whenever mPlayAnim is
            // true.
            if (speed < 0.5f && mPlayAnim)
            {
                mRotateAngle = 0;              
                if (mAnim != null)
                {
                    // This quaternion is a half turn about the Y axis.
                    transform.localRotation = new Quaternion(0, 1, 0, 0);
                    mAnim.wrapMode = WrapMode.Once;
                    mAnim.Play(currentAnim);
                    mPlayAnim = true;
                    mRotateAngle = InitRotateAngle;
                    // Clearing start and mStartAnim ends the run, so a new start is needed, and
                    // mStartDelay hands control to the delay phase below.
                    start = false;
                    mStartAnim = false;
                    speed = InitSpeed;
                    speedDir = InitSpeedDir;
                    mStartDelay = true;
                    mDelayTimer = 0;
                }
            }
            else
            {
                if (mAnim != null)
                {
                    mAnim.Play("idle");
                }
            }			
        }

        if (mStartDelay)
        {
            mDelayTimer += UpdateRealTimeDelta();
            // Fires once the accumulated real time passes delayTime by more than 0.1 s, e.g. after
            // 1.1 s with the default of 1.
            if (mDelayTimer - delayTime > 0.1 )
            {
                mStartDelay = false;
                if (EvnDoTaskSwitch != null)
                {
                    EvnDoTaskSwitch();
                }
            }
        }
    }
}
