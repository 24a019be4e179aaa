/*
 * Shows one relation bonus: a role head image resolved from a card id, a percentage label, and a
 * sprite chosen by bonus type. Each setter rescans the children for these widgets by name before
 * writing.
 */
using UnityEngine;

public class OBagRelationItem : MonoBehaviour {
	
	private UILabel mLabel_AddNum;
	private ODynamicImage mODynamicImage_Role;
	private UISprite mSprite_UpTyp;
	
	private string mLabelName_AddNum = "UpNum";     
	private string mODynName_Role = "RoleImage";    
	private string mSpriteName_UpType = "SpriteUpType";
	
	bool mInit = false;
	
	/// <summary>
	/// mInit is set here but never checked, so the children are scanned again on every setter call.
	/// </summary>
	private void Init(){
		UILabel[] labels =  GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels){
			if(label.name.CompareTo(mLabelName_AddNum) == 0){
				mLabel_AddNum = label;
			}
		}
		
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites){
			if(sprite.name.CompareTo(mSpriteName_UpType) == 0){
				mSprite_UpTyp = sprite;
			}
		}
	
		ODynamicImage[] dynImages = GetComponentsInChildren<ODynamicImage>();
		foreach(ODynamicImage dynImg in dynImages){
			if(dynImg.name.CompareTo(mODynName_Role) == 0){
				mODynamicImage_Role = dynImg;
			}
		}
		mInit = true;
	}
	
	public void SetRelationImage(int iCardID){
		Init();
		if(mODynamicImage_Role != null){
			string roleImageName = OldResourcesManger.GetInst().GetHeadNameByID(iCardID);
			mODynamicImage_Role.SetTexture(roleImageName);
		}
	}
	
	public void SetRelationAddNum(int val){
		Init();
		if(mLabel_AddNum != null){
			// The string is built before conversion, so 15 becomes "15%".
			mLabel_AddNum.text = System.Convert.ToString(val + "%");
		}
	}
	
	public void SetRelationUpType(string type){
		Init();
		// Only these three type strings change the sprite. Any other type leaves the previous
		// sprite in place.
		if(type == "R_Enhance_Attack"){
			mSprite_UpTyp.spriteName = "图元_攻+";
		}
		if(type == "R_Enhance_Speed"){
			mSprite_UpTyp.spriteName = "图元_速+";
		}
		if(type == "R_Enhance_HP"){
			mSprite_UpTyp.spriteName = "图元_血+";
		}
	} 
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
