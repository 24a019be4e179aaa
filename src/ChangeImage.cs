/*
 * Shows a numbered image on a child skinned mesh for a timed window after a roll is reported.
 * Start subscribes ChangePuckImage to the static OldTaskManager.EvnGetRollNum event and hides the
 * renderer. A roll of 1 to 6 picks the matching texture and arms a wait timer. Update later
 * applies that texture, shows the mesh, then hides it again once mHideTime has passed.
 */
using UnityEngine;

public class ChangeImage : IgnoreTimeScale
{
    public float mWaitTime = 100f;
    private float mWaitTimer = 0f;
    private bool mWaitNow = false;

    private float mHideTime = 2f;
    private bool mHideEnable = false;
    private float mHideTimer = 0f;
    private float mHideTimeBegin = 0f;

    public Texture2D mTexture;
    public Texture2D Texture0;
    public Texture2D Texture1;
    public Texture2D Texture2;
    public Texture2D Texture3;
    public Texture2D Texture4;
    public Texture2D Texture5;
    public Texture2D Texture6;

    public float mStartTime;

    private SkinnedMeshRenderer mMeshRender;

    void Start()
    {
        OldTaskManager.EvnGetRollNum += new OldTaskManager.Delegate_GetRollNum(ChangePuckImage);

        mMeshRender = this.GetComponentInChildren<SkinnedMeshRenderer>();

        if (mMeshRender != null)
        {
            mMeshRender.enabled = false;
        }
    }

    void PuckStartChangeImage()
    {
        mTexture = Texture0;
        // Assigning sharedMaterial changes the texture for every renderer that uses that material.
        mMeshRender.sharedMaterial.mainTexture = Texture0;
    }

    void ChangePuckImage(int rollNum)
    {
        mStartTime = 0f;
        mWaitTimer = 0;
        mWaitNow = true;

        UpdateRealTimeDelta();
        // A rollNum outside 1 to 6 leaves mTexture unchanged, so the image chosen earlier is shown
        // when the wait ends.
        if (rollNum == 1)
        {
            mTexture = Texture1;
        }

        if (rollNum == 2)
        {
            mTexture = Texture2;
        }

        if (rollNum == 3)
        {
            mTexture = Texture3;
        }

        if (rollNum == 4)
        {
            mTexture = Texture4;
        }

        if (rollNum == 5)
        {
            mTexture = Texture5;
        }

        if (rollNum == 6)
        {
            mTexture = Texture6;
        }
    }

	void Update () 
    {
	    if(mWaitNow)
        {
            mWaitTimer += UpdateRealTimeDelta();

            // mStartTime is zeroed on each roll, so this waits the full mWaitTime of accumulated
            // real time. With the defaults the image shows after 100 and hides 2 later.
            if(mWaitTimer-mStartTime>= mWaitTime )
            {
                mWaitNow = false;
                mMeshRender.sharedMaterial.mainTexture = mTexture;
                mMeshRender.enabled = true;

                mHideEnable = true;
                mHideTimer = 0;
                mHideTimeBegin = 0;
            }
        }

        if(mHideEnable)
        {
            mHideTimer += UpdateRealTimeDelta();

            if(mHideTimer-mHideTimeBegin>= mHideTime)
            {
                mHideEnable = false;

                if (mMeshRender != null)
                {
                    mMeshRender.enabled = false;
                }

            }
        }
        
	}
}
