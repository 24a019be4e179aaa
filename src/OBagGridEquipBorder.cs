/*
 * Sets the equip type sprite and the name label on an equip border. Init runs once on first use,
 * caching the child sprite named EquipType and the label named EquipName; each setter calls it and
 * then writes only if its widget was found.
 */
using UnityEngine;

public class OBagGridEquipBorder : MonoBehaviour {

		private string mSpriteName_EquipType = "EquipType";
		private string mUILabelName_EquipNam = "EquipName";
		
		private UISprite mEquipType = null;
		private UILabel   mEquipName = null;
		
		private bool mInit = false;
	// Use this for initialization
	void Init () {
			if( mInit)
			{
					return;
			}
			// When several children share the name, the last one found is kept.
			UISprite[] mSprites = GetComponentsInChildren<UISprite>();
			foreach( UISprite sprite in mSprites)
			{
					if( sprite.name.CompareTo(mSpriteName_EquipType) == 0)
					{
							mEquipType = sprite;
					}
			}
			
			UILabel[] mLabels = GetComponentsInChildren<UILabel>();
			foreach(UILabel label in mLabels)
			{
					if(label.name.CompareTo(mUILabelName_EquipNam) == 0)
					{
							mEquipName = label;
					}
			}
			
			mInit = true;
	}
	
	public void SetBorderTypeImage(string imageName)
	{
			Init();
			if( mEquipType != null)
			{
					mEquipType.spriteName = imageName;
			}
	}
	
	public void SetBorderName(string name)
	{
			Init();
			if(mEquipName != null)
			{
					mEquipName.text = name;
			}
	}
	
	void Start () {
	}
	
	void Update () {
	}
}
