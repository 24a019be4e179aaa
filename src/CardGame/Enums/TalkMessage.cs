/*
 * Represents one chat message (sender name, message type, target id and name, content) and
 * converts it to and from a byte-keyed dictionary keyed by TalkMessageValue. The full constructor
 * builds an outgoing message and passes the key string to the base class. The dictionary
 * constructor sets only the fields whose keys are present.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class TalkMessage : BaseMsg
    {
        public string Username;
        public int MessageType;
        public string Content;
        public int TargetID;
        public string TargetName;

        public TalkMessage()
        { }

        /// <summary>
        /// The parameter order puts the target id and name before the content, which differs from
        /// the field declaration order, so positional arguments must follow this signature.
        /// </summary>
        public TalkMessage(string sUsername, int messageType, int targetID, string targetName, string sContent, string sKey)
            : base(sKey)
        {
            this.Username = sUsername;
            this.MessageType = messageType;
            this.TargetID = targetID;
            this.TargetName = targetName;
            this.Content = sContent;
        }

        public TalkMessage(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)TalkMessageValue.Username))
            {
                this.Username = (string)dict[(byte)TalkMessageValue.Username];
            }
            if (dict.ContainsKey((int)TalkMessageValue.MessageType))
            {
                this.MessageType = (int)dict[(byte)TalkMessageValue.MessageType];
            }

            if (dict.ContainsKey((int)TalkMessageValue.TargetID))
            {
                this.TargetID = (int)dict[(byte)TalkMessageValue.TargetID];
            }
            if (dict.ContainsKey((int)TalkMessageValue.TargetName))
            {
                this.TargetName = (string)dict[(byte)TalkMessageValue.TargetName];
            }
            if (dict.ContainsKey((int)TalkMessageValue.Content))
            {
                this.Content = (string)dict[(byte)TalkMessageValue.Content];
            }
        }

        /// <summary>
        /// Writes the five fields only; unlike the other ToDictionary methods in this namespace, it
        /// adds no key 200 entry, and null strings are stored as null values.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)TalkMessageValue.Username] = Username;
            dict[(byte)TalkMessageValue.MessageType] = MessageType;
            dict[(byte)TalkMessageValue.Content] = Content;
            dict[(byte)TalkMessageValue.TargetID] = TargetID;
            dict[(byte)TalkMessageValue.TargetName] = TargetName;
        }
    }
}
