/*
 * Static helpers for laying out strings, unpacking bit-packed task results, small maths and names,
 * along with comparers for sorting lists and fixed screen-size constants. A lazily created
 * TimeManager singleton subscribes to server-time messages through MsgEventCenter. It keeps the
 * offset between the local clock and server time and uses it to turn local ticks into server time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace SanGuo.Common
{
    public class GameHelper : IgnoreTimeScale
    {
        //返回任务描述内容
        public static string GetTaskContent(string sourceContent)
        {
            string strRet = System.String.Empty;
            return strRet;
        }
        //返回垂直方向的文字列表
        public static string GetVTypeString(string text)
        {
            string temp = System.String.Empty;
            string result = System.String.Empty;
            // Places a newline between characters and none at the end: "ABC" becomes "A\nB\nC" and
            // an empty string stays empty; a null text throws on Length.
            for (int i = 0; i < text.Length; i++)
            {
                temp = text.Substring(i, 1);
                result += temp;
                if (i < text.Length - 1)
                {
                    result += "\n";
                }
            }

            return result;
        }
        //取Source的前length的长度加上省略符
        public static string GetSortString(string source, int length, string strEtc)
        {
            if (string.IsNullOrEmpty(source))
                return string.Empty;
            string s = source;
            // Cuts only when the suffix would still shorten the result, so the output is never
            // longer than length plus the suffix: a 10-char source with length 5 and "..." gives 5
            // chars plus "...", while an 8-char source comes back whole.
            if (source.Length > length + strEtc.Length)
            {
                s = source.Substring(0, length);
                s += strEtc;
            }

            return s;
        }
        // 解析AutoTask的任务完成结果
        public static void GetTaskResultIndex(int s, ref int result1, ref int result2, ref int result3)
        {
            // 15 is a 4-bit mask, and s holds three 4-bit values in bits 0–3, 4–7 and 8–11; for
            // example s = 0x321 gives result1 = 1, result2 = 2, result3 = 3, and bits above 11 are
            // ignored.
            int temp = 15;
            int tempMove = temp;
            result1 = tempMove & s;
            tempMove = temp << 4;
            result2 = (tempMove & s) >> 4;
            tempMove = temp << 8;
            result3 = (tempMove & s) >> 8;
        }

        public static int ConvertTaskRewardId(int idSource)
        {
            // Rotates 0, 1, 2, 3 to 1, 2, 3, 0; any other input gives -1.
            switch (idSource)
            {
                case 0: return 1;
                case 1: return 2;
                case 2: return 3;
                case 3: return 0;
            }

            return -1;
        }

        //Method for delaying, in milliseconds
        public static bool WatiTime(float waitTime)
        {
            //get the start time, in milliseconds
            float pauseTime1 = System.Environment.TickCount;

            //just loop while time is expire
            while (true)
            {
                //get the end time, in milliseconds
                float pauseTime2 = System.Environment.TickCount;

                //if endtime - startime > wait Time then get out the wait
                if ((pauseTime2 - pauseTime1) >= waitTime) break;
            }
            // Spins on Environment.TickCount until waitTime milliseconds have passed, which blocks
            // the calling thread for the whole wait; the result is always true.
            return (true);
        }
        public static float fPow(float a, int b)
        {
            // Multiplies b - 1 more times, so fPow(2, 3) = 8; a b of 1 or less returns a
            // unchanged.
            float rtn = a;
            for (int i = 1; i < b; i++)
            {
                rtn *= a;
            }
            return rtn;
        }

        public static string GetCountryName(int i)
        {
            // Only 1 and 2 have their own names; every other value, 0 included, falls to the last
            // branch.
            if (i == 1)
            {
                return "魏";
            }
            else if (i == 2)
            {
                return "蜀";
            }
            else
            {
                return "吴";
            }
        }
    }

    public class RelationComparByIndex : IComparer<RelationInfo>
    {
        public int Compare(RelationInfo ri1, RelationInfo ri2)
        {
            // Sorts in ascending order of mRelationPos.
            int result = -1;
            int s1 = ri1.mRelationPos;
            int s2 = ri2.mRelationPos;
            if (s1 > s2)
            {
                result = 1;
            }
            else if (s1 < s2)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }

            return result;
        }
    }

	/// <summary>
	/// 武将卡片按等级排序
	/// </summary>
    public class HeroCardInfoCompareByCardLevel : IComparer<NewCardInfo>
    {
        public int Compare(NewCardInfo ci1, NewCardInfo ci2)
        {
            // Reversed order, so higher levels sort first: levels 5 and 3 give -1, and the level-5
            // card comes first.
            int result = -1;
            int s1 = NewCardManager.GetCardLevelByID(ci1.mCardID);
            int s2 = NewCardManager.GetCardLevelByID(ci2.mCardID);
            if (s1 > s2)
            {
                result = -1;
            }
            else if (s1 < s2)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }

            return result;
        }
    }

	/// <summary>
	/// 装备卡片按等级排序
	/// </summary>
	public class EquipmentCardInfoCompareByCardLevel : IComparer<NewEquipmentCardInfo>
	{
		public int Compare(NewEquipmentCardInfo eci1, NewEquipmentCardInfo eci2)
		{
			// Same descending-by-level rule as the hero card comparer.
			int result = -1;
			int s1 = NewCardManager.GetCardLevelByID(eci1.mCardID);
			int s2 = NewCardManager.GetCardLevelByID(eci2.mCardID);
			if (s1 > s2)
			{
				result = -1;
			}
			else if (s1 < s2)
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			
			return result;
		}
	}

    /// <summary>
    /// 任务小窗口比较委托
    /// </summary>
    public class TaskInfoCompareByIndex : IComparer<TaskInfo>
    {
        public int Compare(TaskInfo ti1, TaskInfo ti2)
        {
            // Sorts in ascending order of taskId.
            int result = -1;
            int s1 = ti1.taskId;
            int s2 = ti2.taskId;
            if (s1 > s2)
            {
                result = 1;
            }
            else if (s1 < s2)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }

            return result;
        }
    }

    public class Global
    {
        /// <summary>
        /// The half values are separate fields, not computed, so changing ScrW or ScrH means
        /// updating ScrWHalf or ScrHHalf by hand.
        /// </summary>
        public static int ScrW = 640;
        public static int ScrH = 960;
        public static int ScrWHalf = 320;
        public static int ScrHHalf = 480;
    }


    //------------------------
    // 时间管理
    //------------------------
    public class TimeManager
    {
        /// <summary>
        /// Starts as the moment the instance was built, in ticks, until the setter replaces it.
        /// </summary>
        private long mServerOpenTime = System.DateTime.Now.Ticks;
        public long MServerOpenTime
        {
            get { return mServerOpenTime; }
            set { mServerOpenTime = value; }
        }
        public System.DateTime FirstServerTime
        {
            get
            {
                // Keeps only the date, giving midnight of the server open day.
                System.DateTime dateServerOpenTime = new System.DateTime(mServerOpenTime);
                return new System.DateTime(dateServerOpenTime.Year, dateServerOpenTime.Month, dateServerOpenTime.Day);
            }
        }

        /// <summary>
        /// 系统时间，服务器不同步
        /// </summary>
        private long lServerTime;
        private long lDetal;
        /// <summary>
        /// Registering here means the first GetIns call subscribes to server time; until a
        /// Msg_ServerTimeChange arrives, lDetal is 0 and GetTime returns plain local time.
        /// </summary>
        private TimeManager()
        {
			MsgEventCenter.GetIns().RegisterEvent(MsgEvent.Msg_ServerTimeChange, UpdateServerTime);
        }

        /// <summary>
        /// TimeManager实例
        /// </summary>
        private static TimeManager mInstans = null;
        /// <summary>
        /// 获得TimeManager的实例
        /// </summary>
        /// <returns></returns>
        public static TimeManager GetIns()
        {
            if (null == mInstans)
            {
                mInstans = new TimeManager();
            }
            return mInstans;
        }

        /// <summary>
        /// 服务器时间同步
        /// </summary>
        /// <param name="param"></param>
        private void UpdateServerTime(MsgEventParam param)
        {
            lServerTime = (long)param.lParam;
            // The offset is local minus server: local 1000 and server 900 give lDetal 100, so a
            // later local 1050 makes GetTime return 950.
            lDetal = System.DateTime.Now.Ticks - lServerTime;
        }

        /// <summary>
        /// 获得服务器的本地时间（差异 ticks）
        /// </summary>
        /// <returns></returns>
        public long GetTime()
        {
            return System.DateTime.Now.Ticks - lDetal;
        }
        public string ConvertTime(long lTime)
        {
            //取得小时
            lTime = (long)(lTime * System.Math.Pow(10, -7));
            int hour = (int)(lTime / 3600);
            int minute = (int)((lTime - hour * 3600)) / 60;
            int second = (int)(lTime - hour * 3600 - minute * 60);
            string strHour = string.Format("{0,-2:D2}:{1,-2:D2}:{2,-2:D2}", hour, minute, second);
            return strHour;
        }
    }
}
