/*
 * Equipment preview popup filled through public setters for name, attack, defence, level,
 * description, camp corner sprite, star count and image. Each setter first calls InitControls and
 * then writes only to a control that is non-null. A setter called while its control is unassigned
 * therefore leaves the display as it was instead of throwing. Attack and defence are shown as a
 * min-max range, and each is hidden together with its icon when both bounds are zero.
 */
using System;
using UnityEngine;
using SanGuo.Common;

public class PreviewEquipment : UIPopupBase
{
	// Obj
	private UILabel  mLabelName   = null;
	private UILabel  mLabelAtt    = null;
	private UILabel  mLabelDef    = null;
	private UILabel  mLabelLevel  = null;
	private UILabel  mLabelDes    = null;
	private UISprite mSprite_Camp = null;
	private UISprite mSprite_Icon_Attack  = null;
	private UISprite mSprite_Icon_Defence = null;
	private UISlider mUISliderCardLevel   = null;
	private OStarLevel mStarLevel         = null;
	private ODynamicImage mDynamicImage = null;
	// Obj节点名称

	private string mLabelName_Name            = "UILabel_UIEquipmentPrevie_CardName";
	private string mLabelName_Att             = "UILabel_UIEquipmentPrevie_Att";
	private string mLabelName_Def             = "UILabel_UIEquipmentPrevie_Def";
	private string mLabelName_Level           = "UILabel_UIEquipmentPrevie_Level";
	private string mLabelName_Des             = "UILabel_UIEquipmentPrevie_Des";
	private string mStartLevelName_StartLevel = "UILabel_UIEquipmentPrevie_StartLevel";
	private string mUISliderCardLevelName_UISliderCardLevel = "UILabel_UIEquipmentPrevie_Slider";
	private string mDynamicImageName = "UILabel_UIEquipmentPrevie_DynamicIamge";
	private string mSpriteName_Camp         = "Sprite_PopupEquipment_Camp";
	private string mSpriteName_Icon_Attack  = "Sprite_UIEquipmentPreview_Icon_Attack";
	private string mSpriteName_Icon_Defence = "Sprite_UIEquipmentPreview_Icon_Defence";
	// 构造
	public PreviewEquipment()
	{

	}
	// 初始化UI

	protected override void InitControls()
	{

	}
	public void UIEquipmentInitControls()
	{

	}
	public void SetEquipName(string name)
	{
		InitControls();
		if (mLabelName != null)
		{
			mLabelName.text = name;
		}
	}
	public void SetEquipAtt(string Att)
	{
		InitControls();
		// Needs the attack icon as well as the label, the same pair SetAttack checks, though only
		// the label text is written.
		if (mLabelAtt != null && mSprite_Icon_Attack != null)
		{
			mLabelAtt.text = Att;
		}
	}
	public void SetAttack(int min,int max)
	{
		InitControls();
		if (mLabelAtt != null && mSprite_Icon_Attack != null)
		{
			// Zero for both bounds hides label and icon and returns before the text is set. Any
			// other pair re-enables both, so a later non-zero call makes them visible again. For
			// example, (0, 0) hides them and (0, 5) shows 0-5.
			if (min == 0 && max == 0)
			{
				mLabelAtt.enabled = false;
				mSprite_Icon_Attack.enabled = false;
				return;
			}
			else
			{
				mLabelAtt.enabled = true;
				mSprite_Icon_Attack.enabled = true;
			}
			// There is no ordering check: min 12 and max 18 show 12-18, while 18 and 12 show
			// 18-12.
			mLabelAtt.text = System.Convert.ToString(min) + "-" + System.Convert.ToString(max);
		}

	}

	public void SetLevel(int level)
	{
		InitControls();
		if (mLabelLevel != null)
		{
			mLabelLevel.text = System.Convert.ToString(level);
		}
	}
	public void SetDefence(int min,int max)
	{
		InitControls();
		if (mLabelDef != null && mSprite_Icon_Defence != null)
		{
			// Same rule as SetAttack: both zero hides the defence label and icon, and any other
			// pair shows them with the range text.
			if (min == 0 && max == 0)
			{
				mLabelDef.enabled = false;
				mSprite_Icon_Defence.enabled =false;
				return;
			}
			else
			{
				mLabelDef.enabled = true;
				mSprite_Icon_Defence.enabled = true;
			}
			mLabelDef.text = System.Convert.ToString(min) + "-" + System.Convert.ToString(max);
		}
	}
	public void SetDesc(string dest)
	{
		InitControls();
		if (mLabelDes != null)
		{
			mLabelDes.text = dest;
		}
	}
	public void SetCampType(CardCamp_Type type)
	{
		InitControls();
		if (mSprite_Camp == null)
		{
			return;
		}
		// Camp types other than these three leave the current corner sprite unchanged.
		switch (type)
		{
		case CardCamp_Type.CCT_Wei:
			mSprite_Camp.spriteName = "图片_卡牌_边角_魏";
			break;
		case CardCamp_Type.CCT_Shu:
			mSprite_Camp.spriteName = "图片_卡牌_边角_蜀";
			break;
		case CardCamp_Type.CCT_Wu:
			mSprite_Camp.spriteName = "图片_卡牌_边角_吴";
			break;
		}

	}
	public void SetEquipDef(string Def)
	{
		InitControls ();
		if (mLabelDef != null)
		{
			mLabelDef.text = Def;
		}
	}

	public void SetStarLevel(int level)
	{
		InitControls();
		if (mStarLevel != null)
		{
			mStarLevel.StarLevel = level;
		}
	}
	public void SetEquipImage(string imgName)
	{
		InitControls();
		if (mDynamicImage != null)
		{
			// Backslashes are turned into forward slashes before loading, so equip\icon is
			// requested as equip/icon. A null name throws here.
			imgName = imgName.Replace("\\", "/");
			mDynamicImage.SetTexture(imgName);
		}
	}

	// 检测UI相应刷新时间
	void Update()
	{
		
	}
	
	private void ChildButtonClicked(int index)
	{
		AnimPanel animePanel = AnimPanel.GetActiveAnimPanel();
		switch(index)
		{
		case 0:
			break;
		case 1:
			break;
		}
	}
}
