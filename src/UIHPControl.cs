/*
 * Draws a row of nine hit-point slots. Filled slots show activeSprite, empty ones disableSprite,
 * and slots beyond MaxHp lockSprite. Only setting CurrentHp redraws the slots; changing MaxHp
 * takes effect on the next set.
 */
using UnityEngine;

public class UIHPControl : MonoBehaviour {

	public int mCurrentHp;
	public int CurrentHp
	{
		get
		{
			return mCurrentHp;
		}
		set
		{
			mCurrentHp = value;
			UpdateHp();
		}
	}

	int mMaxHp = 6;
	public int MaxHp
	{
		get
		{
			return mMaxHp;
		}
		set
		{
			mMaxHp = value;
		}
	}

	public UIFilledSprite slot1;
	public UIFilledSprite slot2;
	public UIFilledSprite slot3;
	public UIFilledSprite slot4;
	public UIFilledSprite slot5;
	public UIFilledSprite slot6;
	public UIFilledSprite slot7;
	public UIFilledSprite slot8;
	public UIFilledSprite slot9;

	public string activeSprite = string.Empty;
	public string lockSprite = string.Empty;
	public string disableSprite = string.Empty;

	void UpdateHp()
	{
		// For example, HP 3 with MaxHp 6 shows slots 1 to 3 active, 4 to 6 disabled and 7 to 9
		// locked.
		slot1.spriteName = mCurrentHp >= 1 ? activeSprite : disableSprite;
		slot2.spriteName = mCurrentHp >= 2 ? activeSprite : disableSprite;
		slot3.spriteName = mCurrentHp >= 3 ? activeSprite : disableSprite;
		slot4.spriteName = mCurrentHp >= 4 ? activeSprite : disableSprite;
		slot5.spriteName = mCurrentHp >= 5 ? activeSprite : disableSprite;
		slot6.spriteName = mCurrentHp >= 6 ? activeSprite : disableSprite;
		slot7.spriteName = mCurrentHp >= 7 ? activeSprite : disableSprite;
		slot8.spriteName = mCurrentHp >= 8 ? activeSprite : disableSprite;
		slot9.spriteName = mCurrentHp >= 9 ? activeSprite : disableSprite;

		// These run after the fills, so a locked slot overrides an active one.
		if(mMaxHp < 9)
		{
			slot9.spriteName = lockSprite;
		}
		if(mMaxHp < 8)
		{
			slot8.spriteName = lockSprite;
		}
		if(mMaxHp < 7)
		{
			slot7.spriteName = lockSprite;
		}
		if(mMaxHp < 6)
		{
			slot6.spriteName = lockSprite;
		}
		if(mMaxHp < 5)
		{
			slot5.spriteName = lockSprite;
		}
		if(mMaxHp < 4)
		{
			slot4.spriteName = lockSprite;
		}
		if(mMaxHp < 3)
		{
			slot3.spriteName = lockSprite;
		}
		if(mMaxHp < 2)
		{
			slot2.spriteName = lockSprite;
		}
		if(mMaxHp < 1)
		{
			slot1.spriteName = lockSprite;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
