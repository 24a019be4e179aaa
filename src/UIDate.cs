/*
 * Date label of a notice entry, instantiated from a Resources prefab that keeps its prefab local
 * position after reparenting. Initial sets the font, scale and text, then derives the height and
 * centres the label below yPos.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class UIDate : MonoBehaviour {
	public UILabel uilabel;
	[System.NonSerialized]public string noticeDate;
	[System.NonSerialized]public string fontName;
	[System.NonSerialized]public int fontSize = 20;
	[System.NonSerialized]public int height = 30;

	public static UIDate Create (Transform parent)
	{
		Object prefab = Resources.Load("ServerInfo/Date");
		GameObject mGo = Object.Instantiate(prefab) as GameObject;
		var pos =  mGo.transform.localPosition ;
		mGo.transform.parent = parent;
		mGo.transform.localPosition = pos;
		mGo.transform.localScale  = Vector3.one ;
		return mGo.GetComponent<UIDate>();
	}

	public void Initial(int yPos,string fontName,string fontSize,string content){
		// Convert.ToInt32 throws on non-numeric text and returns 0 for null, which gives a height
		// of 0.
		int size = Convert.ToInt32(fontSize);
		uilabel.font = UIServerNotice.LoadFont(fontName);
		uilabel.transform.localScale = new Vector3(size,size,0);
		uilabel.text = content;
		noticeDate = content;

		var s = uilabel.relativeSize;
		// One unit of padding is added to the relative text height, so a relative height of 1 at
		// size 20 gives (1+1)*20 = 40.
		height = (int)((s.y+1)*size);
		var pos = transform.localPosition;
		// Integer division: a height of 40 moves the centre 20 below yPos.
		pos.y = yPos - height/2;
		transform.localPosition = pos;
	}
}
