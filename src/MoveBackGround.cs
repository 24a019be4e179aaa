/*
 * Scrolls the material's main texture along X at ScrollSpeed per real-time second while
 * MoveBackGroundSwitch is on. The delta is read every frame, so turning the switch back on adds no
 * jump.
 */
using UnityEngine;

public class MoveBackGround : IgnoreTimeScale {
    public Material mMaterial;
    public bool          MoveBackGroundSwitch;
    private float        mDeltaCounter;
	public float ScrollSpeed=0.01f;
	// Use this for initialization
	void Start () {
	 
	}
	
	// Update is called once per frame
	void Update () 
    {
        float delta     = UpdateRealTimeDelta();
        if (MoveBackGroundSwitch)
        {
            mDeltaCounter   += delta * ScrollSpeed;
            mMaterial.mainTextureOffset = new Vector2(mDeltaCounter, 0);
        }
	}
}
