/*
 * Popup root listing every notice entry. ShowUI loads the root prefab under the object tagged
 * SuperPanel, then stacks one UIServerNoticeItem per entry downward from y = 0 inside listRoot.
 * The OK button hands closing back to ServerInfoManager. LoadFont is shared by all the label
 * classes to find a font prefab by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

public class UIServerNotice : UIPopupBase {
	const string path = "ServerInfo/ServerInfoRoot";
	public const string itemPath = "ServerInfo/ServerInfoItem";
	public const string titlePath = "ServerInfo/Title";
	public const string title2Path = "ServerInfo/Title2";
	public const string datePath = "ServerInfo/Date";
	public const string contentPath = "ServerInfo/Content";
	public const string contentBGPath = "ServerInfo/ContentBG";
	public const string fontHuaYuanPath = "NewUI/Atlas/Font/";
	public Transform listRoot;
	public GameObject OKBtn;

	// Use this for initialization
	void Start () {
		// Closing goes through the manager, which destroys this root object.
		UIEventListener.Get(OKBtn).onClick = HideUI;
	}

	public static UIServerNotice ShowUI(List<ServerInfoItem> list){
		UIServerNotice ui = InstantiateServerNoticeRoot();
		// A null list throws in the foreach; an empty list gives a popup with no entries.
		ui.AddNotice(list);
		return ui;
	}

	static UIServerNotice InstantiateServerNoticeRoot(){
		Object prefab = Resources.Load(path);
		GameObject mGo = Object.Instantiate(prefab) as GameObject;
		// FindWithTag returns null when no object carries the tag, so the scene must contain a
		// SuperPanel-tagged object.
		mGo.transform.parent = GameObject.FindWithTag("SuperPanel").transform;
		mGo.transform.localScale  = Vector3.one ;
		mGo.transform.localPosition  = new Vector3(0,0,-1000);
        return mGo.GetComponent<UIServerNotice>();
	}
	
	void AddNotice(List<ServerInfoItem> items){
		int yPos = 0;
		foreach(var item in items){
			var i = UIServerNoticeItem.CreateItem(listRoot);
			i.InitialItem(item,yPos);
			// Each item knows its height only after InitialItem; heights of 150 and 90 place the
			// items at 0 and -150 and leave yPos at -240.
			yPos -= i.height;
		}
	}

	void HideUI(GameObject sender){
		ServerInfoManager.Instance.HideUI();
	}

	public static UIFont LoadFont(string fontName)
	{
		GameObject fontObj =  (GameObject)Resources.Load(fontHuaYuanPath + fontName);
		// A name with no matching prefab under the font folder falls back to the default font
		// prefab.
		if(fontObj == null){
			fontObj = (GameObject)Resources.Load("NewUI/Atlas/Font/Font_huayan");
		}
		UIFont font = fontObj.GetComponent<UIFont>();
		return font;
	}
}
