using System.Collections.Generic;
using CardGame.Enums;
using SanGuo.Common;

/// <summary>
/// The old card manager: card templates as CardInfo, read from NewCardManager's card table, and
/// the whole card list request.
/// </summary>
public class CardManager
{
    private static CardManager instance = new CardManager();

    public static CardManager GetInst()
    {
        return instance;
    }

    /// <summary> The bag kind the next card list answer fills; shared with NewCardManager. </summary>
    public BagType CurrentRequestBagType
    {
        get { return NewCardManager.GetInst().CurrentRequestBagType; }
        set { NewCardManager.GetInst().CurrentRequestBagType = value; }
    }

    /// <summary> The card template, or null for an unknown id. Defence is the card's hp range. </summary>
    public CardInfo GetCard(int cardID)
    {
        NewCardInfo card = NewCardManager.GetInst().GetCard(cardID);
        if (card == null)
        {
            return null;
        }
        CardInfo info = new CardInfo();
        info.mCardID = card.mCardID;
        info.mNameID = card.mCardID;
        info.mHeadIconID = card.mHeadID;
        info.mMinAtk = card.mMinAtk;
        info.mMaxAtk = card.mMaxAtk;
        info.mMinDef = card.mMinHP;
        info.mMaxDef = card.mMaxHP;
        info.mLevel = card.mLevel;
        info.mReliveTarget = card.mReliveTarget.ToString();
        return info;
    }

    /// <summary> Asks the server for the player's cards of the given kind. </summary>
    public void GetAllCardList(AllCardListRequestInfo.TypeValue type)
    {
        Dictionary<byte, object> dicData = new Dictionary<byte, object>();
        AllCardListRequestInfo request = new AllCardListRequestInfo(type, SanGuoLogin.SSECRET_KEY);
        request.ToDictionary(ref dicData);
        SanGuoClient.GetActiveInst().Request((int)OperationCode.AllCardList, dicData, true, 0, false, false);
    }

    /// <summary> The card's name at its rank (star); empty for an unknown id. </summary>
    public static string GetRankNameByID(int cardID)
    {
        NewCardInfo card = NewCardManager.GetInst().GetCard(cardID);
        return card == null ? string.Empty : card.mCardName;
    }

    /// <summary> The card's nation (CardCampType), or -1 for an unknown id. </summary>
    public static int GetCardCampTypeByID(int cardID)
    {
        NewCardInfo card = NewCardManager.GetInst().GetCard(cardID);
        return card == null ? -1 : card.mNation;
    }
}
