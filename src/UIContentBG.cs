/*
 * Background strip behind a notice's body, created from a Resources prefab under the given parent;
 * Initial sets its local position and stretches the sprite vertically to the given height.
 */
using UnityEngine;

public class UIContentBG : MonoBehaviour {
	public UISprite bg;
	[System.NonSerialized]public int height = 30;

	public static UIContentBG Create (Transform parent)
	{
		Object prefab = Resources.Load("ServerInfo/ContentBG");
		GameObject mGo = Object.Instantiate(prefab) as GameObject;
		var pos =  mGo.transform.localPosition ;
		mGo.transform.parent = parent;
		mGo.transform.localScale  = Vector3.one ;
		return mGo.GetComponent<UIContentBG>();
	}

	public void Initial(int height,float yPos){
		this.height = height;
		transform.localPosition = new Vector3(0,yPos,0);
		var s = bg.transform.localScale;
		// The height is applied through the sprite's y scale rather than through a size property.
		s.y = height;
		bg.transform.localScale = s;
	}
}
