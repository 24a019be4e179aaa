/*
 * Pulses a UISprite's alpha by spring-lerping StartAlpha towards StopAlpha on real-time deltas.
 * When within 0.01 of the target, it swaps the pair, alternating fades 0 to 1 and 1 to 0 after the
 * first run from the inspector values.
 */
using UnityEngine;

public class SpriteAlphaEffect : IgnoreTimeScale 
{
	private float Strength                                       = 5.0f;
	private UISprite mUISprite;
	public float StartAlpha;
	public float StopAlpha;
	bool TextSwitch;
	// Use this for initialization
	void Start () {
		
	}
	void Awake()
	{
		// Keeps the last UISprite found in the hierarchy, so only that one fades.
		UISprite[] arrUIPresons = GetComponentsInChildren<UISprite>();
		foreach(UISprite Uisprite in arrUIPresons)
		{
			if(arrUIPresons!=null)
			{
				mUISprite = Uisprite;
			}
		}
		
		Color color = mUISprite.color;
		color.a = StartAlpha;
	}
	
	/// <summary>
	/// Color is a struct, so the alpha is set on a copy and the copy is assigned back to the
	/// sprite.
	/// </summary>
	void UpdateColor(float alphaValue)
	{
		Color color = mUISprite.color;
		color.a = StartAlpha;
		mUISprite.color = color;
	}
	// Update is called once per frame
	void Update () 
	{
		if (TextSwitch)
		{
			float delta     = UpdateRealTimeDelta(); 
			StartAlpha		=NGUIMath.SpringLerp(StartAlpha,StopAlpha,Strength,delta);
			if(Mathf.Abs(StopAlpha-StartAlpha)<=0.01f)
			{
				StartAlpha=StopAlpha;
				TextSwitch = false;
				StartAlpha	= 1f;
				StopAlpha	= 0f;
			}
			UpdateColor(StartAlpha);
		}
		if (!TextSwitch)
		{
			float delta     = UpdateRealTimeDelta(); 
			StartAlpha		=NGUIMath.SpringLerp(StartAlpha,StopAlpha,Strength,delta);
			if(Mathf.Abs(StopAlpha-StartAlpha)<=0.01f)
			{
				StartAlpha=StopAlpha;
				TextSwitch = true;
				StartAlpha	= 0f;
				StopAlpha	= 1f;
			}
			UpdateColor(StartAlpha);
			
		}
	}
}
