using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The furnace (card resolve): which hero cards can be smelted and the energy each gives, from
/// Data/CardResolve (rows of ID = card template id, Output = energy).
/// </summary>
public class StoveManager
{
    private static StoveManager instance = new StoveManager();
    private Dictionary<int, int> mDicStoveOutput = new Dictionary<int, int>();
    private NewCardInstanceInfo mFirstSelectInfo;

    public static StoveManager GetInst()
    {
        return instance;
    }

    /// <summary> The card picked on the furnace screen before the bag opens; null for none. </summary>
    public NewCardInstanceInfo FirstSelectInfo
    {
        get { return mFirstSelectInfo; }
        set { mFirstSelectInfo = value; }
    }

    public void LoadTableStove(string strFileName)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
        if (textAsset == null)
        {
            Debug.LogError("StoveManager: no table " + strFileName);
            return;
        }
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(new StringReader(textAsset.text));
        for (XmlNode row = xmlDoc.DocumentElement.FirstChild; row != null; row = row.NextSibling)
        {
            int cardID = 0;
            int output = 0;
            for (XmlNode cell = row.FirstChild; cell != null; cell = cell.NextSibling)
            {
                switch (cell.Name)
                {
                    case "ID":
                        cardID = Convert.ToInt32(cell.InnerText);
                        break;
                    case "Output":
                        output = Convert.ToInt32(cell.InnerText);
                        break;
                }
            }
            mDicStoveOutput[cardID] = output;
        }
    }

    /// <summary> True when the card's template is in the resolve table. </summary>
    public bool IsStoveItem(NewCardInstanceInfo cardInfo)
    {
        return cardInfo != null && mDicStoveOutput.ContainsKey(cardInfo.tempelateInfo.mCardID);
    }

    /// <summary> Energy the card gives in the furnace; 0 when it cannot be smelted. </summary>
    public int GetStoveOutput(NewCardInstanceInfo cardInfo)
    {
        int output;
        if (cardInfo != null && mDicStoveOutput.TryGetValue(cardInfo.tempelateInfo.mCardID, out output))
        {
            return output;
        }
        return 0;
    }
}
