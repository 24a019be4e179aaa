/*
 * Animates a diagonal stack of six textures, spaced in 20-unit steps with falling alpha, one slot
 * forward or back. Init finds them by the names Texture1 to Texture6. Setting StartEffect or
 * StartBackEffect makes Update ease each texture toward a neighbouring slot, and once the leaving
 * texture has faded, EffectDone ends the run and ResetItem snaps every texture home in the same
 * frame.
 */
using UnityEngine;

public class ChooseHeroBack : IgnoreTimeScale {
	private UITexture UIT1;
	private UITexture UIT2;
	private UITexture UIT3;
	private UITexture UIT4;
	private UITexture UIT5;
	private UITexture UIT6;
	
	private Vector3	UIT1Pos = new Vector3(0.0f,0.0f,0.0f);
	private Vector3	UIT2Pos = new Vector3(-20.0f,-20.0f,0.0f);
	private Vector3	UIT3Pos = new Vector3(-40.0f,-40.0f,0.0f);
	private Vector3	UIT4Pos = new Vector3(-60.0f,-60.0f,0.0f);
	private Vector3	UIT5Pos = new Vector3(20.0f,20.0f,0.0f);
	private Vector3	UIT6Pos = new Vector3(-80.0f,-80.0f,0.0f);
	
	private float UI1Alpha = 1.0f; 
	private float UI2Alpha = 0.6f; 
	private float UI3Alpha = 0.4f; 
	private float UI4Alpha = 0.2f; 
	/// <summary>
	/// Left at 0, so textures 5 and 6 are invisible after a reset.
	/// </summary>
	private float UI5Alpha; 
	private float UI6Alpha; 
	
	public bool StartEffect = false;
	public bool StartBackEffect = false;
	private bool StopEffect = false;
	
	private bool UT1Switch = false;
	private bool UT2Switch = false;
	private bool UT3Switch = false;
	private bool UT4Switch = false;

	// Use this for initialization
	void Start () {
			
		Init();
	
	}
	public void Init()
	{
		UITexture[] uit = gameObject.GetComponentsInChildren<UITexture>();
		foreach(UITexture uitn in uit)
		{
			if(uitn.name.CompareTo("Texture1") == 0)
			{
				UIT1 = uitn;
			}
			if(uitn.name.CompareTo("Texture2") == 0)
			{
				UIT2 = uitn;
			}
			if(uitn.name.CompareTo("Texture3") == 0)
			{
				UIT3 = uitn;
			}
			if(uitn.name.CompareTo("Texture4") == 0)
			{
				UIT4 = uitn;
			}
			if(uitn.name.CompareTo("Texture5") == 0)
			{
				UIT5 = uitn;
			}
			if(uitn.name.CompareTo("Texture6") == 0)
			{
				UIT6 = uitn;
			}
		}	
		
	}
	private void ResetItem()
	{
		UIT1.alpha = UI1Alpha;
		UIT1.transform.localPosition	= UIT1Pos;
		
		UIT2.alpha = UI2Alpha;
		UIT2.transform.localPosition	= UIT2Pos;
		
		UIT3.alpha = UI3Alpha;
		UIT3.transform.localPosition	= UIT3Pos;
		
		UIT4.alpha = UI4Alpha;
		UIT4.transform.localPosition	= UIT4Pos;
		
		UIT5.alpha = UI5Alpha;
		UIT5.transform.localPosition	= UIT5Pos;
	
		UIT6.alpha = UI6Alpha;
		UIT6.transform.localPosition	= UIT6Pos;
		
	}
	
	private void EffectDone()
	{

		// UT1Switch is set true just before each call and never cleared, so every call stops the
		// forward run and requests a reset.
		if(UT1Switch){
			StartEffect = false;
			StopEffect = true;
		}

 
	}
	
	// Update is called once per frame
	void Update () {
		
		
		//向前播放一格 动画效果
		if(StartEffect)
		{
			
			// Each frame moves every value 10% of the remaining way, so timing counts frames, not
			// seconds: from the reset alpha of 1, texture 1 goes 1, 0.9, 0.81 and drops below 0.1
			// after 22 frames.
			UIT1.alpha = Mathf.Lerp(UIT1.alpha,0.0f,0.1f);
			UIT1.transform.localPosition	= Vector3.Lerp(UIT1.transform.localPosition,new Vector3(20.0f,20.0f,0.0f),0.1f);
			
			UIT2.alpha = Mathf.Lerp(UIT2.alpha,UI1Alpha,0.1f);
			UIT2.transform.localPosition	= Vector3.Lerp(UIT2.transform.localPosition,UIT1Pos,0.1f);
			
			UIT3.alpha = Mathf.Lerp(UIT3.alpha,UI2Alpha,0.1f);
			UIT3.transform.localPosition	= Vector3.Lerp(UIT3.transform.localPosition,UIT2Pos,0.1f);
			
			UIT4.alpha = Mathf.Lerp(UIT4.alpha,UI3Alpha,0.1f);
			UIT4.transform.localPosition	= Vector3.Lerp(UIT4.transform.localPosition,UIT3Pos,0.1f);

			// Texture 6 moves into texture 4's slot; texture 5 stays put.
			UIT6.alpha = Mathf.Lerp(UIT6.alpha,UI4Alpha,0.1f);
			UIT6.transform.localPosition	= Vector3.Lerp(UIT6.transform.localPosition,UIT4Pos,0.1f);
			
			if(UIT1.alpha < 0.1f)
			{
				UIT1.alpha =0;
				UT1Switch = true;
				EffectDone();
			}
			
		}
		//向后播放一格 动画效果
		if(StartBackEffect)
		{
			
			// Backward run: textures 1 to 3 each move one slot deeper, texture 4 fades toward
			// texture 6's slot, and texture 5 fades in at the front.
			UIT1.alpha = Mathf.Lerp(UIT1.alpha,UI2Alpha,0.1f);
			UIT1.transform.localPosition	= Vector3.Lerp(UIT1.transform.localPosition,UIT2Pos,0.1f);
			
			UIT2.alpha = Mathf.Lerp(UIT2.alpha,UI3Alpha,0.1f);
			UIT2.transform.localPosition	= Vector3.Lerp(UIT2.transform.localPosition,UIT3Pos,0.1f);
			
			UIT3.alpha = Mathf.Lerp(UIT3.alpha,UI4Alpha,0.1f);
			UIT3.transform.localPosition	= Vector3.Lerp(UIT3.transform.localPosition,UIT4Pos,0.1f);
			
			UIT4.alpha = Mathf.Lerp(UIT4.alpha,0.0f,0.1f);
			UIT4.transform.localPosition	= Vector3.Lerp(UIT4.transform.localPosition,new Vector3(-80.0f,-80.0f,0.0f),0.1f);
			
			UIT5.alpha = Mathf.Lerp(UIT5.alpha,1.0f,0.1f);
			UIT5.transform.localPosition	= Vector3.Lerp(UIT5.transform.localPosition,UIT1Pos,0.1f);
			
			// From the reset alpha of 0.2, texture 4 falls below 0.02 after 22 frames, the same
			// count as the forward run.
			if(UIT4.alpha < 0.02f)
			{
				UIT1.alpha =UI2Alpha;
				UT1Switch = true;
				StartBackEffect = false;
				EffectDone();
			}
		}
		//复原Item状态
		if(StopEffect){
			// ResetItem assumes all six textures were found; a missing one throws here.
			ResetItem();
			StopEffect = false;
		}
	}
}
