/*
 * Holds one page of mail for a mail type under MailSystemReplyEnum slots: the type, the page
 * number, a total count, and nine parallel per-mail arrays. Index i of every array describes the
 * same mail, whose id is sId[i]. The dictionary constructor copies whatever slots are present and
 * leaves the rest null or 0. ToDictionary writes all twelve slots plus secretKey at slot 200,
 * storing null arrays as null values.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// One page of mail; the per-mail arrays are parallel. nFriendCount is the type's total.
    /// Keyed by MailSystemReplyEnum.
    /// </summary>
    public class MailSystemReply : BaseMsg
    {
        public byte byMailType;
        public int nPage;
        /// <summary>
        /// Stored under the Count slot. It is the total for the mail type, not the number of mails
        /// on this page, which is the length of the per-mail arrays.
        /// </summary>
        public int nFriendCount;
        /// <summary>
        /// The index into this array is the key that ties the other per-mail arrays together; entry
        /// i of each belongs to mail sId[i].
        /// </summary>
        public string[] sId;
        public string[] sName;
        public string[] sContent;
        /// <summary>
        /// One byte per mail, parallel to sId, copied as received with no check on its values.
        /// </summary>
        public byte[] byIsOpen;
        public string[] sAttment;
        public int[] nImage;
        public long[] nFromId;
        public int[] nLevel;
        public long[] mCreateTime;

        public MailSystemReply()
        {
        }

        /// <summary>
        /// Arrays are kept by reference. If one slot is missing, its field stays null while the
        /// others fill, so readers must check each array before indexing it.
        /// </summary>
        public MailSystemReply(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)MailSystemReplyEnum.MailType))
                byMailType = (byte)dict[(byte)MailSystemReplyEnum.MailType];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Page))
                nPage = (int)dict[(byte)MailSystemReplyEnum.Page];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Count))
                nFriendCount = (int)dict[(byte)MailSystemReplyEnum.Count];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Id))
                sId = (string[])dict[(byte)MailSystemReplyEnum.Id];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Name))
                sName = (string[])dict[(byte)MailSystemReplyEnum.Name];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Content))
                sContent = (string[])dict[(byte)MailSystemReplyEnum.Content];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.IsOpen))
                byIsOpen = (byte[])dict[(byte)MailSystemReplyEnum.IsOpen];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Attment))
                sAttment = (string[])dict[(byte)MailSystemReplyEnum.Attment];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Image))
                nImage = (int[])dict[(byte)MailSystemReplyEnum.Image];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.FromId))
                nFromId = (long[])dict[(byte)MailSystemReplyEnum.FromId];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.Level))
                nLevel = (int[])dict[(byte)MailSystemReplyEnum.Level];
            if (dict.ContainsKey((byte)MailSystemReplyEnum.CreateTime))
                mCreateTime = (long[])dict[(byte)MailSystemReplyEnum.CreateTime];
        }

        /// <summary>
        /// Every slot is written each time, so a reply built without nLevel still puts a null under
        /// Level. A reader's ContainsKey check then succeeds while the value is null.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)MailSystemReplyEnum.MailType] = byMailType;
            dict[(byte)MailSystemReplyEnum.Page] = nPage;
            dict[(byte)MailSystemReplyEnum.Count] = nFriendCount;
            dict[(byte)MailSystemReplyEnum.Id] = sId;
            dict[(byte)MailSystemReplyEnum.Name] = sName;
            dict[(byte)MailSystemReplyEnum.Content] = sContent;
            dict[(byte)MailSystemReplyEnum.IsOpen] = byIsOpen;
            dict[(byte)MailSystemReplyEnum.Attment] = sAttment;
            dict[(byte)MailSystemReplyEnum.Image] = nImage;
            dict[(byte)MailSystemReplyEnum.FromId] = nFromId;
            dict[(byte)MailSystemReplyEnum.Level] = nLevel;
            dict[(byte)MailSystemReplyEnum.CreateTime] = mCreateTime;
            dict[200] = this.secretKey;
        }
    }
}
