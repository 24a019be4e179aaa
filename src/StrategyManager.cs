/*
 * Singleton that reads a guide text from an XML resource through LoadStrategy and returns it from
 * GetStrategy; before any load the text is null.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using CardGame.Enums;
public class StrategyManager
{
    private string content;

    private StrategyManager()
    {
    }

    private static StrategyManager instance;
    public static StrategyManager GetInstance()
    {
        if (null == instance)
            instance = new StrategyManager();
        return instance;
    }
    // 获取信息(攻略需要展示的信息)
    public string GetStrategy()
    {
        return content;
    }

    // 加载攻略数据
    public void LoadStrategy(string fileName)
    {
        // Throws if the resource is missing, because textAsset is then null.
        TextAsset textAsset=(TextAsset)Resources.Load(fileName, typeof(TextAsset));
        XmlDocument doc=new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(new StringReader(textAsset.text));
        XmlNode root=doc.DocumentElement;

        // Scans every child of every root element, so the last "content" element found wins.
        for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
        {
            for (XmlNode nodeF = node.FirstChild; nodeF != null; nodeF = nodeF.NextSibling)
            {
                if (nodeF.Name.CompareTo("content") == 0)
                {
                    content =  nodeF.InnerText;
                }
            }
        }
    }
}
