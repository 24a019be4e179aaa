/*
 * Holds one battle's line-up, taken from a TaskBattleRequest and copied into arrays that the
 * battle playback then reads and partly updates (speed, profession). The constructor takes the
 * number of slots per side from the card id arrays and trims or zero-pads the other per-slot
 * arrays to that count. Every getter and setter goes through At or SetAt, so a bad slot or player
 * id reads 0 and writes nothing instead of throwing. Player-id methods first split the id with
 * SideOf, whose boundaries come from FightManager's index constants.
 */
using System.Collections.Generic;
using CardGame.Enums;

/// <summary>
/// The line-up of the battle being played back, built from the server's battle reply: both
/// players and, per side, each slot's card and fight values. Slots are 0-based per side; player ids
/// are 1 to 6 for red and 7 to 12 for blue.
/// </summary>
public class BattleQueueInfo
{
    /// <summary>
    /// Several names share each value, so MyCard is Red and EnemyCard is Blue. IsRed compares
    /// values, so any alias works.
    /// </summary>
    public enum BattleQueueInfoType
    {
        BQIT_Red = 0,
        BQIT_Blue = 1,
        BattleQueueInfoType_Red = BQIT_Red,
        BattleQueueInfoType_Blue = BQIT_Blue,
        BQIT_MyCard = BQIT_Red,
        BQIT_EnemyCard = BQIT_Blue,
    }

    public string redPlayerName = string.Empty;
    public short redPlayerLevel;
    public int redFightingAbility;
    public string bluePlayerName = string.Empty;
    public short bluePlayerLevel;
    public int blueFightingAbility;

    public int[] arrayRedIconImages;
    public int[] arrayRedCountryIndex;
    public int[] arrayRedProfessionIndex;
    public int[] arrayRedHps;
    public int[] arrayRedMaxHps;
    public int[] arrayRedMps;
    public int[] arrayRedMpMaxs;
    public int[] arrayRedSpeeds;

    public int[] arrayBlueIconImages;
    public int[] arrayBlueCountryIndex;
    public int[] arrayBlueProfessionIndex;
    public int[] arrayBlueHps;
    public int[] arrayBlueMaxHps;
    public int[] arrayBlueMps;
    public int[] arrayBlueMpMaxs;
    public int[] arrayBlueSpeeds;

    /// <summary>
    /// Anger skill cost per player id minus 1, both sides in one array.
    /// </summary>
    public int[] arrayMpCost = new int[FightManager.BlueEndIndex];

    private int[] m_arrayRedCardIDs;
    private int[] m_arrayBlueCardIDs;
    private byte[] m_arrayRedLevels;
    private byte[] m_arrayBlueLevels;

    private bool m_bResult = false;
    /// <summary>
    /// Filled in the order addZhenResult is called; GetZhenResult indexes that order.
    /// </summary>
    private List<int> m_listZhenResult = new List<int>();

    /// <summary>
    /// MP starts empty with the fight form's default maximum of 100; the pre-fight attribute events
    /// then set the real values.
    /// </summary>
    private const int DefaultMpMax = 100;

    /// <summary>
    /// A null result leaves every array empty, so all getters then return 0, -1 or an empty string.
    /// </summary>
    public BattleQueueInfo(TaskBattleRequest msg)
    {
        redPlayerName = msg.redPlayerName;
        redPlayerLevel = msg.redPlayerLevel;
        redFightingAbility = msg.redTotalFightingAbility;
        bluePlayerName = msg.bluePlayerName;
        bluePlayerLevel = msg.bluePlayerLevel;
        blueFightingAbility = msg.blueTotalFightingAbility;

        FightResult result = msg.result;
        m_arrayRedCardIDs = Copy(result == null ? null : result.redTIDs);
        m_arrayBlueCardIDs = Copy(result == null ? null : result.blueTIDs);
        m_arrayRedLevels = (result == null || result.redLevels == null) ? new byte[0] : (byte[])result.redLevels.Clone();
        m_arrayBlueLevels = (result == null || result.blueLevels == null) ? new byte[0] : (byte[])result.blueLevels.Clone();

        // Slot counts come from the card ids alone; the level arrays are not fitted and are
        // bounds-checked in GetCardLevelIndex instead.
        int nRed = m_arrayRedCardIDs.Length;
        int nBlue = m_arrayBlueCardIDs.Length;
        // Fit trims or pads, e.g. 5 card ids and 3 speeds give speeds s0, s1, s2, 0, 0.
        arrayRedHps = Fit(result == null ? null : result.redHPs, nRed);
        // A separate clone, so later HP changes leave the max at the starting HP.
        arrayRedMaxHps = (int[])arrayRedHps.Clone();
        arrayRedSpeeds = Fit(result == null ? null : result.redSpeeds, nRed);
        arrayBlueHps = Fit(result == null ? null : result.blueHPs, nBlue);
        arrayBlueMaxHps = (int[])arrayBlueHps.Clone();
        arrayBlueSpeeds = Fit(result == null ? null : result.blueSpeeds, nBlue);

        // MP starts at 0 on every slot.
        arrayRedMps = new int[nRed];
        arrayBlueMps = new int[nBlue];
        arrayRedMpMaxs = Filled(nRed, DefaultMpMax);
        arrayBlueMpMaxs = Filled(nBlue, DefaultMpMax);

        arrayRedIconImages = new int[nRed];
        arrayRedCountryIndex = new int[nRed];
        arrayRedProfessionIndex = new int[nRed];
        // Slots whose id is 0 or has no template keep 0 for icon, country and profession.
        FillFromTemplates(m_arrayRedCardIDs, arrayRedIconImages, arrayRedCountryIndex, arrayRedProfessionIndex);

        arrayBlueIconImages = new int[nBlue];
        arrayBlueCountryIndex = new int[nBlue];
        arrayBlueProfessionIndex = new int[nBlue];
        FillFromTemplates(m_arrayBlueCardIDs, arrayBlueIconImages, arrayBlueCountryIndex, arrayBlueProfessionIndex);
    }

    private static int[] Copy(int[] src)
    {
        return src == null ? new int[0] : (int[])src.Clone();
    }

    private static int[] Fit(int[] src, int nCount)
    {
        int[] dst = new int[nCount];
        if (src != null)
        {
            // Copies min(nCount, src.Length) values; the rest stay 0.
            for (int i = 0; i < nCount && i < src.Length; i++)
            {
                dst[i] = src[i];
            }
        }
        return dst;
    }

    private static int[] Filled(int nCount, int nValue)
    {
        int[] dst = new int[nCount];
        for (int i = 0; i < nCount; i++)
        {
            dst[i] = nValue;
        }
        return dst;
    }

    private static void FillFromTemplates(int[] cardIDs, int[] heads, int[] countries, int[] professions)
    {
        for (int i = 0; i < cardIDs.Length; i++)
        {
            NewCardInfo card = GetTemplate(cardIDs[i]);
            if (card != null)
            {
                heads[i] = card.mHeadID;
                countries[i] = card.mNation;
                professions[i] = card.mProfession;
            }
        }
    }

    private static NewCardInfo GetTemplate(int nCardID)
    {
        // An id of 0 marks an empty slot.
        if (nCardID <= 0)
        {
            return null;
        }
        return NewCardManager.GetInst().GetCard(nCardID);
    }

    /// <summary>
    /// A real value of 0 and a missing slot look the same to callers.
    /// </summary>
    private static int At(int[] array, int index)
    {
        if (array == null || index < 0 || index >= array.Length)
        {
            return 0;
        }
        return array[index];
    }

    /// <summary>
    /// Out-of-range writes are dropped without notice.
    /// </summary>
    private static void SetAt(int[] array, int index, int value)
    {
        if (array != null && index >= 0 && index < array.Length)
        {
            array[index] = value;
        }
    }

    private static bool IsRed(BattleQueueInfoType type)
    {
        // Any value other than Red, including an undefined one, counts as blue.
        return type == BattleQueueInfoType.BQIT_Red;
    }

    /// <summary>
    /// Splits a player id into its side and 0-based slot.
    /// </summary>
    private static BattleQueueInfoType SideOf(int nPlayerID, out int index)
    {
        // If RedStartIndex is 1 and BlueStartIndex is 7, id 3 gives red slot 2 and id 8 gives blue
        // slot 1. An id of 0 or below lands on red with a negative slot, which At turns into 0.
        if (nPlayerID <= FightManager.RedEndIndex)
        {
            index = nPlayerID - FightManager.RedStartIndex;
            return BattleQueueInfoType.BQIT_Red;
        }
        index = nPlayerID - FightManager.BlueStartIndex;
        return BattleQueueInfoType.BQIT_Blue;
    }

    /// <summary>
    /// The card template of a player id, or null for an empty or unknown slot.
    /// </summary>
    public NewCardInfo GetCardInfo(int nPlayerID)
    {
        int index;
        BattleQueueInfoType type = SideOf(nPlayerID, out index);
        // An out-of-range slot reads id 0, so the result is null.
        return GetTemplate(At(IsRed(type) ? m_arrayRedCardIDs : m_arrayBlueCardIDs, index));
    }

    private NewCardInfo GetCardInfo(BattleQueueInfoType type, int index)
    {
        return GetTemplate(At(IsRed(type) ? m_arrayRedCardIDs : m_arrayBlueCardIDs, index));
    }

    public int GetCardHp(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedHps : arrayBlueHps, index);
    }

    public int GetCardMaxHp(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedMaxHps : arrayBlueMaxHps, index);
    }

    public int GetCardMp(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedMps : arrayBlueMps, index);
    }

    public int GetCardMp(int nPlayerID)
    {
        int index;
        BattleQueueInfoType type = SideOf(nPlayerID, out index);
        return GetCardMp(type, index);
    }

    public int GetCardMpMax(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedMpMaxs : arrayBlueMpMaxs, index);
    }

    public int GetCardMpCost(int index)
    {
        return At(arrayMpCost, index);
    }

    public int GetCardSpeed(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedSpeeds : arrayBlueSpeeds, index);
    }

    public void SetCardSpeed(BattleQueueInfoType type, int index, int nSpeed)
    {
        SetAt(IsRed(type) ? arrayRedSpeeds : arrayBlueSpeeds, index, nSpeed);
    }

    public int GetCardCountryIndex(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedCountryIndex : arrayBlueCountryIndex, index);
    }

    public int GetCardProfessionIndex(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedProfessionIndex : arrayBlueProfessionIndex, index);
    }

    public int GetCardProfession(int nPlayerID)
    {
        int index;
        BattleQueueInfoType type = SideOf(nPlayerID, out index);
        return GetCardProfessionIndex(type, index);
    }

    /// <summary>
    /// A war card can change a card's arm for the rest of the battle.
    /// </summary>
    public void SetCardProfession(int nPlayerID, int nProfession)
    {
        int index;
        BattleQueueInfoType type = SideOf(nPlayerID, out index);
        SetAt(IsRed(type) ? arrayRedProfessionIndex : arrayBlueProfessionIndex, index, nProfession);
    }

    public int GetCardLevelIndex(BattleQueueInfoType type, int index)
    {
        byte[] levels = IsRed(type) ? m_arrayRedLevels : m_arrayBlueLevels;
        // The byte level is widened to int; a missing slot gives 0.
        if (index < 0 || index >= levels.Length)
        {
            return 0;
        }
        return levels[index];
    }

    /// <summary>
    /// The head icon id of the slot's card.
    /// </summary>
    public int GetCardIconName(BattleQueueInfoType type, int index)
    {
        return At(IsRed(type) ? arrayRedIconImages : arrayBlueIconImages, index);
    }

    public int GetCardImageID(BattleQueueInfoType type, int index)
    {
        NewCardInfo card = GetCardInfo(type, index);
        // -1 when the slot has no card template.
        return card == null ? -1 : card.mImageID;
    }

    /// <summary>
    /// The portrait texture path of the slot's card, from the image table.
    /// </summary>
    public string GetCardImageName(BattleQueueInfoType type, int index)
    {
        NewCardInfo card = GetCardInfo(type, index);
        // Empty string when the slot has no card template.
        return card == null ? string.Empty : OldResourcesManger.GetInst().GetImageName(card.mImageID);
    }

    public string GetCardNames(BattleQueueInfoType type, int index)
    {
        NewCardInfo card = GetCardInfo(type, index);
        return card == null ? string.Empty : card.mCardName;
    }

    public string GetCardNames(int nPlayerID)
    {
        // Empty string for an empty or unknown slot.
        NewCardInfo card = GetCardInfo(nPlayerID);
        return card == null ? string.Empty : card.mCardName;
    }

    public void setResult(bool bWin)
    {
        m_bResult = bWin;
    }

    public bool getResult()
    {
        return m_bResult;
    }

    /// <summary>
    /// One result per formation in fight order; 1 means the attacker (red) won it.
    /// </summary>
    public void addZhenResult(byte byResult)
    {
        // Stored widened to int.
        m_listZhenResult.Add(byResult);
    }

    public int GetZhenResult(int index)
    {
        if (index < 0 || index >= m_listZhenResult.Count)
        {
            // An index past the results added so far reads 0.
            return 0;
        }
        return m_listZhenResult[index];
    }
}
