/*
 * Carries one mail action under MailSystemOpEnum slots: the owner's name, the mail type byte, the
 * action, and the mail id as a string. The action is an OpType sent as a byte and cast back when
 * read, so its numeric values are the wire format. ToDictionary adds secretKey at slot 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Deletes, opens or takes the attachment of one mail; keyed by MailSystemOpEnum.
    /// </summary>
    public class MailSystemOp : BaseMsg
    {
        //0:删除；1：提取奖励；2:打开
        public enum OpType : byte
        {
            /// <summary>
            /// The explicit values fix each action's wire byte, so reordering these members does
            /// not change what is sent.
            /// </summary>
            OpType_Del = 0,
            OpType_Attment = 1,
            OpType_Open = 2,
        };

        public string sUserName;
        public byte byMailType;
        public OpType mOpType;
        public string sId;

        public MailSystemOp()
        {
        }

        public MailSystemOp(string userName, byte mailType, OpType opType, string mailId, string sKey)
            : base(sKey)
        {
            sUserName = userName;
            byMailType = mailType;
            mOpType = opType;
            sId = mailId;
        }

        public MailSystemOp(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)MailSystemOpEnum.UserName))
                sUserName = (string)dict[(byte)MailSystemOpEnum.UserName];
            if (dict.ContainsKey((byte)MailSystemOpEnum.MailType))
                byMailType = (byte)dict[(byte)MailSystemOpEnum.MailType];
            // The slot must hold a boxed byte. A byte such as 3 casts without error into an OpType
            // that matches no named member.
            if (dict.ContainsKey((byte)MailSystemOpEnum.OpType))
                mOpType = (OpType)(byte)dict[(byte)MailSystemOpEnum.OpType];
            if (dict.ContainsKey((byte)MailSystemOpEnum.Id))
                sId = (string)dict[(byte)MailSystemOpEnum.Id];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)MailSystemOpEnum.UserName] = sUserName;
            dict[(byte)MailSystemOpEnum.MailType] = byMailType;
            dict[(byte)MailSystemOpEnum.OpType] = (byte)mOpType;
            dict[(byte)MailSystemOpEnum.Id] = sId;
            dict[200] = this.secretKey;
        }
    }
}
