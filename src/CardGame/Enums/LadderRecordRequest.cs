/*
 * Carries one record id and an error code between a byte-keyed dictionary and fields, adding the
 * base secretKey under key 200 when written.
 */
namespace CardGame.Enums
{
    using System;
    using System.Collections.Generic;

    public class LadderRecordRequest : BaseMsg
    {
        public LadderRecordRequest()
        {
        }

        public LadderRecordRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)LadderRecordRequestEnum.errorCode))
            {
                errorCode = (int)dict[(byte)LadderRecordRequestEnum.errorCode];
            }

            if (dict.ContainsKey((int)LadderRecordRequestEnum.RecordID))
            {
                RecordID = (long)dict[(byte)LadderRecordRequestEnum.RecordID];
            }
        }

        /// <summary>
        /// The int id widens to long for RecordID, and errorCode stays 0.
        /// </summary>
        public LadderRecordRequest(int id, string sKey)
            : base(sKey)
        {
            RecordID = id;
        }

        public int errorCode;
        public long RecordID;

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)LadderRecordRequestEnum.errorCode] = errorCode;
            dict[(byte)LadderRecordRequestEnum.RecordID] = RecordID;
            dict[200] = this.secretKey;
        }
    }
}
