/*
 * Gathers fixed game settings as constants and static readonly fields, plus ChiefPlayerInfo, a
 * plain holder of one player's display data with non-null defaults.
 */
using UnityEngine;

namespace SanGuo.Common
{
    public class GameCommonData
    {

        /// <summary>
        /// const values are copied into calling code when that code compiles, while the static
        /// readonly fields below are read at run time.
        /// </summary>
        public const string SCENE_LOGIN = "Level_0";
        public const string SCENE_GAMES = "Level_1";

        public static readonly int GuiJiangRankNum = 100;
        public static readonly int GuiJiangMinPointInRank = 500000;
        public static readonly int ITEMCOUNT_PERPAGE = 20;
        public static readonly int BUYBAGCOUNT = 5;
        public static readonly int TASKIDMIN = 1010101;
        /// <summary>
        /// 259200 equals 3 × 24 × 3600, that is, three days counted in seconds.
        /// </summary>
        public static readonly long MThreeDayTime = 259200;//3天最大时间 

        public const string CLICK_AUDIO_PATH = "Media/Sound/";

        /// <summary>
        /// 每次一行收获能奖励到的最低奖励
        /// </summary>
        public const int AWARD_ONE_LINE = 5;
        public const int TREASURE_MAX_COUNT = 15;
        
             public const int WUDOU_MAX_COUNT = 10;

             /// <summary>
             /// The length bounds come in min/max pairs, and each max is at least its min (14 ≥ 1,
             /// 18 ≥ 6).
             /// </summary>
             public const int PlayerNameMaxLenght = 14;
             public const int PlayerNameMinLenght = 1;
             public const int AccountMaxLenght = 18;
             public const int AccountMinLenght = 6;
             public const int PasswordMaxLenght = 18;
             public const int PasswordMinLenght = 6;

             public static readonly float WAIT_TIME = 0.1f;

             public const int LoginGameMaxDayCount = 30;
             public const int CloneCount = 3;
    }

    /// <summary>
    /// Name starts empty, camp and icon ID start at -1, and every other field starts at 0.
    /// </summary>
    public class ChiefPlayerInfo
    {
        public string mPlayerName = string.Empty;
        public int mPlayerLevel = 0;
        public int mPlayerCamp = -1;
        public int mPlayerAttackMin = 0;
        public int mPlayerAttackMax = 0;
        public int mPlayerDefendMin = 0;
        public int mPlayerDefendMax = 0;
        public int mPlayerIconID = -1;
        public int mPlayerExp = 0;
        public int mPlayerAp = 0;
    }
}
