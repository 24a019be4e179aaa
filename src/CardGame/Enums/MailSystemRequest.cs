/*
 * Carries a mail-page request between typed fields and a byte-keyed dictionary. A sender fills it
 * with the four-argument constructor and calls ToDictionary to build the outgoing map. The
 * receiver rebuilds it with the dictionary constructor, which copies back only the keys present.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Asks for one page of mail of a type (0 system, 1 friend); keyed by MailSystemRequestEnum.
    /// </summary>
    public class MailSystemRequest : BaseMsg
    {
        public string sUserName;
        public byte byMailType;
        public int nPage;

        public MailSystemRequest()
        {
        }

        public MailSystemRequest(string userName, byte mailType, int page, string sKey)
            : base(sKey)
        {
            sUserName = userName;
            byMailType = mailType;
            nPage = page;
        }

        /// <summary>
        /// A missing key leaves its field at the default (null or 0). A value boxed as another type
        /// throws InvalidCastException on unboxing, for example an int stored under MailType.
        /// </summary>
        public MailSystemRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)MailSystemRequestEnum.UserName))
                sUserName = (string)dict[(byte)MailSystemRequestEnum.UserName];
            if (dict.ContainsKey((byte)MailSystemRequestEnum.MailType))
                byMailType = (byte)dict[(byte)MailSystemRequestEnum.MailType];
            if (dict.ContainsKey((byte)MailSystemRequestEnum.Page))
                nPage = (int)dict[(byte)MailSystemRequestEnum.Page];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)MailSystemRequestEnum.UserName] = sUserName;
            dict[(byte)MailSystemRequestEnum.MailType] = byMailType;
            dict[(byte)MailSystemRequestEnum.Page] = nPage;
            // Written last, so it overwrites any field whose enum key is also 200.
            dict[200] = this.secretKey;
        }
    }
}
