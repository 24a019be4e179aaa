/*
 * Secondary title label of a notice entry, built like UIDate: it is instantiated from a Resources
 * prefab at its prefab local position, then Initial sets the font, scale and text and derives the
 * height. Only y changes, centring the label half its height below yPos.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class UITitle2 : MonoBehaviour {
	public UILabel uilabel;
	[System.NonSerialized]public string noticeTitile2;
	[System.NonSerialized]public string fontName;
	[System.NonSerialized]public int fontSize = 20;
	[System.NonSerialized]public int height = 30;

	public static UITitle2 Create (Transform parent)
	{
		Object prefab = Resources.Load("ServerInfo/Title2");
		GameObject mGo = Object.Instantiate(prefab) as GameObject;
		var pos =  mGo.transform.localPosition ;
		mGo.transform.parent = parent;
		// Setting parent keeps the world position by adjusting localPosition, so the prefab's
		// value is put back.
		mGo.transform.localPosition = pos;
		mGo.transform.localScale  = Vector3.one ;
		return mGo.GetComponent<UITitle2>();
	}

	public void Initial(int yPos,string fontName,string fontSize,string content){
		int size = Convert.ToInt32(fontSize);
		uilabel.font = UIServerNotice.LoadFont(fontName);
		uilabel.transform.localScale = new Vector3(size,size,0);
		uilabel.text = content;
		noticeTitile2 = content;

		var s= uilabel.relativeSize;
		// A relative height of 1 at size 24 gives 48, which puts the centre 24 below yPos.
		height = (int)((s.y+1)*size);
		var pos = transform.localPosition;
		pos.y = yPos - height/2;
		transform.localPosition = pos;
	}
}
