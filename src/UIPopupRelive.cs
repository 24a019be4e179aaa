/*
 * Drives a popup that shows one card's stats, a choice between two relive costs (card or dan) and
 * up to two target cards the card can be relived into. InitControls runs once, finds the child
 * labels, sprites and dynamic images by their exact GameObject names, and caches them. Every
 * public setter calls InitControls first, so callers may use the setters before Start.
 * SetReliveCardID clears both target slots and refills them from the card's comma-separated target
 * list. The two selection methods and ChildButtonClicked keep the highlighted border and the
 * stored choice in step, and GetCostType and GetReliveCardKind report that choice back.
 */
using System;
using System.Security;
using System.Text;
using UnityEngine;

public class UIPopupRelive : IgnoreTimeScale
{
	/// <summary>
	/// Cached child controls; each stays null when no child carries the matching name, which is why
	/// every use is null-checked.
	/// </summary>
	UILabel mLabelName;
	UILabel mLabelLevel;
	UILabel mLabelAttack;
	UILabel mLabelDefend;

	UILabel mLabelRelivedCard_1_Attack;
	UILabel mLabelRelivedCard_2_Attack;
	UILabel mLabelRelivedCard_1_Defence;
	UILabel mLabelRelivedCard_2_Defence;
	UILabel mLabelRelivedCard_1_Level;
	UILabel mLabelRelivedCard_2_Level;
	UILabel mLabelRelivedCard_1_CardName;
	UILabel mLabelRelivedCard_2_CardName;
	UILabel mLabelRelivedCard_1_CardRank;
	UILabel mLabelRelivedCard_2_CardRank;
	UILabel mLabelRelivedCard_1_RelivedSkill;
	UILabel mLabelRelivedCard_2_RelivedSkill;

	UISlider mSliderProgress;

	UISprite mSpriteCardImage;

	OStarLevel mStarLevel;

	ODynamicImage mDynImg_ReliveCostCardIcon;
	ODynamicImage mDynImg_ReliveCostIcon;
	ODynamicImage mDynImg_ReliveCostCardBorder;
	ODynamicImage mDynImg_ReliveCostDanBorder;

	ODynamicImage mDynImg_RelivedCard_1;
	ODynamicImage mDynImg_RelivedCard_2;
	ODynamicImage mDynImg_RelivedCard_1_Border;
	ODynamicImage mDynImg_RelivedCard_2_Border;

	bool	mInit=false;

	/// <summary>
	/// Child GameObject names that InitControls looks up; if an object is renamed in the prefab but
	/// this string is not, the matching control stays null and its setter silently does nothing.
	/// </summary>
	string 	mLabelName_Name="Label_Relive_Card_Name";
	string 	mLabelName_Level="Label_Relive_Card_Level";
	string 	mLabelName_Attack="Label_Relive_Card_Attack";
	string 	mLabelName_Defend="Label_Relive_Card_Defend";
	
	string 	mLabelName_RelivedCard_1_Attack="Label_Relive_RelivedCard_1_Attack";
	string 	mLabelName_RelivedCard_2_Attack="Label_Relive_RelivedCard_2_Attack";
	string 	mLabelName_RelivedCard_1_Defence="Label_Relive_RelivedCard_1_Defence";
	string 	mLabelName_RelivedCard_2_Defence="Label_Relive_RelivedCard_2_Defence";
	string 	mLabelName_RelivedCard_1_Level="Label_Relive_RelivedCard_1_Level";
	string 	mLabelName_RelivedCard_2_Level="Label_Relive_RelivedCard_2_Level";
	string 	mLabelName_RelivedCard_1_CardName="Label_Relive_RelivedCard_1_CardName";
	string 	mLabelName_RelivedCard_2_CardName="Label_Relive_RelivedCard_2_CardName";
	string 	mLabelName_RelivedCard_1_CardRank="Label_Relive_RelivedCard_1_CardRank";
	string 	mLabelName_RelivedCard_2_CardRank="Label_Relive_RelivedCard_2_CardRank";
	string 	mLabelName_RelivedCard_1_RelivedSkill="Label_Relive_RelivedCard_1_ReliveSkill";
	string 	mLabelName_RelivedCard_2_RelivedSkill="Label_Relive_RelivedCard_2_ReliveSkill";
	
	string	mSpriteName_CardImage="Sprite_Relive_CardImage";

	string	mDynamicImageName_ReliveCostCardIcon="DynamicImage_ReliveCostCard";
	string	mDynamicImageName_ReliveCostIcon="DynamicImage_ReliveCostImage";

	string	mDynamicImageName_RelivedCard_1="DynamicImage_RelivedCard_1";
	string	mDynamicImageName_RelivedCard_2="DynamicImage_RelivedCard_2";

	string	mDynamicImageName_CostCardBorder="DynamicImage_ReliveCostCardBorder";
	string	mDynamicImageName_CostDanBorder="DynamicImage_ReliveCostDanBorder";

	string	mDynamicImageName_RelivedCard_1_Border="DynamicImage_RelivedCard_1_Border";
	string	mDynamicImageName_RelivedCard_2_Border="DynamicImage_RelivedCard_2_Border";

	/// <summary>
	/// Texture path that Start applies to the cost icon image.
	/// </summary>
	string	mReliveCostIconTextureName="image/prop_head/精力大_头像";

	/// <summary>
	/// Values line up with SetSelectedButtonEnabled's flag minus one: flag 1 gives RCT_Card, flag 2
	/// gives RCT_Dan, and anything else gives Unknown.
	/// </summary>
	public enum		ReliveCostType
	{
		RCT_Card		=	0,
		RCT_Dan			=	1,
		Unknown
	}
	
	ReliveCostType	mReliveCostType=ReliveCostType.Unknown;

	/// <summary>
	/// Selected target slot; flag 1 of SetRelivedCardSelectedButtonEnabled gives RCK_1 and flag 2
	/// gives RCK_2.
	/// </summary>
	public enum  RelivedCardKind
	{
		RCK_1			=0,
		RCK_2			=1,
		Unknown
	}

	RelivedCardKind mRelivedCardKind=RelivedCardKind.Unknown;

	/// <summary>
	/// Stays Unknown until the first selection with flag 1 or 2; later calls with any other flag
	/// keep the previously chosen slot.
	/// </summary>
	public RelivedCardKind GetReliveCardKind()
	{
		return mRelivedCardKind;
	}

	/// <summary>
	/// Unlike the target slot, the cost type is reset to Unknown on every SetSelectedButtonEnabled
	/// call and is set again only for flag 1 or 2.
	/// </summary>
	public ReliveCostType GetCostType()
	{
		return	mReliveCostType;
	}

	/// <summary>
	/// Hides both target borders, then shows the border for flag 1 or 2 and records that slot. Flag
	/// 0 (used by ClearRelivedInfo) or any other value leaves no border visible but keeps
	/// mRelivedCardKind as it was.
	/// </summary>
	public void SetRelivedCardSelectedButtonEnabled( int	flag )
	{
		InitControls();

		if (mDynImg_RelivedCard_1_Border!=null)
			mDynImg_RelivedCard_1_Border.SetVisible(false);

		if (mDynImg_RelivedCard_2_Border!=null)
			mDynImg_RelivedCard_2_Border.SetVisible(false);

		switch (flag)
		{
		case 0:
			break;
		case 1:
		{		
			if (mDynImg_RelivedCard_1_Border!=null)
				mDynImg_RelivedCard_1_Border.SetVisible(true);

			mRelivedCardKind=RelivedCardKind.RCK_1;
		}
		break;
		case 2:
		{
			if (mDynImg_RelivedCard_2_Border!=null)
				mDynImg_RelivedCard_2_Border.SetVisible(true);

			mRelivedCardKind=RelivedCardKind.RCK_2;
		}
		break;
		default:
			break;
		}
	}

	/* 
	 * flag     0-none 1-card 2-dan
	 */
	public void SetSelectedButtonEnabled( int	flag )
	{
		InitControls();

		if (mDynImg_ReliveCostCardBorder!=null)
			mDynImg_ReliveCostCardBorder.SetVisible(false);
		if (mDynImg_ReliveCostDanBorder!=null)
			mDynImg_ReliveCostDanBorder.SetVisible(false);

		// Reset before the switch so that flag 0 or an unexpected flag leaves no cost chosen,
		// which matches no border being shown.
		mReliveCostType=ReliveCostType.Unknown;

		switch (flag)
		{
		case 0:
			{
			}
		break;
		case 1:
			{
				if (mDynImg_ReliveCostCardBorder!=null)
					mDynImg_ReliveCostCardBorder.SetVisible(true);

				mReliveCostType=ReliveCostType.RCT_Card;
			}
		break;
		case 2:
			{
				if (mDynImg_ReliveCostDanBorder!=null)
					mDynImg_ReliveCostDanBorder.SetVisible(true);
			
				mReliveCostType=ReliveCostType.RCT_Dan;
			}
		break;
		default:
			break;
		}
	}

	/// <summary>
	/// Searches once per component, because mInit blocks any later pass, so a child added or
	/// activated afterwards is never picked up. GetComponentsInChildren skips inactive children by
	/// default, so the named objects must be active at the first call. When two children share a
	/// name, the later one in the returned order wins.
	/// </summary>
	void InitControls()
	{
		if (!mInit)
		{
			UILabel[] arrayUILabel=GetComponentsInChildren<UILabel>();
			foreach (UILabel label in arrayUILabel)
			{
				if (label!=null)
				{
					if (label.name.CompareTo(mLabelName_Name)==0)
						mLabelName=label;

					if (label.name.CompareTo(mLabelName_Level)==0)
						mLabelLevel=label;

					if (label.name.CompareTo(mLabelName_Attack)==0)
						mLabelAttack=label;

					if (label.name.CompareTo(mLabelName_Defend)==0)
						mLabelDefend=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_1_Attack)==0)
						mLabelRelivedCard_1_Attack=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_2_Attack)==0)
						mLabelRelivedCard_2_Attack=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_1_Defence)==0)
						mLabelRelivedCard_1_Defence=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_2_Defence)==0)
						mLabelRelivedCard_2_Defence=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_1_Level)==0)
						mLabelRelivedCard_1_Level=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_2_Level)==0)
						mLabelRelivedCard_2_Level=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_1_CardName)==0)
						mLabelRelivedCard_1_CardName=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_2_CardName)==0)
						mLabelRelivedCard_2_CardName=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_1_CardRank)==0)
						mLabelRelivedCard_1_CardRank=label;

					if (label.name.CompareTo(mLabelName_RelivedCard_2_CardRank)==0)
						mLabelRelivedCard_2_CardRank=label;
				
					if (label.name.CompareTo(mLabelName_RelivedCard_1_RelivedSkill)==0)
						mLabelRelivedCard_1_RelivedSkill=label;
				
					if (label.name.CompareTo(mLabelName_RelivedCard_2_RelivedSkill)==0)
						mLabelRelivedCard_2_RelivedSkill=label;	
				}
			}

			UISprite[] arraySprite=GetComponentsInChildren<UISprite>();

			foreach (UISprite sprite in arraySprite)
			{
				if (sprite!=null&&sprite.name.CompareTo(mSpriteName_CardImage)==0)
					mSpriteCardImage=sprite;
			}

			//	图片ctrl
			ODynamicImage[] arrayDynImg=GetComponentsInChildren<ODynamicImage>();

			foreach (ODynamicImage dynImg in arrayDynImg)
			{
				if (dynImg!=null)
				{
					if (dynImg.name.CompareTo(mDynamicImageName_ReliveCostCardIcon)==0)
						mDynImg_ReliveCostCardIcon=dynImg;

					if (dynImg.name.CompareTo(mDynamicImageName_ReliveCostIcon)==0)
						mDynImg_ReliveCostIcon=dynImg;

					if (dynImg.name.CompareTo(mDynamicImageName_CostCardBorder)==0)
						mDynImg_ReliveCostCardBorder=dynImg;

					if (dynImg.name.CompareTo(mDynamicImageName_CostDanBorder)==0)
						mDynImg_ReliveCostDanBorder=dynImg;

					if (dynImg.name.CompareTo(mDynamicImageName_RelivedCard_1)==0)
						mDynImg_RelivedCard_1=dynImg;
	
					if (dynImg.name.CompareTo(mDynamicImageName_RelivedCard_2)==0)
						mDynImg_RelivedCard_2=dynImg;

					if (dynImg.name.CompareTo(mDynamicImageName_RelivedCard_1_Border)==0)
						mDynImg_RelivedCard_1_Border=dynImg;

					if (dynImg.name.CompareTo(mDynamicImageName_RelivedCard_2_Border)==0)
						mDynImg_RelivedCard_2_Border=dynImg;
				}
			}


			// The slider and star level take the first matching component anywhere under this
			// object rather than one found by name.
			mSliderProgress=GetComponentInChildren<UISlider>();

			mStarLevel=GetComponentInChildren<OStarLevel>();

			mInit=true;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Applies defaults after lookup: the cost icon texture, card as the cost, and the first
		// target slot highlighted.
		InitControls();

        if (mDynImg_ReliveCostIcon != null)
        {
            mDynImg_ReliveCostIcon.SetTexture(mReliveCostIconTextureName);
        }
		
          SetSelectedButtonEnabled(1);
		  SetRelivedCardSelectedButtonEnabled(1);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Fills the main card's labels. Attack and defence are shown as "min-max", so minAttack 12.5
	/// and maxAttack 20 give "12.5-20", with Convert.ToString formatting the floats under the
	/// current culture.
	/// </summary>
	public void UpdateData( string name, int level, float minAttack, float maxAttack, float minDefend, float maxDefend )
	{
		if (!mInit)
		{
			InitControls();

			mInit=true;
		}

		if (mLabelName!=null)
			mLabelName.text=name;

		if (mLabelLevel!=null)
			mLabelLevel.text=Convert.ToString(level);

		if (mLabelAttack!=null)
			mLabelAttack.text=Convert.ToString(minAttack)+"-"+Convert.ToString(maxAttack);

		if (mLabelDefend!=null)
			mLabelDefend.text=Convert.ToString(minDefend)+"-"+Convert.ToString(maxDefend);
	}

	/// <summary>
	/// Blanks every target-slot label by passing each setter its clear value (-1, an empty string
	/// or null) and hides both target borders; the target images are left to the caller.
	/// </summary>
	public void ClearRelivedInfo()
	{
		SetRelivedCardSelectedButtonEnabled(0);
		SetRelivedCardAttack1(-1,-1);
		SetRelivedCardAttack2(-1,-1);
		SetRelivedCardDefence1(-1,-1);
		SetRelivedCardDefence2(-1,-1);
		SetRelivedCardLevel1(-1);
		SetRelivedCardLevel2(-1);
		SetRelivedCardName1( string.Empty );
		SetRelivedCardName2( string.Empty );
		SetRelivedCardRank1( string.Empty );
		SetRelivedCardRank2( string.Empty );
		SetRelivedCardRelivedSkill1(null);
		SetRelivedCardRelivedSkill2(null);
	}


	int			mReliveCardID=-1;
	/// <summary>
	/// Resets both slots (labels, and images via mask 3), stores the card ID, then reads the card's
	/// target list. Full-width commas are first turned into ASCII commas, and the result is written
	/// back into ci.mReliveTarget. For example, "101，102" becomes "101,102" and splits into
	/// ["101","102"], so slot 1 is filled from card 101 and slot 2 from card 102; entries after the
	/// second are ignored. An empty list splits into one empty entry, on which Convert.ToInt32
	/// throws a FormatException.
	/// </summary>
	public void SetReliveCardID( CardInfo ci )
	{
		ClearRelivedInfo();
		SetRelivedCardImageVisible(3,false);
		
		mReliveCardID = ci.mCardID;

		ci.mReliveTarget = ci.mReliveTarget.Replace( '，', ',');
		string[]	array=ci.mReliveTarget.Split(new char[1]{','});

		if ( array.Length > 0)
		{
			if ( array.Length>0)
			{
				int aReliveTarget = Convert.ToInt32(array[0]);

				CardInfo	reliveTargetInfo= CardManager.GetInst().GetCard(aReliveTarget);
				// The slot 1 image is shown only when the target card exists; an unknown ID leaves
				// the slot hidden and blank from the reset above.
				if (reliveTargetInfo!=null)
				{
					SetRelivedCardImageVisible(1,true);

					if ( mDynImg_RelivedCard_1!= null  )
						mDynImg_RelivedCard_1.SetTexture(	OldResourcesManger.GetInst().GetImageName( reliveTargetInfo.mHeadIconID, true) );

					// Stats are truncated to int for display, so 15.9 shows as 15.
					SetRelivedCardAttack1((int)reliveTargetInfo.mMinAtk,(int)reliveTargetInfo.mMaxAtk);
					SetRelivedCardDefence1((int)reliveTargetInfo.mMinDef,(int)reliveTargetInfo.mMaxDef);
					SetRelivedCardLevel1( reliveTargetInfo.mLevel );
					SetRelivedCardName1(StringManager.GetInst().GetCardTextString(reliveTargetInfo.mNameID));
					
					SetRelivedCardRank1(CardManager.GetRankNameByID(reliveTargetInfo.mCardID));
				}
			}					

			if ( array.Length>1)
			{
				// The slot 2 image is made visible as soon as a second entry exists, before its
				// card lookup; if the lookup finds no card, the slot 2 labels stay blank.
				SetRelivedCardImageVisible(2,true);

				int reliveTarget = Convert.ToInt32( array[1] );
				{
					CardInfo	reliveTargetInfo= CardManager.GetInst().GetCard(reliveTarget);
					if (reliveTargetInfo!=null)
					{
						if ( mDynImg_RelivedCard_2!= null  )
							mDynImg_RelivedCard_2.SetTexture(OldResourcesManger.GetInst().GetImageName( reliveTargetInfo.mHeadIconID, true) );

						SetRelivedCardAttack2((int)reliveTargetInfo.mMinAtk,(int)reliveTargetInfo.mMaxAtk);
						SetRelivedCardDefence2((int)reliveTargetInfo.mMinDef,(int)reliveTargetInfo.mMaxDef);
						SetRelivedCardLevel2( reliveTargetInfo.mLevel );
						SetRelivedCardName2(StringManager.GetInst().GetCardTextString(reliveTargetInfo.mNameID));
						
						SetRelivedCardRank2(CardManager.GetRankNameByID(reliveTargetInfo.mCardID));
					}
				}
			}
		}
	}

	/// <summary>
	/// Scans for an exact match and skips null or empty entries, so searching for an empty item
	/// returns false even when the array holds one.
	/// </summary>
	bool	IsArrayExsitString( string[] array, string item )
	{
		for (int i=0; i<array.Length; i++)
		{
			string	str=array[i];

			if (!string.IsNullOrEmpty(str))
			{
				if (str.CompareTo(item)==0)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// iType is a bit mask: 1 selects target 1, 2 selects target 2 and 3 selects both, which is how
	/// SetReliveCardID hides both slots at once.
	/// </summary>
	public void SetRelivedCardImageVisible( int	iType, bool bVisible )
	{
		InitControls();

		if ((iType&1)==1 && mDynImg_RelivedCard_1 != null)
			mDynImg_RelivedCard_1.SetVisible(bVisible);

		if ((iType&2)==2 && mDynImg_RelivedCard_2 != null)
			mDynImg_RelivedCard_2.SetVisible(bVisible);
	}

	
	/// <summary>
	/// Passing -1 for both min and max clears the label. Only that pair counts as clear, so (-1, 5)
	/// is shown as "-1-5", while (120, 150) shows "120-150". The defence setters follow the same
	/// pattern.
	/// </summary>
	public void SetRelivedCardAttack1( int min ,int  max )
	{
		InitControls();
		
		if (mLabelRelivedCard_1_Attack!=null)
		{
			if (min==-1 && max==-1)
			{
				mLabelRelivedCard_1_Attack.text="";
				return;
			}

			mLabelRelivedCard_1_Attack.text=Convert.ToString(min)+"-"+Convert.ToString(max);
		}
	}
	
	public void SetRelivedCardAttack2( int min,  int max )
	{
		InitControls();

		if (mLabelRelivedCard_2_Attack!=null)
		{
			if (min==-1 && max==-1)
			{
				mLabelRelivedCard_2_Attack.text="";
				return;
			}

			mLabelRelivedCard_2_Attack.text=Convert.ToString(min)+"-"+Convert.ToString(max);
		}
	}
	
	public void SetRelivedCardDefence1( int min, int max )
	{
		InitControls();

		if (mLabelRelivedCard_1_Defence!=null)
		{
			if (min==-1 && max==-1)
			{
				mLabelRelivedCard_1_Defence.text="";
				return;
			}

			mLabelRelivedCard_1_Defence.text=Convert.ToString(min)+"-"+Convert.ToString(max);
		}
	}
	
	public void SetRelivedCardDefence2( int min, int max )
	{
		InitControls();

		if (mLabelRelivedCard_2_Defence!=null)
		{
			if (min==-1 && max==-1)
			{
				mLabelRelivedCard_2_Defence.text="";
				return;
			}

			mLabelRelivedCard_2_Defence.text=Convert.ToString(min)+"-"+Convert.ToString(max);
		}
	}
	
	/// <summary>
	/// Level -1 clears the label; otherwise the localized level caption from UIHelper is followed
	/// by ": " and the number, for example "&lt;caption&gt;: 12".
	/// </summary>
	public void SetRelivedCardLevel1( int level )
	{
		InitControls();

		if (mLabelRelivedCard_1_Level!=null)
		{
			if (level==-1)
			{
				mLabelRelivedCard_1_Level.text="";
				return;
			}
            mLabelRelivedCard_1_Level.text = UIHelper.GetString(ErrCodeEnum.Level) + ": " + Convert.ToString(level);
		}
		
	}
	
	public void SetRelivedCardLevel2( int level )
	{
		InitControls();

		if (mLabelRelivedCard_2_Level!=null)
		{
			if (level==-1)
			{
				mLabelRelivedCard_2_Level.text="";
				return;
			}
            mLabelRelivedCard_2_Level.text = UIHelper.GetString(ErrCodeEnum.Level) + ": " + Convert.ToString(level);
		}
	}
	
	/// <summary>
	/// A null or empty name clears the label, so both ClearRelivedInfo and a missing name text
	/// leave it blank.
	/// </summary>
	public void SetRelivedCardName1( string name )
	{
		InitControls();

		if (mLabelRelivedCard_1_CardName!=null)
		{
			if (string.IsNullOrEmpty(name))
			{
				mLabelRelivedCard_1_CardName.text="";
				return;
			}

            mLabelRelivedCard_1_CardName.text = UIHelper.GetString(ErrCodeEnum.CardName) + ": " + name;
		}
		
	}
	
	public void SetRelivedCardName2( string name )
	{
		InitControls();

		if (mLabelRelivedCard_2_CardName!=null)
		{
			if (string.IsNullOrEmpty(name))
			{
				mLabelRelivedCard_2_CardName.text="";
				return;
			}
            mLabelRelivedCard_2_CardName.text = UIHelper.GetString(ErrCodeEnum.CardName) + ": " + name;
		}
	}
	
	/// <summary>
	/// The rank text is wrapped in brackets after the localized quality caption, so rank "S" shows
	/// "&lt;caption&gt;: [S]"; a null or empty rank clears the label.
	/// </summary>
	public void SetRelivedCardRank1( string rankName )
	{
		InitControls();

		if (mLabelRelivedCard_1_CardRank!=null)
		{
			if (string.IsNullOrEmpty(rankName))
			{
				mLabelRelivedCard_1_CardRank.text="";
				return;
			}
            mLabelRelivedCard_1_CardRank.text = UIHelper.GetString(ErrCodeEnum.CardQuality) + ": [" + rankName + "]";
		}
		
	}
	
	public void SetRelivedCardRank2( string rankName )
	{
		InitControls();

		if (mLabelRelivedCard_2_CardRank!=null)
		{
			if (string.IsNullOrEmpty(rankName))
			{
				mLabelRelivedCard_2_CardRank.text="";
				return;
			}
            mLabelRelivedCard_2_CardRank.text = UIHelper.GetString(ErrCodeEnum.CardQuality) + ": [" + rankName + "]";
		}
	}
	
	/// <summary>
	/// Null clears the label, and an empty array leaves only the localized caption. Each skill is
	/// appended followed by a space, so {"A","B"} ends as the caption plus "A B " with a trailing
	/// space.
	/// </summary>
	public void SetRelivedCardRelivedSkill1( string[] skills )
	{
		InitControls();

		if (mLabelRelivedCard_1_RelivedSkill!=null)
		{
			if (skills==null)
			{
				mLabelRelivedCard_1_RelivedSkill.text="";
				return;
			}
			
			//	people后的字符会和技能名合在一起，要加空格
            mLabelRelivedCard_1_RelivedSkill.text = UIHelper.GetString(ErrCodeEnum.ReliveSkill);
			for (int	i=0; i<skills.Length; i++)
			{
				mLabelRelivedCard_1_RelivedSkill.text+=skills[i];

				mLabelRelivedCard_1_RelivedSkill.text+=" ";
			}
		}
	}
	
	public void SetRelivedCardRelivedSkill2( string[] skills )
	{
		InitControls();

		if (mLabelRelivedCard_2_RelivedSkill!=null)
		{
			if (skills==null)
			{
				mLabelRelivedCard_2_RelivedSkill.text="";
				return;
			}
			
			//	people后的字符会和技能名合在一起，要加空格
            mLabelRelivedCard_2_RelivedSkill.text = UIHelper.GetString(ErrCodeEnum.ReliveSkill);
			for (int	i=0; i<skills.Length; i++)
			{
				mLabelRelivedCard_2_RelivedSkill.text+=skills[i];

				mLabelRelivedCard_2_RelivedSkill.text+=" ";
			}
		}		
	}

	/// <summary>
	/// Sets the texture on the cost card icon, not on mSpriteCardImage.
	/// </summary>
	public void SetCardImage( string imgName )
	{
		InitControls();

		if (mDynImg_ReliveCostCardIcon!=null)
			mDynImg_ReliveCostCardIcon.SetTexture(imgName);
	}

	/// <summary>
	/// Does not call InitControls, so the star count is dropped if neither Start nor any other
	/// setter has run yet.
	/// </summary>
	public void SetStarLevel( int level )
	{
		if (mStarLevel!=null)
			mStarLevel.StarLevel=level;
	}


	/// <summary>
	/// Dispatches button indexes: 7001 and 7002 choose the cost type, and 7003 and 7004 choose the
	/// target slot; 7005 and any other index change nothing.
	/// </summary>
	void ChildButtonClicked( int index )
	{
		AnimPanel	panel = AnimPanel.GetActiveAnimPanel();
		switch( index )
		{
		case	7001:
			//	Toggle_ReliveCostCard
			SetSelectedButtonEnabled( 1 );
			break;		
		case	7002:
			//	Toggle_ReliveCostDan
			SetSelectedButtonEnabled( 2 );
			break;	
		case 7003:
			//	Toggle_RelivedTarget_1

			SetRelivedCardSelectedButtonEnabled(1);
			break;
		case 7004 :
			//	Toggle_RelivedTarget_2

			SetRelivedCardSelectedButtonEnabled(2);
			break;
		case 7005:	//	cancel
			
			
			break;
		}
	}

}
