/*
 * Maps a chat message list between its typed array fields and a byte-keyed object dictionary. The
 * keys come from chatMessageListEnum through the alias above. The dictionary constructor copies
 * each array whose key is present and leaves the rest null. ToDictionary writes all nine keys
 * back, nulls included, so a field that was absent on the way in comes back as a key holding a
 * null value rather than as a missing key.
 */
using ChatMessageListEnum = CardGame.Enums.chatMessageListEnum;
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class ChatMessageList : BaseMsg
    {
        /// <summary>
        /// Nothing in this class checks that the nine arrays have equal lengths, so code that reads
        /// index i across several of them relies on whatever the sender put in the dictionary.
        /// </summary>
        public int[] nId;
        public int[] roleId;
        public int[] targetId;
        public string[] targetName;
        public int[] roleHeadID;
        public string[] sName;
        public int[] roleType;
        public int[] roleVipLev;
        public string[] sContent;

        public ChatMessageList()
        { }

        public ChatMessageList(Dictionary<byte, object> dict)
            : base(dict)
        {
            // Each cast unboxes the exact stored type. A value stored as, for example, a List<int>
            // or an object[] instead of an int[] throws InvalidCastException rather than being
            // converted.
            if (dict.ContainsKey((byte)ChatMessageListEnum.nId))
            {
                this.nId = (int[])dict[(byte)ChatMessageListEnum.nId];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.roleId))
            {
                this.roleId = (int[])dict[(byte)ChatMessageListEnum.roleId];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.targetId))
            {
                this.targetId = (int[])dict[(byte)ChatMessageListEnum.targetId];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.targetName))
            {
                this.targetName = (string[])dict[(byte)ChatMessageListEnum.targetName];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.roleHeadID))
            {
                this.roleHeadID = (int[])dict[(byte)ChatMessageListEnum.roleHeadID];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.sName))
            {
                this.sName = (string[])dict[(byte)ChatMessageListEnum.sName];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.roleType))
            {
                this.roleType = (int[])dict[(byte)ChatMessageListEnum.roleType];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.roleVipLev))
            {
                this.roleVipLev = (int[])dict[(byte)ChatMessageListEnum.roleVipLev];
            }
            if (dict.ContainsKey((byte)ChatMessageListEnum.sContent))
            {
                this.sContent = (string[])dict[(byte)ChatMessageListEnum.sContent];
            }
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {
            // Uses the indexer, not Add, so existing entries under these keys are overwritten
            // instead of throwing, and null fields are stored as null values.
            dict[(byte)ChatMessageListEnum.nId] = this.nId;
            dict[(byte)ChatMessageListEnum.roleId] = this.roleId;
            dict[(byte)ChatMessageListEnum.targetId] = this.targetId;
            dict[(byte)ChatMessageListEnum.targetName] = this.targetName;
            dict[(byte)ChatMessageListEnum.roleHeadID] = this.roleHeadID;
            dict[(byte)ChatMessageListEnum.sName] = this.sName;
            dict[(byte)ChatMessageListEnum.roleType] = this.roleType;
            dict[(byte)ChatMessageListEnum.roleVipLev] = this.roleVipLev;
            dict[(byte)ChatMessageListEnum.sContent] = this.sContent;
        }
    }
}
