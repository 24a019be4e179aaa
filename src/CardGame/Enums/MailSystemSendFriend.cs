/*
 * Packs a player's message to another role into a byte-keyed dictionary and unpacks it again. The
 * five-argument constructor fills the fields, and ToDictionary then writes them with the secret
 * key under 200. The dictionary constructor restores only the keys present and leaves absent ones
 * null or 0.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// A player's mail to a friend; keyed by MailSystemSendFriendEnum.
    /// </summary>
    public class MailSystemSendFriend : BaseMsg
    {
        public string sUserName;
        //对方角色id
        public long nRoleId;
        //留言
        public string sContent;
        public string sName;

        public MailSystemSendFriend()
        {
        }

        public MailSystemSendFriend(string userName, long roleId, string content, string name, string sKey)
            : base(sKey)
        {
            sUserName = userName;
            nRoleId = roleId;
            sContent = content;
            sName = name;
        }

        public MailSystemSendFriend(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)MailSystemSendFriendEnum.UserName))
                sUserName = (string)dict[(byte)MailSystemSendFriendEnum.UserName];
            if (dict.ContainsKey((byte)MailSystemSendFriendEnum.Content))
                sContent = (string)dict[(byte)MailSystemSendFriendEnum.Content];
            // The role id must be boxed as long. A boxed int at this key throws
            // InvalidCastException instead of widening.
            if (dict.ContainsKey((byte)MailSystemSendFriendEnum.nRoleId))
                nRoleId = (long)dict[(byte)MailSystemSendFriendEnum.nRoleId];
            if (dict.ContainsKey((byte)MailSystemSendFriendEnum.Name))
                sName = (string)dict[(byte)MailSystemSendFriendEnum.Name];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)MailSystemSendFriendEnum.UserName] = sUserName;
            dict[(byte)MailSystemSendFriendEnum.Content] = sContent;
            dict[(byte)MailSystemSendFriendEnum.nRoleId] = nRoleId;
            dict[(byte)MailSystemSendFriendEnum.Name] = sName;
            // Written after the fields, so if a MailSystemSendFriendEnum key equals 200, the
            // secret key replaces that field.
            dict[200] = this.secretKey;
        }
    }
}
