/*
 * Title label at the top of a notice entry, created from a Resources prefab. Initial sets the
 * font, scale and text, computes the height as (relative text height + 1) * size, and centres the
 * label half that height below pos.y.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class UITitle : MonoBehaviour {

	public UILabel uilabel;
	[System.NonSerialized]public string titleContent;
	[System.NonSerialized]public string fontName;
	[System.NonSerialized]public int fontSize = 20;
	[System.NonSerialized]public int height = 38;

	public static UITitle CreateTitle (Transform parent){
		Object prefab = Resources.Load("ServerInfo/Title");
		GameObject mGo = Object.Instantiate(prefab) as GameObject;
		// The prefab's local position is not restored here, because Initial overwrites the whole
		// position anyway.
		mGo.transform.parent = parent;
		mGo.transform.localScale  = Vector3.one ;
		return mGo.GetComponent<UITitle>();
	}

	public void Initial(Vector3 pos,string content,string fontName,string fontSize){
		int size = Convert.ToInt32(fontSize);
		uilabel.font = UIServerNotice.LoadFont(fontName);
		uilabel.transform.localScale = new Vector3(size,size,0);
		uilabel.text = content;
		var s = uilabel.relativeSize;
		height = (int)((s.y+1)*size);
		// With pos.y at 0 and a height of 40, the label sits at -20; for odd heights, integer
		// division drops the half unit.
		pos.y = pos.y - height/2;
		transform.localPosition = pos;
	}
}
