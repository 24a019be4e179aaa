/*
 * Holds one card forging formula read from XML. Load walks an XmlTextReader forward, taking the
 * produced card ID from cardID and the source card IDs from piecesCardID, and stops at the closing
 * FormulaInfo tag. Reading cardID at once derives the formula type from that ID's digits.
 */
using System;
using System.Collections.Generic;
using System.Xml;


public class CardFormula
{
    public int mGenerateCardID = -1;                    // 锻造产出的卡牌ID
    public List<int> mArraySourceCards = new List<int>(); // 碎片卡牌ID列表（以逗号分隔的）
    /// <summary>
    /// Stays Unknown until a cardID element is read; only the produced ID sets it.
    /// </summary>
    private CardFormulaType mFormulaType = CardFormulaType.Unknown;
    
    public CardFormula()
    {
    }

    /// <summary>
    /// Returns the field's own list, not a copy, so callers that change it change this formula.
    /// </summary>
    public List<int> GetSourceCards()
    {
        return mArraySourceCards;
    }
    public int GenerateID
    {
        get { return mGenerateCardID; }
    }

    public CardFormulaType FormulaType
    {
        get { return mFormulaType; }
    }
    /// <summary>
    /// Indices 0 to 4 follow the enum's declaration order, so for them the result equals casting
    /// the number to the enum; anything else gives Unknown.
    /// </summary>
    public static CardFormulaType GetTypeByID( int id )
    {
        switch (id)
        {
            case 0:
                return CardFormulaType.CFT_Character;
            case 1:
                return CardFormulaType.CFT_Weapon;
            case 2:
                return CardFormulaType.CFT_Armor;
            case 3:
                return CardFormulaType.CFT_Mount;
            case 4:
                return CardFormulaType.CFT_Treasure;
            default:
                return CardFormulaType.Unknown;
        }
    }

    /// <summary>
    /// Elements other than cardID and piecesCardID are skipped; if the stream ends before the
    /// FormulaInfo end tag, OnLoadComplate is not called.
    /// </summary>
    public void Load(XmlTextReader reader)
    {
        while (reader.Read())
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    {
                        if (reader.Name == "cardID")
                        {
                            // Non-numeric text makes TryParse set the ID to 0, which is then
                            // classified as Unknown.
                            int.TryParse(reader.ReadString(), out mGenerateCardID);

                            UpdateFormulaType();
                        }
                        else if (reader.Name == "piecesCardID")
                        {
                            string strPieces = reader.ReadString();
                            // Each piecesCardID element appends, so repeated elements or loads
                            // accumulate IDs.
                            FillSourceCards(strPieces);
                        }
                        break;
                    }
                case XmlNodeType.EndElement:
                    {
                        if (reader.Name == "FormulaInfo")
                        {
                            OnLoadComplate();
                            return;
                        }
                        break;
                    }
            }
        }
    }

    private void FillSourceCards(string strCards)
    {
        // An empty or non-numeric piece, such as after a trailing comma, makes Convert.ToInt32
        // throw, leaving earlier IDs in the list.
        string[] cardIDs = strCards.Split(',');
        for (int i = 0; i < cardIDs.Length; i++)
        {
            int cardID = Convert.ToInt32(cardIDs[i]);
            mArraySourceCards.Add(cardID);
        }
    }

    private void UpdateFormulaType()
    {
        if (mGenerateCardID != -1)
        {
            // The millions digit picks the family: for 2030000 it is 2, so the ten-thousands
            // digit, 203 % 10 = 3, gives CFT_Mount.
            int type = (mGenerateCardID / 1000000) % 10;
            switch (type)
            {
                case 1:
                    mFormulaType = CardFormulaType.CFT_Character;
                    break;
                case 2:
                    {
                        int sprite = (mGenerateCardID / 10000) % 10;
                        switch (sprite)
                        {
                            case 1:
                                mFormulaType = CardFormulaType.CFT_Weapon;
                                break;
                            case 2:
                               mFormulaType = CardFormulaType.CFT_Armor;
                                break;
                            case 3:
                                mFormulaType = CardFormulaType.CFT_Mount;
                                break;
                            case 4:
                                mFormulaType = CardFormulaType.CFT_Treasure;
                                break;
                            default:
                                mFormulaType = CardFormulaType.Unknown;
                                break;
                        }
                        break;
                    }
                default:
                    mFormulaType = CardFormulaType.Unknown;
                    break;
            }
           
        }
    }

    private void OnLoadComplate()
    {
    }
    public enum CardFormulaType
    {
        CFT_Character,          // 角色卡牌
        CFT_Weapon,             // 武器
        CFT_Armor,              // 护甲
        CFT_Mount,              // 坐骑
        CFT_Treasure,           // 珍宝
        Unknown,                // 未知
    }
}
