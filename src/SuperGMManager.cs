/*
 * Holds the GM tool's shared state and its name search. It is a lazily created singleton that
 * records whether the host runs on a desktop or editor platform, and it keeps two on/off flags
 * that IsOpen reads. InitList copies the card, equipment and item templates into lists once.
 * SearchByName then turns typed text into a GM command string, either from keyword shortcuts or by
 * matching template names. A match is by the exact name or a substring for non-ASCII input, or by
 * initial letters for ASCII input. GetChineseSpell builds those initials from GB2312 byte ranges.
 */
using UnityEngine;
using System.Collections;
using CardGame.Enums;
using System.Collections.Generic;

public class SuperGMManager
{
    /// <summary>
    /// Picks which flag IsOpen reads; TypeNone and any other value fall to the default branch and
    /// report closed.
    /// </summary>
    public enum OpenType
    {
        TypeNone,
        TypeGM,
        TypeLog,
    }
    /// <summary>
    /// Only the value 1 counts as open in IsOpen, so 0, 2 or -1 all mean closed; the constructor
    /// opens the log flag while the GM flag stays 0 until SetGMLog.
    /// </summary>
    private int m_iGMOpen = 0;
    private int m_iLogOpen = 0;

    static SuperGMManager instance;

    //当前是否处于编辑器或者PC平台上
    private static bool isPcOrMac = false;
    /// <summary>
    /// Only meaningful after Instance has been read once, because InitPlatform is called from the
    /// Instance getter and nowhere else.
    /// </summary>
    public bool IsPcOrMac
    {
        get { return isPcOrMac; }
    }
    private SuperGMManager()
    {
        m_iLogOpen = 1;
    }
    public static SuperGMManager Instance
    {
        get
        {
            // InitPlatform runs before the first construction, so the static platform flag is set
            // by the time any caller holds the instance.
            if (instance == null)
            {
                InitPlatform();
                instance = new SuperGMManager();
            }
            return instance;
        }
    }

    static void InitPlatform()
    {
        isPcOrMac = (Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.OSXWebPlayer
            || Application.platform == RuntimePlatform.WindowsWebPlayer
            || Application.platform == RuntimePlatform.LinuxPlayer);
    }
    /// <summary>
    /// Stay null until InitList runs; SearchByName iterates them past its shortcuts, so a name
    /// search before InitList throws NullReferenceException.
    /// </summary>
    List<NewCardInfo> listCard;
    List<EquipTemplateInfo> listEquip;
    List<Assets.Script.Item.Model.BaseItem> listItem;
    /// <summary>
    /// Guarded by listCard alone, so repeated calls keep the first snapshot, and templates added to
    /// the managers later are not seen.
    /// </summary>
    public void InitList()
    {
        if (listCard == null)
        {
            Hashtable hCard = NewCardManager.GetInst().GetCardsTable();
            listCard = new List<NewCardInfo>();
            foreach (NewCardInfo info in hCard.Values)
            { listCard.Add(info); }

            // Copies the dictionary values into a new list, so later searches walk a fixed order
            // instead of the live table.
            listEquip = new List<EquipTemplateInfo>(EquipManager.GetInst().AllEquipTemplateInfo.Values);
            listItem = new List<Assets.Script.Item.Model.BaseItem>(Assets.Script.Item.ItemManager.getInstance().ItemTemplateList.Values);

            UIDebug.Log("GM——>卡牌" + listCard.Count + "，装备" + listEquip.Count + "，道具" + listItem.Count, UIDebugLogType.Debug);
        }
    }

    /// <summary>
    /// Overwrites both flags at once; the values are stored as given, and IsOpen later treats only
    /// 1 as open.
    /// </summary>
    public void SetGMLog(int iGM, int iLog)
    {
        m_iGMOpen = iGM;
        m_iLogOpen = iLog;
        UIDebug.LogError("SetGMLog::m_iGMOpen::" + m_iGMOpen + ":::m_iLogOpen:::" + m_iLogOpen);
    }
    public bool IsOpen(OpenType type)
    {
        switch (type)
        {
            case OpenType.TypeGM:
                return (m_iGMOpen == 1);
            case OpenType.TypeLog:
                return (m_iLogOpen == 1);
            default:
                return false;
        }
    }
    /// <summary>
    /// Builds one character per input character: listed characters get a fixed letter, others go
    /// through GetSpell, and the result is lowercased so it can be compared with FormatInput
    /// output. For example, a name of two Chinese characters whose GB2312 codes fall in the first
    /// and third table ranges yields "ac".
    /// </summary>
    public string GetChineseSpell(string strText)
    {
        int temp = strText.Length;
        string retStr = string.Empty;
        for (int i = 0; i < temp; i++)
        {
            string str = strText.Substring(i, 1);
            // These characters are matched before the table lookup, so they always get the letter
            // written here regardless of where their GB2312 code falls.
            if (str == "戟")
            {
                retStr += "j";
                continue;
            }
            if (str == "惇")
            { retStr += "d"; continue; }
            if (str == "弩")
            { retStr += "n"; continue; }
            if (str == "偃")
            { retStr += "y"; continue; }
            if (str == "麒")
            { retStr += "q"; continue; }
            if (str == "麟")
            { retStr += "l"; continue; }
            if (str == "铠")
            { retStr += "k"; continue; }
            if (str == "瓒")
            { retStr += "z"; continue; }
            if (str == "玺")
            { retStr += "x"; continue; }

            retStr += GetSpell(str);
        }
        retStr = retStr.ToLower();
        return retStr;
    }
    /// <summary>
    /// Encodes one character as GB2312; a one-byte result such as an ASCII letter or digit is
    /// returned unchanged, and a two-byte result is looked up by range in crackTable.
    /// </summary>
    string GetSpell(string myChar)
    {
        byte[] arrCN = System.Text.Encoding.GetEncoding("GB2312").GetBytes(myChar);
        if (arrCN.Length > 1)
        {
            //高位字节
            int highByte = arrCN[0];
            //低位字节
            int lowByte = arrCN[1];
            // Joins the two bytes into one number, high byte first: bytes 176 and 161 give
            // 176*256+161 = 45217.
            int intLowByte = (highByte << 8) + lowByte;
            // 获取汉字拼音首字母
            int[] crackTable = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };
            // Range i runs from crackTable[i] up to but not including crackTable[i+1]; the last
            // range, i = 25, ends at the fixed bound 55290. With 45217, crackTable[0] <= 45217 <
            // crackTable[1], so i = 0.
            for (int i = 0; i < 26; i++)
            {
                int endByte = 55290;
                if (i != 25) endByte = crackTable[i + 1];
                if (crackTable[i] <= intLowByte && intLowByte < endByte)
                {
                    // Returns the single byte 65+i, which is 'A' for i = 0 up to 'Z' for i = 25 in
                    // ASCII; GetChineseSpell lowercases it afterwards.
                    return System.Text.Encoding.Default.GetString(new byte[1] { (byte)(65 + i) });
                }
            }
            // A two-byte code outside every range becomes "_", so such a name can only be matched
            // by a search that also contains "_" at that position.
            return "_";
        }
        else
            return myChar;
    }

    /// <summary>
    /// True as soon as any character is above 127, so mixed text such as "a银" counts as Chinese; an
    /// empty string returns false.
    /// </summary>
    public bool GetChineseIs(string input)
    {
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] > 127)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lowercases and strips trailing '|' characters only: "Card 101||" becomes "card 101", while a
    /// leading or inner '|' is kept.
    /// </summary>
    public string FormatInput(string strInput)
    {
        string temp = strInput.ToLower();
        temp = temp.TrimEnd(new char[1] { '|' });
        return temp;
    }
    /// <summary>
    /// Returns a GM command line for the submit box and sets chinese to the matched display name;
    /// on no match both are empty strings. The first hit wins, so order matters: shortcuts, then
    /// exact matches over cards, equipment, items, then substring matches in the same order.
    /// </summary>
    public string SearchByName(string name, ref string chinese)
    {
        UIDebug.Log("GM搜索条件：" + name, UIDebugLogType.Debug);

        //可以特殊条件输入进行匹配；
        if (name.Contains("银币") || name == "yb")
        { chinese = "银币"; return GMType.money + " 1"; }
        // Shortcuts use Contains for the Chinese word but equality for the letter code, so "jy"
        // matches but "jyx" falls through to the name search.
        if (name.Contains("经验") || name == "jy")
        { chinese = "经验"; return GMType.exp + " 1"; }
        // This shortcut has no letter code; any text containing either word selects it.
        if (name.Contains("每日") || name.Contains("刷新"))
        { chinese = "每日刷新"; return GMType.daytime + " 1"; }
        if (name.Contains("关卡") || name == "gq" || name == "gk")
        { chinese = "关卡"; return GMType.task + " 1190120"; }
        if (name.Contains("军功") || name == "jg")
        { chinese = "军功"; return GMType.jg + " 1"; }
        if (name.Contains("邮件") || name == "yj")
        { chinese = "邮件"; return GMType.mail + " 1"; }
        if (name.Contains("赤魂") || name == "ch")
        { chinese = "赤魂"; return GMType.soul + " 1"; }
        if (name.Contains("友情") || name == "yq")
        { chinese = "友情"; return GMType.fpt + " 1"; }
        if (name.Contains("校场") || name == "jc" || name == "xc")
        { chinese = "校场"; return GMType.school + " 1"; }
        if (name.Contains("祈愿") || name == "qy")
        { chinese = "祈愿"; return GMType.cqy + " 1"; }
        if (name.Contains("讨伐点") || name == "tfd")
        { chinese = "讨伐点"; return GMType.tfd + " 1"; }
        if (name.Contains("鬼牌") || name == "gp")
        { chinese = "鬼牌"; return GMType.gp + " 1"; }

        // ASCII-only input is treated as initial letters, anything else as a literal name.
        bool bIsChinese = GetChineseIs(name);
        UIDebug.Log("GM是否中文：" + bIsChinese, UIDebugLogType.Debug);
        if (bIsChinese)
        {
            // Exact pass over all three lists runs before any substring pass, so an exact item
            // name wins over a card whose name merely contains the text.
            foreach (var temp in listCard)
            {
                if (temp.mCardName == name)
                {
                    chinese = temp.mCardName;
                    return GMType.card.ToString() + " " + temp.mCardID + " 1 1";
                }
            }
            foreach (var temp in listEquip)
            {
                if (temp.name == name)
                {
                    chinese = temp.name;
                    return GMType.card.ToString() + " " + temp.id + " 1 1";
                }
            }
            foreach (var temp in listItem)
            {
                if (temp.name == name)
                {
                    chinese = temp.name;
                    return GMType.item.ToString() + " " + temp.tableId + " 1";
                }
            }
            //包含搜索；
            foreach (var temp in listCard)
            {
                // Substring pass: the first entry in list order whose name contains the text is
                // taken, even if later entries fit better.
                if (temp.mCardName.Contains(name))
                {
                    chinese = temp.mCardName;
                    return GMType.card.ToString() + " " + temp.mCardID + " 1 1";
                }
            }
            foreach (var temp in listEquip)
            {
                if (temp.name.Contains(name))
                {
                    chinese = temp.name;
                    return GMType.card.ToString() + " " + temp.id + " 1 1";
                }
            }
            foreach (var temp in listItem)
            {
                if (temp.name.Contains(name))
                {
                    chinese = temp.name;
                    return GMType.item.ToString() + " " + temp.tableId + " 1";
                }
            }
        }
        else
        {
            // Each candidate's initials are recomputed on every search, so cost grows with the
            // template count times name length.
            foreach (var temp in listCard)
            {
                // Works because both sides are lowercase: FormatInput lowercases the query and
                // GetChineseSpell lowercases the initials.
                if (GetChineseSpell(temp.mCardName) == name)
                {
                    chinese = temp.mCardName;
                    return GMType.card.ToString() + " " + temp.mCardID + " 1 1";
                }
            }
            foreach (var temp in listEquip)
            {
                if (GetChineseSpell(temp.name) == name)
                {
                    chinese = temp.name;
                    return GMType.card.ToString() + " " + temp.id + " 1 1";
                }
            }
            foreach (var temp in listItem)
            {
                if (GetChineseSpell(temp.name) == name)
                {
                    chinese = temp.name;
                    return GMType.item.ToString() + " " + temp.tableId + " 1";
                }
            }
            //包含搜索；
            foreach (var temp in listCard)
            {
                if (GetChineseSpell(temp.mCardName).Contains(name))
                {
                    chinese = temp.mCardName;
                    return GMType.card.ToString() + " " + temp.mCardID + " 1 1";
                }
            }
            foreach (var temp in listEquip)
            {
                if (GetChineseSpell(temp.name).Contains(name))
                {
                    chinese = temp.name;
                    return GMType.card.ToString() + " " + temp.id + " 1 1";
                }
            }
            foreach (var temp in listItem)
            {
                if (GetChineseSpell(temp.name).Contains(name))
                {
                    chinese = temp.name;
                    return GMType.item.ToString() + " " + temp.tableId + " 1";
                }
            }
        }
        // The out parameter is cleared too, so callers that display it show nothing on a miss.
        chinese = string.Empty;
        return string.Empty;
    }
}
