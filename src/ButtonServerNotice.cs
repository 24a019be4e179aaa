/*
 * Opens the server notice popup, first downloading and parsing the notice XML when the shared
 * ServerInfoManager has no items yet. Start and OnClick take the same branch. The download
 * coroutine builds the URL from the bundled login config, fetches the file, hands the parsed
 * document to the manager and then shows the UI, or raises an error popup on failure.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;

public class ButtonServerNotice : MonoBehaviour {
	string strURL = string.Empty;

	// Use this for initialization
	void Start () {
		// items stays null until ParseXML has run, so null means nothing has been fetched yet;
		// after a successful fetch, later calls only reopen the popup.
		if(ServerInfoManager.Instance.items == null ){
			StartCoroutine(DownLoadXML());
		}else{
			ServerInfoManager.Instance.ShowUI();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		if(ServerInfoManager.Instance.items == null ){
			StartCoroutine(DownLoadXML());
		}else{
			ServerInfoManager.Instance.ShowUI();
		}
	}

	IEnumerator DownLoadXML(){
		strURL = "http://192.168.0.123:8004/DBConfig/Notice.xml";
		// Replaces the default URL with one built from the NoticeIP entry of the login config; if
		// that entry is absent, the default set just above stays in use.
		LoadLoginConfig("Data/LoginConfig");
		WWW www = new WWW(strURL);
		yield return www;
		// On failure nothing is parsed, so items stays null and the next click tries the download
		// again.
		if(string.IsNullOrEmpty(www.error)){
			StringReader reader = new StringReader(www.text);
			reader.Read();      //去掉txt文件最开始不能被正常解析的引导字符。
			XmlDocument doc = new XmlDocument();
			// With no resolver, the parser does not fetch external DTDs or entities referenced by
			// the downloaded text.
			doc.XmlResolver = null;
			// Parses the remaining text.
			doc.LoadXml(reader.ReadToEnd());
			ServerInfoManager.Instance.ParseXML(doc);
			ServerInfoManager.Instance.ShowUI();
		}else{
			Debug.Log(" 无法下载 xml 公告文件");
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ServerNoticeNone, DialogType.Error, null, ErrCodeEnum.NULL, null);
		}
	}

	public void LoadLoginConfig(string strFileName)  
	{
		TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(new StringReader(textAsset.text));
		XmlNode xmlNode = xmlDocument.DocumentElement;
		for (XmlNode xmlNode2 = xmlNode.FirstChild; xmlNode2 != null; xmlNode2 = xmlNode2.NextSibling)
		{
			// Only the first NoticeIP child is used; the return below skips the error log.
			if (xmlNode2.Name.CompareTo("NoticeIP") == 0)
			{
				string strIP = string.Empty;
				string strPort = string.Empty;
				for (XmlNode xmlNode3 = xmlNode2.FirstChild; xmlNode3 != null; xmlNode3 = xmlNode3.NextSibling)
				{
					if (xmlNode3.Name.CompareTo("Ip") == 0)
					{
						strIP = xmlNode3.InnerText;
					}
					
					if (xmlNode3.Name.CompareTo("Port") == 0)
					{
						strPort = xmlNode3.InnerText;
					}
				}
				
				// A missing Ip or Port child leaves an empty string, so a config with only Ip
				// yields a URL with nothing after the colon.
				strURL = "http://" + strIP + ":" + strPort + "/DBConfig/Notice.xml";
				UIDebug.Log("获取 渠道地址：" + strURL, UIDebugLogType.Debug);
				return;
			}
		}
		
		UIDebug.LogError(" loginConfig.xml 中没有配置 渠道公告 ip地址和公告号 ");
	}
}
