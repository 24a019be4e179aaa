/*
 * Holds plain data records for school fields and their levels. SchoolLevelInfo is one level's
 * record. GameSchoolFieldInfo is a flat record whose ten numbered m_level_N/m_need_N pairs hold
 * per-level values, and GetNeedValue reads the need half of those pairs through reflection on the
 * field name. The nested enums give fixed integer codes for value kinds, arm types and
 * E_SchoolFieldZhenWei entries.
 */
using UnityEngine;

public class SchoolLevelInfo
{
	public int lv							;
	public int need							;
	public int lockPage						;
	public int addApMax						;
	public int addHpMax						;
	public SchoolLevelInfo(){
		// A new level defaults to lock page 1, and every other value starts at 0.
		lv = 0;need=0;lockPage=1;addApMax=0;addHpMax=0;
	}
}

public class GameSchoolFieldInfo
{
	public int	m_now_Level						;
    public int m_id                            ;
    public byte m_country                      ;
    public string  m_info                      ;
    public byte m_group                        ;
    public byte m_type                         ;
    public string m_vtype                      ;
    public int m_warType                       ;
    public int m_openLevel                     ;
    public int m_maxLevel                      ;
    public int page                            ;
    public string arm                          ;
    public string  station                     ;
    public int BUFFID                          ;
    public int ratio                           ;
    /// <summary>
    /// GetNeedValue finds the m_need_N fields by their exact names, so renaming or renumbering them
    /// makes it return 0 for those levels.
    /// </summary>
    public int m_level_1                       ;
    public int m_need_1                        ;
    public int m_level_2                       ;
    public int m_need_2                        ;
    public int m_level_3                       ;
    public int m_need_3                        ;
    public int m_level_4                       ;
    public int m_need_4                        ;
    public int m_level_5                       ;
    public int m_need_5                        ;
    public int m_level_6                       ;
    public int m_need_6                        ;
    public int m_level_7                       ;
    public int m_need_7                        ;
    public int m_level_8                       ;
    public int m_need_8                        ;
    public int m_level_9                       ;
    public int m_need_9                        ;
    public int m_level_10                      ;
    public int m_need_10                       ;

    public enum E_SchoolFieldInfoType
    {
        V_NONO						=	0   ,
        V_MAX_HEALTH				=	1	,
        V_MAX_HEALTH_ABS			=	2	,
        V_CURRENT_SPEED_ABS			=	3	,
        V_CURRENT_SPEED				=	4	,
        V_ATTACT					=	5	,
        V_ATTACT_ABS				=	6	,
        V_AIM						=	7	,
        V_ESCAPE					=	8	,
        V_BEATSTORM					=	9	,
        V_TOUCHNESS					=	10  ,
        V_STORMDAM					=	11	,
        V_ARMOR						=	12	,
    }

    public enum E_SchoolFieldArmType
    {
	    /// <summary>
	    /// The codes are not contiguous: 3 has no member.
	    /// </summary>
	    SIT_ARM_ALL						=		0	, 
	    SIT_ARM_CAVALRY					=		1	, 
	    SIT_ARM_INFANTRY				=		2	, 
	    SIT_ARM_ADVISER					=		4	, 
	    SIT_ARM_ARCHER					=		5	,
    };

    public enum E_SchoolFieldZhenWei
    {
	    SIT_NONO_SELF					=		0	,
	    SIT_FORMER_SELF					=		1	,
	    SIT_MIDDLE_SELF					=		2	,
	    SIT_AFTER_SELF					=		3	,
    };

    public GameSchoolFieldInfo() { 
    }

    public int GetLevelValue(int index)
    {
        return 0;
    }

    /// <summary>
    /// The merit of the level after level index (its m_need_N field); 0 past the last level.
    /// </summary>
    public int GetNeedValue(int index)
    {
        // index is zero-based: index 0 builds "m_need_1" and index 9 builds "m_need_10". A
        // negative index, or one of 10 or more, names no field, so GetField returns null and the
        // method returns 0 rather than throwing.
        System.Reflection.FieldInfo field = typeof(GameSchoolFieldInfo).GetField("m_need_" + (index + 1));
        // The unboxing cast to int holds because every m_need_N field is declared int.
        return field == null ? 0 : (int)field.GetValue(this);
    }
}
