/*
 * Shows one relation entry: a name label and a role head image. Both are found once among its
 * children by name. The image name comes from OldResourcesManger for a card id. Releasing a press
 * sends RelationBorderIndex up the hierarchy to the method named by SendCommandUpward.func_name.
 */
using UnityEngine;
  
public class OBagRelationBorder : MonoBehaviour {
	private UILabel mLabel_RelationName;
	private ODynamicImage mODyn_RoleIamge;
	
	/// <summary>
	/// Sent upward on release. It stays -1 unless assigned from outside.
	/// </summary>
	public int RelationBorderIndex = -1;

	//子类控件的名称定义
	private string mLabelName_RelationName = "RelationName";
	private string mODynName_RoleImage = "RoleImage";
	private int mCardID = -1;

	bool mInit = false;
	
	/// <summary>
	/// The lookup runs once. A widget that is not found stays null and the setters skip it.
	/// </summary>
	void Init(){
		if(mInit)
			return;
		
		UILabel[] labels =  GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels){
			if(label.name.CompareTo(mLabelName_RelationName) == 0){
				mLabel_RelationName = label;
			}
		}

		ODynamicImage[] dynImages = GetComponentsInChildren<ODynamicImage>();
		foreach(ODynamicImage dynImg in dynImages){
			if(dynImg.name.CompareTo(mODynName_RoleImage) == 0){
				mODyn_RoleIamge = dynImg;
			}
		}
		mInit = true;
	}
	
	public void SetRelationName(string name){
		Init();
		if(mLabel_RelationName != null){
			mLabel_RelationName.text = name;
		}
	}
	
	public void SetRelationRoleImage(int iCardID){
		Init();
		if(mODyn_RoleIamge != null){
			string roleImageName = OldResourcesManger.GetInst().GetHeadNameByID(iCardID);
			mODyn_RoleIamge.SetTexture(roleImageName);
		}
	}
	
	public void SetCardID(int iCardID){
		mCardID = iCardID;	
	}
	
	void OnPress(bool bPressed){
		if(!bPressed){
			// Only ancestors with a method of that name receive the index.
			SendMessageUpwards(SendCommandUpward.func_name,RelationBorderIndex);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
