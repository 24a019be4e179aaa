using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary> Keeps the rows of the task boss table (Data/103BossInfo), each as column name to text. </summary>
public class BossManager
{
    private static BossManager instance = new BossManager();
    private List<Dictionary<string, string>> mBossList = new List<Dictionary<string, string>>();

    public static BossManager GetInst()
    {
        return instance;
    }

    public void LoadBoss(string strFileName)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        if (textAsset == null)
        {
            Debug.LogError("BossManager: no table " + strFileName);
            return;
        }
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(textAsset.text));
        mBossList.Clear();
        for (XmlNode row = xmlDoc.DocumentElement.FirstChild; row != null; row = row.NextSibling)
        {
            Dictionary<string, string> boss = new Dictionary<string, string>();
            for (XmlNode cell = row.FirstChild; cell != null; cell = cell.NextSibling)
            {
                boss[cell.Name] = cell.InnerText;
            }
            mBossList.Add(boss);
        }
    }
}
