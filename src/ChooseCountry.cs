/*
 * Shows one of three country presentations. Start finds three UISlicedSprites by configured names,
 * plus a sprite and a label by fixed names, then applies sDefaultCountry through
 * ChildButtonClicked. Each recognised code turns on one sprite, turns off the other two, and sets
 * the label text and sprite name.
 */
using UnityEngine;
using System;



public class ChooseCountry : MonoBehaviour {


	//登陆界面静态图片
	public	string		sCountryWei;
	public	string		sCountryWu;
	public	string		sCountryShu;
	
	private	UISlicedSprite		uCountryWei;
	private	UISlicedSprite		uCountryWu;
	private	UISlicedSprite		uCountryShu;

	//背景描述
	private	UILabel						mLabel_CountryContent;
	private	string						mLabelName_CountryContent= "Label_Login_CountryContent";
	
	private	UISprite					mSprite_CountryImage;
	private	string						mSpriteName_CountryImage= "Sprite_CountryImage";

	public	int							sDefaultCountry = 20001;
	
	void Start () {
		
		
		//获取资源对象
		UISlicedSprite[] temp = gameObject.GetComponentsInChildren<UISlicedSprite>();
		
		// If several children share a name, the last one found is kept; a name never found leaves
		// its field null, and ChildButtonClicked then throws for any recognised code.
		foreach (UISlicedSprite obj in temp) 
		{
			if(obj!=null && obj.name.CompareTo(sCountryWei)==0)
			{
				uCountryWei = obj;
			}
			if(obj!=null && obj.name.CompareTo(sCountryWu)==0)
			{
				uCountryWu = obj;
			}
			if(obj!=null && obj.name.CompareTo(sCountryShu)==0)
			{
				uCountryShu = obj;
			}
		}
		
		
		//初始化相对应的背影描述
		UISprite[] tempSprites = gameObject.GetComponentsInChildren<UISprite>();
		
		foreach (UISprite obj in tempSprites) 
		{
			if(obj!=null && obj.name.CompareTo(mSpriteName_CountryImage)==0)
			{
				mSprite_CountryImage = obj;
			}
			
			
		}	
		
		//初始化相对应的背影描述
		UILabel[] tempLabels = gameObject.GetComponentsInChildren<UILabel>();
		
		foreach (UILabel obj in tempLabels) 
		{
			if(obj!=null && obj.name.CompareTo(mLabelName_CountryContent)==0)
			{
				mLabel_CountryContent = obj;
			}
		}	
		
		//设定默认国家界面
		ChildButtonClicked(sDefaultCountry);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// 子对象切换逻辑
	/// </summary>
	void ChildButtonClicked(int index)
	{
		// 20001 selects the sCountryWei sprite, 20002 selects sCountryShu and 20003 selects
		// sCountryWu; any other code changes nothing.
		switch(index)
		{
		case 20003:
			uCountryWu.enabled = true;
			uCountryShu.enabled = false;
			uCountryWei.enabled = false;		
			// The char '\n' joins as a newline because the left operand is already a string.
			mLabel_CountryContent.text = "三国时期的吴国" + '\n' + "  (公元229年-280年)";
			mSprite_CountryImage.spriteName = "图片_美术字_吴";
			break;
		case 20002:
			uCountryShu.enabled = true;
			uCountryWu.enabled = false;
			uCountryWei.enabled = false;
			mLabel_CountryContent.text = "三国时期的蜀国" + '\n' + "  (公元229年-280年)";
			mSprite_CountryImage.spriteName = "图片_美术字_蜀";
			break;
		case 20001:
			uCountryWei.enabled = true;	
			uCountryShu.enabled = false;
			uCountryWu.enabled = false;
			mLabel_CountryContent.text = "三国时期的魏国" + '\n' + "  (公元229年-280年)";		
			mSprite_CountryImage.spriteName = "图片_美术字_魏";
			break;
		default:
			break;
		}
	}	
}
