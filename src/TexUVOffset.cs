using UnityEngine;

/// <summary>
/// Scrolls the material's texture horizontally using unscaled time, so it keeps moving while the
/// game is paused.
/// </summary>
public class TexUVOffset : IgnoreTimeScale 
{
    public Material mUV;
    public bool UVStart;
    private float mDeltaCounter;
    public float ScrollSpeed;
	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (UVStart)
        {
            float delta     = UpdateRealTimeDelta();
            mDeltaCounter   += delta * ScrollSpeed;
            // The offset grows without bound. A wrapping texture repeats every 1.0.
            mUV.mainTextureOffset = new Vector2(mDeltaCounter,0);
        }
	}
}
