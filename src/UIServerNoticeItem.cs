/*
 * One notice entry laid out top-down in its own local space. The title sits at the top, title2 and
 * the date both start at the same y below it, the body goes below the taller of those two, and a
 * background spans title2, date and body. InitialItem builds the children in that order and
 * records height, which UIServerNotice uses to stack the next entry.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class UIServerNoticeItem : MonoBehaviour {
	public int height{get;private set;}
	public UITitle title;
	public UITitle2 titile2;
	public UIDate dateUI;
	public UIServerNoticeContent content;
	public UIContentBG contentBG;

	private Vector3 maxYPos;

	public static UIServerNoticeItem CreateItem (Transform parent){
		Object prefab = Resources.Load(UIServerNotice.itemPath);
		GameObject mGo = Object.Instantiate(prefab) as GameObject;
		mGo.transform.parent = parent;
		mGo.transform.localScale  = Vector3.one ;
		return mGo.GetComponent<UIServerNoticeItem>();
	}

	public void InitialItem(ServerInfoItem item,int yPos){
        // Only y and z are overwritten, so the prefab's x is kept.
        Vector3 pos = this.transform.localPosition;
		pos.y = yPos;
		pos.z = 0;
		this.transform.localPosition = pos;
		title = UITitle.CreateTitle(transform);
		var p = Vector3.zero;
		title.Initial(p,item.NoticeTitle,item.titleFont,item.titleFontSize);
		titile2 = UITitle2.Create(transform);
		yPos = 0 - title.height;
		titile2.Initial(yPos,item.title2Font,item.title2FontSize,item.title2Content);
		dateUI = UIDate.Create(transform);
		yPos = 0 - title.height;
		dateUI.Initial(yPos,item.dateFont,item.dateFontSize,item.dateContent);
		content = UIServerNoticeContent.Create(transform);
		// The taller of title2 and date decides where the body starts: with title 40, title2 30
		// and date 40, the body starts at -80.
		yPos = 0 - title.height - Mathf.Max(titile2.height,dateUI.height);
		content.Initial(yPos,item.noticeFont,item.noticeFontSize,item.NoticeText);
		// This matches the stacked parts, so with those numbers and a body of 80 the height is 40
		// + 40 + 80 = 160.
		height = title.height + content.height + Mathf.Max(titile2.height,dateUI.height);
		contentBG = UIContentBG.Create(transform);
		yPos = 0 - title.height;
		float contentBGHeight = content.height + Mathf.Max(titile2.height,dateUI.height);
		// The background starts under the title and is as tall as title2/date plus the body, so
		// the title stays outside it.
		contentBG.Initial((int)contentBGHeight,yPos);
	}
}
