/*
 * Slides one UI element between StartPosition and EndPosition with a spring lerp, after an
 * optional delay, and reports completion to the AnimPanel it registers with in Awake. Launch picks
 * the direction and arms the item. Update then moves it each frame using a real-time delta and can
 * drag a followed transform along with it.
 */
using UnityEngine;
using SanGuo.Common;

public class AnimPanelItem : AnimPanelItemBase
{
    public AnimPanel parentPanel;
    
    public float Strength;
    
    public GameUIType SceneType;
    
    public float mDelayTime;

    bool itemActive = false;
    public Vector3 StartPosition = Vector3.zero;
    public Vector3 EndPosition = Vector3.zero;
  
    Transform mTrans;

    
    float mElapseTime = 0f;


    Vector3 mTargetPos = Vector3.zero;

    Vector3 mAnimError = new Vector3(1.0f, 1.0f, 0);

    
    Transform mTransFollowedObj;

    public GameObject ThisGameObject;
    // Use this for initialization

    void Awake()
    {
        mTrans = base.transform;

        if (parentPanel != null)
        {
            // Registration only happens if parentPanel is assigned in the inspector; otherwise the
            // panel never launches this item.
            parentPanel.RegisterItem(this);
        }

    }


    public GameUIType GetSceneType()
    {
        return SceneType;
    }

    void Update()
    {
        if (itemActive == true)
        {
            float rt = base.UpdateRealTimeDelta();

            mElapseTime += rt;
            // The delay counts from Launch, so items with different mDelayTime values start
            // staggered.
            if (mElapseTime >= mDelayTime)
            {
                if (mTrans.localPosition != mTargetPos)
                {
                    mTrans.localPosition = NGUIMath.SpringLerp(mTrans.localPosition, mTargetPos, Strength, rt);
                    if (mTransFollowedObj != null)
                    {
                        mTransFollowedObj.transform.localPosition = mTrans.localPosition;
                    }
                }
                else
                {
                    // The item stops only when its position equals the target exactly. The panel
                    // may already treat it as done earlier through the tolerance in GetComplate.
                    itemActive = false;
                    mElapseTime = 0;
                }
            }

        }
        
    }

    public void SetFollowedObject( Transform obj)
    {
        mTransFollowedObj = obj;
    }

    public override void Launch( bool turnOn)
    {
        if (turnOn == true)
        {
            // The position snaps to the origin before animating, so a relaunch mid-motion restarts
            // from that end point rather than continuing.
            mTrans.localPosition = StartPosition;
            mTargetPos = EndPosition;

        }
        else
        {
           
               mTrans.localPosition = EndPosition;
               mTargetPos = StartPosition;
           

            
        }

        mElapseTime = 0;

        itemActive = true;

        UpdateRealTimeDelta();
        
    }


    public bool GetComplate()
    {
        if (itemActive)
        {
            // Example: a target of (100, 0) and a position of (97, 2) give (3, 2), both under 5,
            // so the item counts as complete.
            Vector3 dis =  mTargetPos - mTrans.localPosition;

            dis.x = Mathf.Abs(dis.x);
            dis.y = Mathf.Abs( dis.y );
            // Done while the item is still active and within 5 units on x and y. Once it has
            // come to rest, it reports true.
            if (dis.x < 5.0f && dis.y < 5.0f)
            {
                return true;
            }

        }

        return !itemActive;
    }


    public void SetAct(bool bActive)
    {
        if (ThisGameObject != null)
        {
            ThisGameObject.SetActive(bActive);
        }
    }
    
}
