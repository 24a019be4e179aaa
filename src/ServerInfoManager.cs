/*
 * Singleton holding the parsed notice list and the one popup that shows it. ParseXML turns each
 * child of the document root into a ServerInfoItem and stores the list in items, which callers
 * test for null to decide whether to download. ShowUI builds the popup from that list when none is
 * open, and HideUI destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class ServerInfoManager  {
	private UIServerNotice ui;
	public List<ServerInfoItem> items ;
	private static Dictionary<string, int > mr ;

	private ServerInfoManager(){
	}

	/// <summary>
	/// Created eagerly when the type loads; the private constructor and private setter keep this
	/// the only instance.
	/// </summary>
	private static ServerInfoManager instance = new ServerInfoManager();

	  /// <summary>
    /// 静态属性.
    /// </summary>
    public static ServerInfoManager Instance 
	{
        get 
		{
            return instance;
        }
		
        private set
        {
            instance = value;
        }
    }
	
	/// <summary>
	/// Parses a notice XML bundled in Resources instead of a downloaded one, replacing items as a
	/// side effect.
	/// </summary>
	public List<ServerInfoItem>  LoadRelive(string strFileName)  
	{
		TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(new StringReader(textAsset.text));
		return ParseXML(xmlDocument);	
	}

	public List<ServerInfoItem> ParseXML(XmlDocument doc){
		// A new list on every call, so parsing again discards earlier entries instead of appending
		// to them.
		items = new List<ServerInfoItem>();
		XmlNode xmlNode = doc.DocumentElement;
		for (XmlNode i = xmlNode.FirstChild; i != null; i = i.NextSibling)
		{
			ServerInfoItem item = new ServerInfoItem();
			// Tag names outside the switch are ignored, and a tag that is absent leaves that field
			// null; each root child still yields one item, even if none of its tags are
			// recognised.
			for (XmlNode j = i.FirstChild; j != null; j = j.NextSibling)
			{
				switch (j.Name)
				{
					case "TITLEFONT":
						item.titleFont = j.InnerText;
						break;
					case "TITLEFONTSIZE":
						item.titleFontSize = j.InnerText;
						break;
					case "NOTICETITLE":
						item.NoticeTitle = j.InnerText;
						break;
					case "TITLE2FONT":
						item.title2Font = j.InnerText;
						break;
					case "TITLE2FONTSIZE":
						item.title2FontSize = j.InnerText;
						break;
					case "TITLE2CONTENT":
						item.title2Content = j.InnerText;
						break;	
					case "DATEFONT":
						item.dateFont = j.InnerText;
						break;	
					case "DATEFONTSIZE":
						item.dateFontSize = j.InnerText;
						break;																														
					case "DATECONTENT":
						item.dateContent = j.InnerText;
						break;																							
					case "NOTICEFONT":
						item.noticeFont = j.InnerText;
						break;
					case "NOTICEFONTSIZE":
						item.noticeFontSize = j.InnerText;
						break;
					case "NOTICECONTENT":
						item.NoticeText = j.InnerText;
						break;																
															
				}
			}
			items.Add(item);
		}
		return items;
	}
	
	public void ShowUI(){
		// ui is not cleared on destroy, but Unity's overloaded null check treats a destroyed
		// component as null, so a later ShowUI builds a new popup.
		if(ui==null){
			ui = UIServerNotice.ShowUI(items);
		}
	}

	public void HideUI(){
		Destroy();
	}
	public void Destroy(){
		Object.Destroy(ui.gameObject);
	}
}
