using System;
using System.Collections.Generic;
using System.Reflection;
using CardGame.Enums;

/// <summary>
/// The military school: bonus rows of Data/SchoolField split by page (m_group as SchoolType), the
/// school levels of Data/SchoolLVInfo reached by total merit, and the upgrade request.
/// </summary>
public class SchoolFieldManger
{
    /// <summary> Levels a row has: the table's ten level_N/need_N columns. </summary>
    public const int School_Max_Level = 10;

    private static SchoolFieldManger instance = null;
    private Dictionary<int, GameSchoolFieldInfo> mDicSchoolCountryList = new Dictionary<int, GameSchoolFieldInfo>();
    private Dictionary<int, GameSchoolFieldInfo> mDicSchoolArmList = new Dictionary<int, GameSchoolFieldInfo>();
    private Dictionary<int, GameSchoolFieldInfo> mDicSchoolZhenWeiList = new Dictionary<int, GameSchoolFieldInfo>();
    private List<SchoolLevelInfo> mSchoolLevelList = new List<SchoolLevelInfo>();
    /// <summary> School level that unlocks each page tab. </summary>
    public int[] btnOpenLvArr = new int[0];

    public static SchoolFieldManger GetInstance()
    {
        if (instance == null)
        {
            instance = new SchoolFieldManger();
        }
        return instance;
    }

    public Dictionary<int, GameSchoolFieldInfo> DicSchoolCountryList
    {
        get { return mDicSchoolCountryList; }
    }

    public Dictionary<int, GameSchoolFieldInfo> DicSchoolArmList
    {
        get { return mDicSchoolArmList; }
    }

    public Dictionary<int, GameSchoolFieldInfo> DicSchoolZhenWeiList
    {
        get { return mDicSchoolZhenWeiList; }
    }

    /// <summary> Columns are the GameSchoolFieldInfo field names without "m_" (id, group, level_1...). </summary>
    public void LoadSchoolFielTable(string strFileName)
    {
        foreach (Dictionary<string, string> row in ActivitiesManager.ReadRows("SchoolFieldManger", strFileName))
        {
            GameSchoolFieldInfo info = new GameSchoolFieldInfo();
            foreach (KeyValuePair<string, string> cell in row)
            {
                SetField(info, cell.Key, cell.Value);
            }
            Dictionary<int, GameSchoolFieldInfo> dic = GetGroupList((SchoolType)info.m_group);
            if (dic != null)
            {
                dic[info.m_id] = info;
            }
        }
    }

    /// <summary> Columns lv, need (total merit), lockPage (open tabs), addApMax, addHpMax. </summary>
    public void LoadSchoolLevelTable(string strFileName)
    {
        mSchoolLevelList.Clear();
        foreach (Dictionary<string, string> row in ActivitiesManager.ReadRows("SchoolFieldManger", strFileName))
        {
            SchoolLevelInfo info = new SchoolLevelInfo();
            foreach (KeyValuePair<string, string> cell in row)
            {
                SetField(info, cell.Key, cell.Value);
            }
            mSchoolLevelList.Add(info);
        }
        mSchoolLevelList.Sort(delegate(SchoolLevelInfo a, SchoolLevelInfo b) { return a.lv.CompareTo(b.lv); });

        int maxPage = 0;
        foreach (SchoolLevelInfo info in mSchoolLevelList)
        {
            maxPage = Math.Max(maxPage, info.lockPage);
        }
        btnOpenLvArr = new int[maxPage];
        for (int page = 0; page < maxPage; page++)
        {
            foreach (SchoolLevelInfo info in mSchoolLevelList)
            {
                if (info.lockPage > page)
                {
                    btnOpenLvArr[page] = info.lv;
                    break;
                }
            }
        }
    }

    /// <summary> The row of type 0 applies to the whole page (all arms, every position). </summary>
    public bool BoolItemIsFinal(byte type)
    {
        return type == 0;
    }

    /// <summary> Panel of the row on its page: by nation, arm (1,2,4,5) or position (1-3). </summary>
    public int GetItemIdByType(GameSchoolFieldInfo info, SchoolType schoolType)
    {
        switch (schoolType)
        {
            case SchoolType.Country:
                switch ((E_SoldierNationType)info.m_type)
                {
                    case E_SoldierNationType.Wei: return 0;
                    case E_SoldierNationType.Shu: return 1;
                    case E_SoldierNationType.Wu: return 2;
                    case E_SoldierNationType.QunXiong: return 3;
                }
                break;
            case SchoolType.Arm:
                switch ((GameSchoolFieldInfo.E_SchoolFieldArmType)info.m_type)
                {
                    case GameSchoolFieldInfo.E_SchoolFieldArmType.SIT_ARM_CAVALRY: return 0;
                    case GameSchoolFieldInfo.E_SchoolFieldArmType.SIT_ARM_INFANTRY: return 1;
                    case GameSchoolFieldInfo.E_SchoolFieldArmType.SIT_ARM_ADVISER: return 2;
                    case GameSchoolFieldInfo.E_SchoolFieldArmType.SIT_ARM_ARCHER: return 3;
                }
                break;
            case SchoolType.ZhenWei:
                return info.m_type - (int)GameSchoolFieldInfo.E_SchoolFieldZhenWei.SIT_FORMER_SELF;
        }
        return -1;
    }

    /// <summary> Name of the row's object in its panel: "Item" and its rank by id among the panel's rows. </summary>
    public string GetDirllItemName(int id, SchoolType schoolType)
    {
        Dictionary<int, GameSchoolFieldInfo> dic = GetGroupList(schoolType);
        GameSchoolFieldInfo info;
        if (dic == null || !dic.TryGetValue(id, out info))
        {
            return string.Empty;
        }
        int rank = 1;
        foreach (GameSchoolFieldInfo other in dic.Values)
        {
            if (other.m_type == info.m_type && other.m_id < id)
            {
                rank++;
            }
        }
        return "Item" + rank;
    }

    /// <summary> Shows the panel title: the arm or position sprite named in the row. </summary>
    public void SetItemName(UISprite sprite, GameSchoolFieldInfo info)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = (SchoolType)info.m_group == SchoolType.Arm ? info.arm : info.station;
    }

    /// <summary> Bonus of the row at a level: its level_N column, 0 at level 0. </summary>
    public int GetAddValue(GameSchoolFieldInfo info, int level)
    {
        if (level <= 0 || level > School_Max_Level)
        {
            return 0;
        }
        return (int)typeof(GameSchoolFieldInfo).GetField("m_level_" + level).GetValue(info);
    }

    /// <summary> Levels reached by all rows of the same panel (the same nation, arm or position). </summary>
    public int GetCountryLevel(GameSchoolFieldInfo info)
    {
        int level = 0;
        Dictionary<int, GameSchoolFieldInfo> dic = GetGroupList((SchoolType)info.m_group);
        foreach (GameSchoolFieldInfo other in dic.Values)
        {
            if (other.m_type == info.m_type)
            {
                level += other.m_now_Level;
            }
        }
        return level;
    }

    /// <summary> Levels reached by all other rows of the page. </summary>
    public int GetPageLevel(GameSchoolFieldInfo info)
    {
        int level = 0;
        Dictionary<int, GameSchoolFieldInfo> dic = GetGroupList((SchoolType)info.m_group);
        foreach (GameSchoolFieldInfo other in dic.Values)
        {
            if (other.m_id != info.m_id)
            {
                level += other.m_now_Level;
            }
        }
        return level;
    }

    /// <summary> The school level reached by the player's total merit. </summary>
    public SchoolLevelInfo GetSchoolInfoByUsed()
    {
        int point = CharacterManager.GetInst().mCharacterInfo.mSchoolPointAll;
        SchoolLevelInfo reached = new SchoolLevelInfo();
        foreach (SchoolLevelInfo info in mSchoolLevelList)
        {
            if (info.need <= point)
            {
                reached = info;
            }
        }
        return reached;
    }

    /// <summary> The level's row; past the last level, the last one. </summary>
    public SchoolLevelInfo GetSchoolInfoByLv(int lv)
    {
        SchoolLevelInfo last = new SchoolLevelInfo();
        foreach (SchoolLevelInfo info in mSchoolLevelList)
        {
            last = info;
            if (info.lv == lv)
            {
                return info;
            }
        }
        return last;
    }

    /// <summary> Merit between the level and the next one. </summary>
    public int GetNextLevelNeed(int lv)
    {
        return GetSchoolInfoByLv(lv + 1).need - GetSchoolInfoByLv(lv).need;
    }

    /// <summary> Asks the server to raise the row one level. </summary>
    public void RequestUpSchool(int id)
    {
        Dictionary<byte, object> dicData = new Dictionary<byte, object>();
        dicData[(byte)0] = SanGuoLogin.UserName;
        dicData[(byte)1] = id;
        SanGuoClient.GetActiveInst().Request((int)OperationCode.SchoolTimes, dicData, true, 0, false, false);
    }

    /// <summary>
    /// The school as the server keeps it (SchoolTimes): 1 the rows' ids, 2 their levels, 3 the
    /// merit held, 4 the merit spent; the school's screens show it.
    /// </summary>
    public void UpdateSchool(Dictionary<byte, object> dict)
    {
        int[] ids = (int[])dict[1];
        int[] levels = (int[])dict[2];
        for (int i = 0; i < ids.Length; i++)
        {
            foreach (SchoolType type in Enum.GetValues(typeof(SchoolType)))
            {
                GameSchoolFieldInfo info;
                if (GetGroupList(type).TryGetValue(ids[i], out info))
                {
                    info.m_now_Level = levels[i];
                }
            }
        }
        CharacterManager.GetInst().mCharacterInfo.mSchoolPoint = (int)dict[3];
        CharacterManager.GetInst().mCharacterInfo.mSchoolPointAll = (int)dict[4];
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_SchoolInfoChange, null);
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, null);
    }

    private Dictionary<int, GameSchoolFieldInfo> GetGroupList(SchoolType schoolType)
    {
        switch (schoolType)
        {
            case SchoolType.Country: return mDicSchoolCountryList;
            case SchoolType.Arm: return mDicSchoolArmList;
            case SchoolType.ZhenWei: return mDicSchoolZhenWeiList;
        }
        return null;
    }

    /// <summary> Sets the field named by the column ("m_" + column, or the column itself). </summary>
    private static void SetField(object target, string column, string text)
    {
        FieldInfo field = target.GetType().GetField("m_" + column) ?? target.GetType().GetField(column);
        if (field != null)
        {
            field.SetValue(target, Convert.ChangeType(text, field.FieldType));
        }
    }
}
