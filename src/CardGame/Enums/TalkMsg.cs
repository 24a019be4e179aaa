/*
 * Message classes for invites and role info that travel as Dictionary<byte, object> keyed by small
 * byte codes. Each class reads its fields from such a dictionary in one constructor and writes
 * them back with ToDictionary under the same keys, so the two must change together. A missing key
 * leaves the field at its default.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// 组队：玩家被邀请消息
    /// </summary>
    public class TalkRoleResult : BaseMsg
    {
        public string Username;
        public int TargetID;

        public TalkRoleResult()
        {

        }

        public TalkRoleResult(string sUsername, int stargetID, string sKey)
            : base(sKey)
        {
            Username = sUsername;
            TargetID = stargetID;
        }

        public TalkRoleResult(Dictionary<byte, object> dict)
            : base(dict)
        {
            // A key that is absent leaves the field null or 0, and a key holding a value of
            // another type makes the cast throw InvalidCastException.
            if (dict.ContainsKey((byte)0))
                Username = (string)dict[(byte)0];
            if (dict.ContainsKey((byte)1))
                TargetID = (int)dict[(byte)1];
        }

        /// <summary>
        /// Writes under keys 0 and 1, the same ones the dictionary constructor reads, so a round
        /// trip restores both fields; nothing from BaseMsg is written here.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)0] = Username;
            dict[(byte)1] = TargetID;
        }
    }

    public class TalkRoleMessage : BaseMsg
    {
        public string RoleID;
        public string Username;
        public int RoleHeadID;

        public int Fight;
        public int Leve;

        public TalkRoleMessage()
        {

        }

        /// <summary>
        /// Key layout is 0 RoleID, 1 Username, 2 RoleHeadID, 3 Fight, 4 Leve; ToDictionary below
        /// must keep the same numbers.
        /// </summary>
        public TalkRoleMessage(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)0))
                RoleID = (string)dict[(byte)0];
            if (dict.ContainsKey((byte)1))
                Username = (string)dict[(byte)1];
            if (dict.ContainsKey((byte)2))
                RoleHeadID = (int)dict[(byte)2];

            if (dict.ContainsKey((byte)3))
                Fight = (int)dict[(byte)3];
            if (dict.ContainsKey((byte)4))
                Leve = (int)dict[(byte)4];
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            dict[(byte)0] = RoleID;
            dict[(byte)1] = Username;
            dict[(byte)2] = RoleHeadID;

            dict[(byte)3] = Fight;
            dict[(byte)4] = Leve;
        }
    }
}
