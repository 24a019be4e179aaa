/*
 * Converts a world chat request to and from dictionary form: the name and world id go under
 * ChatResultEnum slots, and secretKey is added at slot 200 when written.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Asks for world chat lines; keyed by ChatResultEnum.
    /// </summary>
    public class ChatMessage : BaseMsg
    {
        public string Username;
        //聊天世界ID
        public int WorldID;

        public ChatMessage()
        { }

        public ChatMessage(string sUsername, int worldID, string sKey)
            : base(sKey)
        {
            this.Username = sUsername;
            this.WorldID = worldID;
        }

        /// <summary>
        /// Slots are found by casting ChatResultEnum members to byte, so reordering or renumbering
        /// that enum moves both fields on the wire for reader and writer alike.
        /// </summary>
        public ChatMessage(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)ChatResultEnum.Username))
            {
                this.Username = (string)dict[(byte)ChatResultEnum.Username];
            }
            if (dict.ContainsKey((byte)ChatResultEnum.WorldID))
            {
                this.WorldID = (int)dict[(byte)ChatResultEnum.WorldID];
            }
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)ChatResultEnum.Username] = Username;
            dict[(byte)ChatResultEnum.WorldID] = WorldID;
            dict[200] = this.secretKey;
        }
    }
}
