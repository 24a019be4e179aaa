/*
 * Shows a reward popup with either experience and money amounts or a custom text, then drifts it
 * upward and fades it out. UpdateData fills the controls, moves the popup to VisiblePos, raises
 * the static audio event and starts a timer. Update raises the popup step by step and, once
 * lastTime has passed, hides it through AlphaEffect. When the fade to zero alpha ends,
 * AlphaEffectStop returns the popup to the position captured in Awake.
 */
using System;
using System.Security;
using UnityEngine;

public class UIPopupReward : IgnoreTimeScale {

	/// <summary>
	/// InitCtrls never looks up labelRewardExp and labelRewardMoney, so they must be assigned in
	/// the Inspector; it overwrites the other four whenever a child with the matching name exists.
	/// </summary>
	public UILabel labelCustomText;
	public UILabel labelRewardExp;
	public UILabel labelRewardMoney;

	public UILabel labelRewardText;	//	背景文字：声望与金钱

	public UISprite spriteGoldIcon;	//	money icon
	public UISprite spriteExpIcon;	//	exp icon

	/// <summary>
	/// Time the popup stays up before the fade starts, measured in the values accumulated from
	/// UpdateRealTimeDelta.
	/// </summary>
	public float lastTime;
	
	string labelName_CustomText = "Label_Popup_Reward_customText";
	string labelName_RewardText="Label_UIPopupReward_Text";
	string spriteName_GoldIcon="Sprite_UIPopupReward_GoldIcon";
	string spriteName_ExpIcon="Sprite_UIPopupReward_ExpIcon";



	void InitCtrls()
	{
		if (!mInit)
		{
			UILabel[] arrayUILabel=GetComponentsInChildren<UILabel>();
			foreach (UILabel label in arrayUILabel)
			{
				if (label!=null)
				{
					if (label.name.CompareTo(labelName_RewardText)==0)
						labelRewardText=label;

					if (label.name.CompareTo(labelName_CustomText)==0)
						labelCustomText=label;
				}
			}

			{
				UISprite[] arrayUISprite=GetComponentsInChildren<UISprite>();
				foreach (UISprite sprite in arrayUISprite)
				{
					if (sprite!=null)
					{
						if (sprite.name.CompareTo(spriteName_GoldIcon)==0)
							spriteGoldIcon=sprite;

						if (sprite.name.CompareTo(spriteName_ExpIcon)==0)
							spriteExpIcon=sprite;
					}
				}
			}

			mInit=true;
		}
	}

	public Vector3 VisiblePos = Vector3.zero;
	Vector3 InitPos = Vector3.zero;

	AlphaEffect alphaEffect;

	void Awake()
	{
		alphaEffect = gameObject.GetComponent<AlphaEffect>();
		
		if ( alphaEffect != null )
		{
			alphaEffect.EvnAlphaEffectStop += new AlphaEffect.Delegate_AlphaEffectStop(AlphaEffectStop);
		}
		
		InitPos = transform.localPosition;
	}
	
	void AlphaEffectStop( float fTargetAlpha )
	{
		// Only a finished fade to fully transparent resets the position and colour; a fade to any
		// other alpha leaves both as they are.
		if ( fTargetAlpha == 0.0f )
		{
			transform.localPosition = InitPos;
			alphaEffect.ForceResetColor();
		}
	}

	public void UpdateData( long exp, long money, long baseExp, long baseMoney, string text )
	{
		InitCtrls();
		
		// A null or empty text shows the base experience and money; the exp and money arguments
		// themselves are not displayed.
		if (string.IsNullOrEmpty(text))
		{
			if (labelCustomText!=null)
				labelCustomText.enabled=false;
			
			if (labelRewardExp!=null)
				labelRewardExp.enabled=true;
			
			if (labelRewardMoney!=null)
				labelRewardMoney.enabled=true;
			
			if (spriteExpIcon!=null)
				spriteExpIcon.enabled=true;
			
			if (spriteGoldIcon!=null)
				spriteGoldIcon.enabled=true;
			
			if (labelRewardText!=null)
				labelRewardText.enabled=true;
			
			if (labelRewardExp!=null)
				labelRewardExp.text=Convert.ToString(baseExp);
			
			if (labelRewardMoney!=null)
				labelRewardMoney.text=Convert.ToString(baseMoney);
		}
		else
		{
			if (labelCustomText!=null)
				labelCustomText.enabled=true;
			
			if (labelRewardExp!=null)
				labelRewardExp.enabled=false;
			
			if (labelRewardMoney!=null)
				labelRewardMoney.enabled=false;
			
			if (spriteExpIcon!=null)
				spriteExpIcon.enabled=false;
			
			if (spriteGoldIcon!=null)
				spriteGoldIcon.enabled=false;
			
			if (labelRewardText!=null)
				labelRewardText.enabled=false;
			
			if (labelCustomText!=null)
				labelCustomText.text=text;
		}

		transform.localPosition = VisiblePos;
		mStart = true;
		
		if ( EvnPlayRewardAudio != null )
		{
			EvnPlayRewardAudio();
		}
		
		// All three timers start from the same value, so the elapsed time and the time since the
		// last move both begin at zero.
		mTimerOld = UpdateRealTimeDelta();
		mTimer = mTimerOld;
		mTimerLastMove = mTimerOld;
		
		if(alphaEffect != null)
		{
			alphaEffect.Visible = true;
		}
	}

	float	mTimer=0;
	float	mTimerOld=0;
	float	mTimerLastMove=0;
	
	bool	mStart=false;

	public delegate void	DelegatePlayRewardAudio();
	
	/// <summary>
	/// The event is static, so one subscriber hears UpdateData from every popup instance.
	/// </summary>
	public static event		DelegatePlayRewardAudio EvnPlayRewardAudio;

	bool	mInit=false;
	// Update is called once per frame
	void Update () 
	{
		if (mStart)
		{
			if ((mTimer - mTimerOld) > lastTime)
			{
				if(alphaEffect != null)
				{
					alphaEffect.Visible = false;
				}
				
				mStart=false;
			}
			
			// The check runs once per frame, so the popup rises at most 1.1 units per frame no
			// matter how short the frame is.
			if ( mTimer - mTimerLastMove >= 0.01f )
			{
				mTimerLastMove = mTimer;
				
				Vector3	pos= transform.localPosition;
				pos.y+=1.1f;
				transform.localPosition= pos;
			}
			
			mTimer += UpdateRealTimeDelta();
		}
	}
}
