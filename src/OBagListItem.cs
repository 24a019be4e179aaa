/*
 * Fills one bag list row with card or item data. On first need it finds its child labels, sprites,
 * checkboxes, buttons, star control and icon image by exact object name and caches them. Its
 * setters then write into those cached widgets. Most public setters run that lookup themselves, so
 * they can be called in any order, and the check state is kept in step with whichever checkbox
 * CurrentCheckType selects. Releasing a press on the row raises the shared single-check event with
 * the row's Index and then flips Checked.
 */
using UnityEngine;
using Assets.Script;

public class OBagListItem : MonoBehaviour {
	/// <summary>
	/// InitCtrls fills these references from children whose names match the strings below. A
	/// reference stays null when no child matches, and every setter that guards with a null check
	/// then does nothing.
	/// </summary>
	private UILabel mLabel_Name;
	private UILabel mLabel_Rank;
	private UILabel mLabel_Attack;
	private UILabel mLabel_Level;
	private UILabel mLabel_Camp;
	private UILabel mLabel_Prop;
	/// <summary>
	/// These match the child names that lack the _Value suffix. EnablePropMode hides them along
	/// with their value labels.
	/// </summary>
	private UILabel mLabel_Name_;
	private UILabel mLabel_Rank_;
	private UILabel mLabel_Camp_;
	private UILabel mLabel_TipsText;
	private UILabel mLabel_HP;
	private UILabel mLabel_Speed;
	private UILabel mLabel_LeaderShip;
	private UILabel mLabel_TextLeaderShip;
	private UILabel mLabel_CardPrice;
	
	private OStarLevel mStarLevel;
	
	private GameObject mCheckBox_Select;//check box
	private GameObject mCheckBox_MulitySelect;//checkbox mulity
	private GameObject mButton_Use;
	private GameObject mButton_Sale;
	private GameObject mButton_Strength;
	
	/// <summary>
	/// This group is assigned from outside, not looked up by InitCtrls, so SetTipsEnable works
	/// before any lookup has run.
	/// </summary>
	public GameObject mGroupTips;
	
	private BoxCollider CheckItem;
	private ODynamicImage mDynImg_Icon;
	private UISprite mSprite_MasterLevel;
	private UICheckbox mCheckBox;
	private UICheckbox mCheckBox_M;
	private UISprite mSprite_Army;
	
	private UISprite mSprite_Nation;
	private UISprite mSprite_Plate;
	private UISprite mSprite_Gold;
	
	//name define
	private string mLabelName_Name = "Label_BagItem_Name_Value";
	/// <summary>
	/// Each name must equal the child's object name exactly for CompareTo to return 0. If a child
	/// in the prefab is renamed, its reference silently stays null.
	/// </summary>
	private string mLabelName_Rank = "Label_BagItem_Rank_Value";
	private string mLabelName_Attack = "Label_BagItem_Attack_Value";
	private string mLabelName_Level = "Label_BagItem_Level_Value";
	private string mLabelName_Camp = "Label_BagItem_Camp_Value";
	private string mCheckBoxName_Select = "Checkbox_BagItem_Select";
	private string mCheckBoxName_Select_M = "Checkbox_BagItem_Select_M";
	private string mButtonName_Use = "Button_BagListItem_Use";
	private string mButtonName_Sale = "Button_BagListItem_Sale";
	private string mButtonName_Strength = "Button_BagListItem_Strengh";
	private string mLabelName_Prop = "Label_BagItem_PropDesc";
	private string mSpriteName_BagItem_Army = "UIPopup_BagItem_UISprite_Army";
	
	private string mLabelName_Name_ = "Label_BagItem_Name";
	private string mLabelName_Rank_ = "Label_BagItem_Rank";
	private string mLabelName_Camp_ = "Label_BagItem_Camp";
	private string mLabelName_TipsText = "Label_tips_text";
	private string mSpriteName_MasterLevel = "Sprite_Master_Level";
	private string mLabelName_HP = "Label_BagItem_Hp_Value";
	private string mLabelName_Speed = "Label_BagItem_Speed_Value";
	private string mLabelName_CardPrice = "Label_BagItem_CardPrice";
	private string mSLabelLeaderShip = "Label_LeaderShip";
	private string mSLabelTextLeadeShip = "Label_TextLeaderShip";
	
	private string mDynImgName_Icon = "DynImg_HeadIcon";
	
	private string mSpriteName_Nation = "UIPopup_BagItem_UISprite_Nationality";
	private string mSpriteName_Plate = "Sprite_bingzhongdiban";
	private string mSpriteName_GoldPrice = "Sprite (图元_金币_小)";
	
	/// <summary>
	/// The type chooses which checkbox Checked, UnCheckAll and SetCheckType act on. With Unknown,
	/// which is the starting value, Checked only returns the cached mChecked and both checkboxes
	/// are hidden.
	/// </summary>
	public enum CheckType {
		CT_Single, CT_Mulity, Unknown
	}

	public delegate void Delegate_BagListItemClicked(int index);
	public event Delegate_BagListItemClicked EvnOnBagListItemClicked;
	
	public delegate void Delegate_BagListItemIconClicked(int index);
	public event Delegate_BagListItemIconClicked EvnOnBagListItemIconClicked;
	
	public delegate void Delegate_BagListItemUseButtonClicked(int index);
	public event Delegate_BagListItemUseButtonClicked EvnOnBagListItemUseButtonClicked;
	
	/// <summary>
	/// These events are static, so one subscriber hears every item. The handler receives the item's
	/// Index, not its Tag.
	/// </summary>
	public static event Delegate_BagListItem_SingleCheckButtonClicked EvnSingleCheckButtonClicked;
	public delegate void Delegate_BagListItem_SingleCheckButtonClicked(int index);
	
	public static event Delegate_ButtonClicked StrengthEvnButtonClicked;
	public delegate void  Delegate_ButtonClicked(int index);
	
	public int Tag {
		get { return mTag; }	
	}
	
	//名将客户单use
	public int GetLeadership{
		// Holds the last value passed to SetLeaderShip with visible set to true. It is 0 if no
		// such call has been made.
		get{
			return mLeaderShip;
		}
	}
	
	public CheckType CurrentCheckType {
		get { return mCheckType; }	
		set { mCheckType = value; }
	}
	
	
	/// <summary>
	/// Stays -1 until the owner assigns it.
	/// </summary>
	private int mIndex = -1;
	public int Index{
		get{
			return mIndex;		
		}
		
		set{
			mIndex = value;
			// Lookup runs before the renaming so it still finds the buttons by their original
			// names. The index is appended, not substituted, so assigning 3 and then 5 turns
			// Button_BagListItem_Use into Button_BagListItem_Use35.
			InitCtrls();
			// The use and sale buttons are looked up among this item's own children,
			// so each item renames only its own buttons.
			if(mButton_Use != null)
				mButton_Use.name += System.Convert.ToString(mIndex);
			
			if(mButton_Sale != null)
				mButton_Sale.name += System.Convert.ToString(mIndex);
			
			if(mCheckBox_MulitySelect != null)
				mCheckBox_MulitySelect.name += System.Convert.ToString(Index);
		}
	}
	
	
	bool mInit = false;
	CheckType mCheckType = CheckType.Unknown;
	
	bool mChecked = false;
	public bool Checked{
		get{
			// Reads the live checkbox of the current type into mChecked, so a click made in the UI
			// is returned here. With Unknown or a missing checkbox it returns the last cached
			// value.
			switch(CurrentCheckType){
				case CheckType.CT_Single://single
				if(mCheckBox != null)
					mChecked = mCheckBox.mChecked;
				break;
				
				case CheckType.CT_Mulity://mulity
				if(mCheckBox_M != null)
					mChecked = mCheckBox_M.mChecked;
				break;
			}
			return mChecked;
		}
		
		set{
			// Caches the value first so that the Unknown type still remembers it, then pushes it
			// to the matching checkbox.
			mChecked = value;
			switch(CurrentCheckType){
				case CheckType.CT_Single://single
				if(mCheckBox != null)
					mCheckBox.isChecked = mChecked;
				break;
				
				case CheckType.CT_Mulity://mulity
				if(mCheckBox_M != null)
					mCheckBox_M.isChecked = mChecked;
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Passed to EvnOnBagListItemClicked, separate from Index, which the other events carry.
	/// </summary>
	int mTag = -1;
	public void SetTag(int iTag){
		mTag = iTag;
	}
	
	public void SetPropText(string propDesc){
		// A null or empty description leaves prop mode. Any other text enters it, for example
		// "Restores HP" shows that text and hides the stat labels.
		if (string.IsNullOrEmpty(propDesc)) {
			EnablePropMode(false);
		} else {
			EnablePropMode(true);
			if (mLabel_Prop != null)
				mLabel_Prop.text = propDesc;		
		}
	}
	
	private bool mCheckable = false;
	
	/// <summary>
	/// Shows either the stat layout (rank, attack, camp, stars and their labels) or the single prop
	/// description label. Switching back to stats does not restore the use and sale buttons or the
	/// level label.
	/// </summary>
	private void EnablePropMode(bool bPropMode){
		InitCtrls();
		if(mLabel_Rank != null)
			mLabel_Rank.enabled = !bPropMode;
		
		if(mLabel_Attack != null)
			mLabel_Attack.enabled = !bPropMode;
		
		if(mLabel_Camp != null)
			mLabel_Camp.enabled = !bPropMode;
		
		if(mStarLevel != null)
			mStarLevel.enabled = !bPropMode;
		
		if(mLabel_Prop != null)
			mLabel_Prop.enabled = bPropMode;	
		
		if(mLabel_Name_ != null)
			mLabel_Name_.enabled = !bPropMode;
		
		if(mLabel_Rank_ != null)
			mLabel_Rank_.enabled = !bPropMode;
		
		if(mLabel_Camp_ != null)
			mLabel_Camp_.enabled = !bPropMode;
		
		// Prop mode shows the use button and the level label, hides the stars even when the loop
		// above found no stats, and hides the sale button.
		if(bPropMode){
			SetUseButtonEnable(true);
			
			mStarLevel.enabled = false;	
			mLabel_Level.enabled = true;	
		}	
		
		if(bPropMode){
			SetSaleButtonEnable(false);
		}
	}
	
	private int mLeaderShip = 0;
	
	/// <summary>
	/// Runs the child scan once, guarded by mInit. GetComponentsInChildren without includeInactive
	/// skips inactive objects, so a child that is inactive at the first call is never found later.
	/// When two children share a name, each match overwrites the last, so the later one in
	/// traversal order wins.
	/// </summary>
	private void InitCtrls(){
		if(!mInit){
			UILabel[] labels = this.GetComponentsInChildren<UILabel>();
			foreach(UILabel label in labels){
				if(label != null){
					if(label.name.CompareTo(mLabelName_Name) == 0){//name取整个名称
						mLabel_Name = label;	
					}
					
					if(label.name.CompareTo(mLabelName_Rank) == 0){
						mLabel_Rank = label;
					}
					
					if(label.name.CompareTo(mLabelName_Attack) == 0){
						mLabel_Attack = label;
					}
					
					if(label.name.CompareTo(mLabelName_Level) == 0){
						mLabel_Level = label;
					}
					
					if(label.name.CompareTo(mLabelName_Camp) == 0){
						mLabel_Camp = label;
					}
					
					if(label.name.CompareTo(mLabelName_Prop) == 0){
						mLabel_Prop = label;
					}
					
					if(label.name.CompareTo(mLabelName_Name_) == 0){
						mLabel_Name_ = label;
					}
					
					if(label.name.CompareTo(mLabelName_Rank_) == 0){
						mLabel_Rank_ = label;
					}
					
					if(label.name.CompareTo(mLabelName_Camp_) == 0){
						mLabel_Camp_ = label;
					}
					
					if(label.name.CompareTo(mLabelName_TipsText) == 0){
						mLabel_TipsText = label;
					}
					
					if(label.name.CompareTo(mLabelName_HP) == 0){
						mLabel_HP = label;
					}
					
					if(label.name.CompareTo(mLabelName_Speed) == 0)
					{
						mLabel_Speed = label;
					}
					
					if(label.name.CompareTo(mSLabelLeaderShip)==0)
					{
						mLabel_LeaderShip = label;	
					}
					
					if(label.name.CompareTo(mSLabelTextLeadeShip)==0)
					{
						mLabel_TextLeaderShip = label;	
					}
					
					if(label.name.CompareTo(mLabelName_CardPrice) == 0)
					{
						mLabel_CardPrice = label;	
					}
				}
			}
			
			ODynamicImage[] dynImages = this.GetComponentsInChildren<ODynamicImage>();
			foreach(ODynamicImage  dynImg in dynImages){
				if(dynImg != null && dynImg.name.CompareTo(mDynImgName_Icon) == 0)
				{
					mDynImg_Icon = dynImg;	
				}
			}
			
			// Takes the first OStarLevel found, with no name check.
			mStarLevel = this.GetComponentInChildren<OStarLevel>();
			
			mButton_Use = FindChildByName(mButtonName_Use);
			mButton_Sale = FindChildByName(mButtonName_Sale);
			
			// Every component of a matching object is visited, so the same object can be assigned
			// several times. The last match is kept.
			Component[] components = base.gameObject.GetComponentsInChildren<Component>();
			foreach(Component com in components)
			{
				if(com != null && com.gameObject.name.CompareTo(mButtonName_Strength) == 0)
				{
					mButton_Strength = com.gameObject;
				}
			}
		
			UICheckbox[] checkboxs = this.GetComponentsInChildren<UICheckbox>();
			foreach(UICheckbox checkbox in checkboxs){
				
				if(checkbox != null){
					if(checkbox.name.CompareTo(mCheckBoxName_Select_M) == 0){
						mCheckBox_M = checkbox;
						mCheckBox_MulitySelect = mCheckBox_M.gameObject;
					}

					if(checkbox.name.CompareTo(mCheckBoxName_Select) == 0){
						mCheckBox = checkbox;
						mCheckBox_Select = mCheckBox.gameObject;
					}
				}
			}
			
			
			UISprite[] sprites = this.GetComponentsInChildren<UISprite>();
			foreach(UISprite sprtie in sprites){
				if(sprtie != null){
					if(sprtie.name.CompareTo(mSpriteName_MasterLevel) == 0){
						mSprite_MasterLevel = sprtie;
						// Master-level sprites start hidden (alpha 0) until
						// SetMasterLevelSpriteEnable(true) is called.
						SetMasterLevelSpriteEnable(false);
					}
					
					if(sprtie != null && sprtie.name.CompareTo(mSpriteName_BagItem_Army) == 0)
					{
						mSprite_Army = sprtie;
					}
					
					if(sprtie.name.CompareTo(mSpriteName_Nation) == 0)
					{
						mSprite_Nation = sprtie;	
					}
					
					if(sprtie.name.CompareTo(mSpriteName_Plate) == 0)
					{
						mSprite_Plate = sprtie;
					}
				
					if(sprtie.name.CompareTo(mSpriteName_GoldPrice) == 0)
					{
						mSprite_Gold = sprtie;
					}			
				}
			}
			
			mInit = true;
		}
	}
	
	
	/// <summary>
	/// Returns the first Transform with that exact name, which can be this object itself, or null.
	/// Only active objects are searched.
	/// </summary>
	private GameObject FindChildByName(string childName){
		foreach(Transform child in this.GetComponentsInChildren<Transform>()){
			if(child != null && child.name.CompareTo(childName) == 0)
				return child.gameObject;
		}
		return null;
	}
	
	public void SetMasterLevelSpriteEnable(bool bEnable){
		if(mSprite_MasterLevel != null){
			// Hides by transparency, so the object stays active.
			mSprite_MasterLevel.alpha = bEnable ? 1 : 0;
		}
	}
	
	public void SetTipsEnable(bool bEnable){
		if(mGroupTips != null){
			mGroupTips.SetActive(bEnable);
		}
	}
	
	/// <summary>
	/// Does not run the lookup, so an earlier setter must have done it. A visible price is written
	/// as plain digits, for example 1500 becomes "1500". Alpha 0 hides both the label and the gold
	/// sprite.
	/// </summary>
	public void SetCardPrice(bool visile,long price){
		if(mLabel_CardPrice != null){
			if( visile ){
				mLabel_CardPrice.alpha = 200;
				mSprite_Gold.alpha = 200;
				mLabel_CardPrice.text = price.ToString();
			}
			else{
				mLabel_CardPrice.alpha = 0;
				mSprite_Gold.alpha = 0;
			}
		}
	}
	
	public void SetTips( int useType ,int cardType){
		// Use types 0 and 3 hide the tips, and 1, 2 and 4 show a red tip text. Any other value
		// leaves the tips as they were. cardType is not read.
		switch(useType){
			case 0://mm_useless,//无用	
				SetTipsEnable(false);
				break;
			case 1://mm_used, //使用
				TipsUsedEnable();
				break;
			case 2://mm_relative, //关系
				TipsReletiveEnable();
				break;
			case 3://mm_special, //实物
				SetTipsEnable(false);
				break;
			case 4://mm_equip, //装备	
				TipsEquipEnable();
				break;
		}
	}
	
	public void TipsEquipEnable(){
		SetTipsEnable(true);
		if(mLabel_TipsText != null)
		{
			mLabel_TipsText.text = "已装备";
			mLabel_TipsText.color = Color.red;
		}
	}
	
	public void TipsReletiveEnable(){
		SetTipsEnable(true);
		if(mLabel_TipsText != null)
		{
			mLabel_TipsText.text = "已关系";
			mLabel_TipsText.color = Color.red;
		}
	}
	
	public void TipsUsedEnable(){
		SetTipsEnable(true);
		if(mLabel_TipsText != null)
		{
			mLabel_TipsText.text = "已上阵";
			mLabel_TipsText.color = Color.red;
		}
	}
	
	/// <summary>
	/// Army values 1 to 5 choose a sprite and make it visible. Any other value hides it with alpha
	/// 0.
	/// </summary>
	public void SetArmy(int army){
		InitCtrls();
		if(mSprite_Army != null){
			mSprite_Army.alpha = 200;
			
			switch(army){
				case 1:
					mSprite_Army.spriteName = "图元_兵种_骑兵_小";
					break;
				case 2:
					mSprite_Army.spriteName = "图元_兵种_步兵_小";
					break;
				case 3:
					mSprite_Army.spriteName = "图元_兵种_主公_小";
					break;
				case 4:
					mSprite_Army.spriteName = "图元_兵种_谋士_小";
					break;
				case 5:
					mSprite_Army.spriteName = "图元_兵种_弓兵_小";
					break;
				default :
					mSprite_Army.alpha = 0;
					break;
			}
		}
		
		
	}
	
	public void SetNation(int Nation,bool hero){
		InitCtrls();
		if(mSprite_Nation != null){
			// For heroes, Nation 1 to 3 choose a frame and any other value falls back to the
			// default case. For non-heroes the frame is hidden with alpha 0.
			if(hero){
				switch(Nation){
					case 1:
						mSprite_Nation.spriteName = "图元_头像框_魏";
						break;
					case 2:
						mSprite_Nation.spriteName = "图元_头像框_蜀";
						break;
					case 3:
						mSprite_Nation.spriteName = "图元_头像框_吴";
						break;
					default:
						mSprite_Nation.spriteName = "图元_头像框_群";
						break;
				}
			}else{
				mSprite_Nation.alpha = 0;
			}
		}
	}
	
	public void SetBasePlate(bool plate){
		InitCtrls();
		if(mSprite_Plate != null){
			// true and false pick between two base-plate images.
			if(plate)
				mSprite_Plate.spriteName = "图片_仓库背包_兵种底板";
			else
				mSprite_Plate.spriteName = "图片_仓库背包_人名底板";
		}
	}
	
	
	/// <summary>
	/// Clears only the checkbox of the current type and leaves mChecked alone. The Checked getter
	/// then re-reads the cleared box.
	/// </summary>
	public void UnCheckAll(){
		switch(CurrentCheckType){
			case CheckType.CT_Single://single
				if(mCheckBox != null)
					mCheckBox.isChecked = false;
				break;
				
			case CheckType.CT_Mulity://mulity
				if(mCheckBox_M != null)
					mCheckBox_M.isChecked = false;
				break;
		}
	}
	
	/// <summary>
	/// Shows only the checkbox that matches the type and hides both for Unknown. Call this before
	/// reading Checked, or Checked will only return its cache.
	/// </summary>
	public void SetCheckType(CheckType ct){
		InitCtrls();
		CurrentCheckType = ct;
		switch(ct){
		case CheckType.CT_Mulity:
			if(mCheckBox_Select != null)
				mCheckBox_Select.SetActive(false);
			if(mCheckBox_MulitySelect != null)
				mCheckBox_MulitySelect.SetActive(true);
			break;
		case CheckType.CT_Single:
			if(mCheckBox_Select != null)
				mCheckBox_Select.SetActive(true);
			
			if(mCheckBox_MulitySelect != null)
				mCheckBox_MulitySelect.SetActive(false);
			break;
		default:
			if(mCheckBox_Select != null)
				mCheckBox_Select.SetActive(false);
			
			if(mCheckBox_MulitySelect != null)
				mCheckBox_MulitySelect.SetActive(false);
			break;
		}
		
	}
	
	public void SetUseButtonEnable(bool bEnable){
		InitCtrls();
		if(mButton_Use != null){
			mButton_Use.SetActive(bEnable);
		}
	}
	
	public void SetSaleButtonEnable(bool bEnable){
		InitCtrls();
		if(mButton_Sale != null){
			mButton_Sale.SetActive(bEnable);
		}
	}
	
	public void SetName(string name){
		InitCtrls();
		if(mLabel_Name != null){
			mLabel_Name.text = name;
		}
	}
	
	public void SetRankName(string name){
		InitCtrls();
		if(mLabel_Rank != null){
			mLabel_Rank.text = name;
		}
	}
	
	public void SetCampName(string name){
		InitCtrls();
		if(mLabel_Camp != null){
			mLabel_Camp.text = name;
		}
	}
	
	public void SetAttack(int iAttack){
		InitCtrls();
		if(mLabel_Attack != null){
			mLabel_Attack.text = System.Convert.ToString(iAttack);
		}
	}
	
	public void SetHP(int iHP){
		InitCtrls();
		if(mLabel_HP != null){
			mLabel_HP.text = System.Convert.ToString(iHP);
		}
	}
	
    public void SetLeaderShip(int LeaderShip, bool visible) {
        InitCtrls();
        if (visible) {
            if (mLabel_TextLeaderShip != null) {
                mLabel_TextLeaderShip.alpha = 200;
            }
            if (mLabel_LeaderShip != null) {
                mLabel_LeaderShip.alpha = 200;
                mLabel_LeaderShip.text = System.Convert.ToString(LeaderShip);
            }

            mLeaderShip = LeaderShip;
        } else {
            if (mLabel_TextLeaderShip != null) {
                mLabel_TextLeaderShip.alpha = 0;
            }
            if (mLabel_LeaderShip != null) {
                mLabel_LeaderShip.alpha = 0;
            }
        }
    }
	
	public void SetSpeed(int iSpeed)
	{
		InitCtrls();
		if(mLabel_Speed != null)
		{
			mLabel_Speed.text = System.Convert.ToString(iSpeed);
		}
	}
	
	public void SetCardLevel(int level){
		InitCtrls();
		if(mLabel_Level != null){
			mLabel_Level.text = System.Convert.ToString(level);
			
		}
	}
	
	public void SetCardStarLevel(int level){
		InitCtrls();
		if(mStarLevel != null){
			mStarLevel.StarLevel = level;
		}
	}
	
	public void SetIconName(string iconName){
		InitCtrls();
		if(mDynImg_Icon != null){
			mDynImg_Icon.SetTexture(iconName);
		}
	}
	
	/// <summary>
	/// Writes the single-select checkbox whatever CurrentCheckType is.
	/// </summary>
	public void SetCheck(bool type){
		InitCtrls();
		mCheckBox.isChecked = type;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	DragPage mParent;
	// Set Parent
	public void SetParent( DragPage parent){
		mParent = parent;
	}
	
	/// <summary>
	/// NGUI sends OnPress(true) on press and OnPress(false) on release, so this acts on release
	/// only. It also needs a subscriber on EvnOnBagListItemClicked. The event fires before Checked
	/// flips, so handlers reading Checked see the old value.
	/// </summary>
	void OnPress(bool bPress){
		if(!bPress){
			if(EvnOnBagListItemClicked != null){
				ChildButtonClicked(11997);
					Checked = !Checked;
			}
			
			
		}
	}
	
	/// <summary>
	/// Each code is tested independently. 11997 raises the static single-check event with Index and
	/// ends five NewIntroMgr intros. 11999 raises the click event with mTag. 11998 raises the
	/// use-button event with Index.
	/// </summary>
	void ChildButtonClicked(int index){
		if (index == 11997 && EvnSingleCheckButtonClicked != null) {
			EvnSingleCheckButtonClicked(Index);
			NewIntroMgr.GetInst().EndOneIntro(13,4);
			NewIntroMgr.GetInst().EndOneIntro(18,4);
			NewIntroMgr.GetInst().EndOneIntro(23,4);
			NewIntroMgr.GetInst().EndOneIntro(26,4);
			NewIntroMgr.GetInst().EndOneIntro(35,4);
		}
		
		if(index == 11999){
			EvnOnBagListItemClicked(mTag);
		}
		
		if(index == 11998 && EvnOnBagListItemUseButtonClicked != null){
			EvnOnBagListItemUseButtonClicked(Index);
		}
	}
	
	/// <summary>
	/// The multi-select checkbox and the strength button are kept mutually exclusive: one is shown
	/// and the other hidden.
	/// </summary>
	public void CheckSaleConcrol(bool CheckVisible){
		InitCtrls();
		if(mCheckBox_MulitySelect != null){
			mCheckBox_MulitySelect.SetActive(CheckVisible);
		}
		if(mButton_Strength != null){
			mButton_Strength.SetActive(!CheckVisible);
		}
	}
	/// <summary>
	/// Does not run the lookup, so the strength button must already have been found by an earlier
	/// call.
	/// </summary>
	public void SetStrengthButton(bool Visible){
		if(mButton_Strength != null){
			mButton_Strength.SetActive(Visible);
		}
	}
}
