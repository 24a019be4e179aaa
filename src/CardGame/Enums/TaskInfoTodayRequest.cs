/*
 * Converts a daily task-box action to and from a dictionary keyed by TaskInfoTodayResult. One type
 * carries both the request and the reply. The constructor therefore takes an error code too, and
 * ToDictionary always sends it with the user name, flag and box id, plus the secret key under 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Daily task box query or opening; keyed by TaskInfoTodayResult.
    /// </summary>
    public class TaskInfoTodayRequest : BaseMsg
    {
        public int errorCode;
        public string userName;
        //操作类型
        public int doFlag;
        public int taskBoxId;

        public TaskInfoTodayRequest()
        {
        }

        /// <summary>
        /// boxId, flag and errCode are all ints in an order unlike the fields, so swapping any two
        /// compiles silently.
        /// </summary>
        public TaskInfoTodayRequest(int boxId, string sUserName, int flag, int errCode, string sKey)
            : base(sKey)
        {
            taskBoxId = boxId;
            userName = sUserName;
            doFlag = flag;
            errorCode = errCode;
        }

        public TaskInfoTodayRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            // Absent keys leave errorCode, doFlag and taskBoxId at 0, which cannot be told apart
            // from explicit zeros.
            if (dict.ContainsKey((byte)TaskInfoTodayResult.ErrorCode))
                errorCode = (int)dict[(byte)TaskInfoTodayResult.ErrorCode];
            if (dict.ContainsKey((byte)TaskInfoTodayResult.UserName))
                userName = (string)dict[(byte)TaskInfoTodayResult.UserName];
            if (dict.ContainsKey((byte)TaskInfoTodayResult.DoFlag))
                doFlag = (int)dict[(byte)TaskInfoTodayResult.DoFlag];
            if (dict.ContainsKey((byte)TaskInfoTodayResult.TaskBoxId))
                taskBoxId = (int)dict[(byte)TaskInfoTodayResult.TaskBoxId];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)TaskInfoTodayResult.ErrorCode] = errorCode;
            dict[(byte)TaskInfoTodayResult.UserName] = userName;
            dict[(byte)TaskInfoTodayResult.DoFlag] = doFlag;
            dict[(byte)TaskInfoTodayResult.TaskBoxId] = taskBoxId;
            dict[200] = this.secretKey;
        }
    }
}
