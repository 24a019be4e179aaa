/*
 * Body text label of a notice entry, made from a Resources prefab that keeps its prefab position
 * after reparenting. Initial styles the label, stores the text and computes the height from the
 * rendered size. Unlike the title and date labels, it sets y to yPos with no half-height offset.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class UIServerNoticeContent : MonoBehaviour {
	public UILabel uilabel;
	[System.NonSerialized]public string noticeContent;
	[System.NonSerialized]public string fontName;
	[System.NonSerialized]public int fontSize = 20;
	[System.NonSerialized]public int height = 38;

	public static UIServerNoticeContent Create (Transform parent){
		Object prefab = Resources.Load(UIServerNotice.contentPath);
		GameObject mGo = Object.Instantiate(prefab) as GameObject;
		var pos =  mGo.transform.localPosition ;
		mGo.transform.parent = parent;
		mGo.transform.localPosition = pos;
		mGo.transform.localScale  = Vector3.one ;
		return mGo.GetComponent<UIServerNoticeContent>();
	}

	public void Initial(int yPos,string fontName,string fontSize,string content){
		// Non-numeric size text throws here, and null gives 0, which makes the label and its
		// height 0.
		int size = Convert.ToInt32(fontSize);
		uilabel.font = UIServerNotice.LoadFont(fontName);
		uilabel.transform.localScale = new Vector3(size,size,0);
		uilabel.text = content;
		noticeContent = content;

		var size2 = uilabel.relativeSize;
		// A relative height of 3 at size 20 gives (3+1)*20 = 80; the item uses this value for its
		// own height and for the background.
		height = (int)((size2.y+1)*size);
		var pos = transform.localPosition;
		pos.y = yPos;
		transform.localPosition = pos;
	}
	
}
