/*
 * Moves one pushed mail between typed fields and a byte-keyed dictionary. The dictionary
 * constructor reads each of the twelve keys only if it is present, so a partial push, for example
 * one carrying just Id and IsOpen, leaves every other field at its default. ToDictionary always
 * writes all twelve fields plus the secret key under 200, so unset strings go out as nulls.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Server push of one mail: added, updated (opened or attachment taken) or deleted.
    /// Keyed by MailSystemSendEnum.
    /// </summary>
    public class MailSystemSend : BaseMsg
    {
        /// <summary>
        /// Travels as a raw byte: AddNew is 0, Update 1 and Del 2. Any other byte still converts,
        /// without error, to an unnamed OpType value, so a switch over mOpType must handle values
        /// outside these three.
        /// </summary>
        public enum OpType : byte
        {
            OpType_AddNew = 0,
            OpType_Update = 1,
            OpType_Del = 2,
        };

        public byte byMailType;
        public OpType mOpType;
        public string sId;
        public string sName;
        public string sContent;
        public byte byIsOpen;
        public string sAttment;
        public int nImage;
        //系统邮件为0
        public long nFromId;
        public int nLevel;
        public long nCreateTime;
        public byte cardWeiyiID;

        public MailSystemSend()
        {
        }

        public MailSystemSend(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)MailSystemSendEnum.MailType))
                byMailType = (byte)dict[(byte)MailSystemSendEnum.MailType];
            // The boxed value must be a byte. It is unboxed as byte and then converted to OpType.
            if (dict.ContainsKey((byte)MailSystemSendEnum.OpType))
                mOpType = (OpType)(byte)dict[(byte)MailSystemSendEnum.OpType];
            if (dict.ContainsKey((byte)MailSystemSendEnum.Id))
                sId = (string)dict[(byte)MailSystemSendEnum.Id];
            if (dict.ContainsKey((byte)MailSystemSendEnum.Name))
                sName = (string)dict[(byte)MailSystemSendEnum.Name];
            if (dict.ContainsKey((byte)MailSystemSendEnum.Content))
                sContent = (string)dict[(byte)MailSystemSendEnum.Content];
            if (dict.ContainsKey((byte)MailSystemSendEnum.IsOpen))
                byIsOpen = (byte)dict[(byte)MailSystemSendEnum.IsOpen];
            if (dict.ContainsKey((byte)MailSystemSendEnum.Attment))
                sAttment = (string)dict[(byte)MailSystemSendEnum.Attment];
            if (dict.ContainsKey((byte)MailSystemSendEnum.Image))
                nImage = (int)dict[(byte)MailSystemSendEnum.Image];
            // FromId and CreateTime must arrive boxed as long. A boxed int at these keys throws
            // InvalidCastException, even though the value would fit.
            if (dict.ContainsKey((byte)MailSystemSendEnum.FromId))
                nFromId = (long)dict[(byte)MailSystemSendEnum.FromId];
            if (dict.ContainsKey((byte)MailSystemSendEnum.Level))
                nLevel = (int)dict[(byte)MailSystemSendEnum.Level];
            if (dict.ContainsKey((byte)MailSystemSendEnum.CreateTime))
                nCreateTime = (long)dict[(byte)MailSystemSendEnum.CreateTime];
            if (dict.ContainsKey((byte)MailSystemSendEnum.CardWeiyiID))
                cardWeiyiID = (byte)dict[(byte)MailSystemSendEnum.CardWeiyiID];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)MailSystemSendEnum.MailType] = byMailType;
            // Cast back to byte so the value round-trips through the dictionary constructor, which
            // unboxes a byte at this key.
            dict[(byte)MailSystemSendEnum.OpType] = (byte)mOpType;
            dict[(byte)MailSystemSendEnum.Id] = sId;
            dict[(byte)MailSystemSendEnum.Name] = sName;
            dict[(byte)MailSystemSendEnum.Content] = sContent;
            dict[(byte)MailSystemSendEnum.IsOpen] = byIsOpen;
            dict[(byte)MailSystemSendEnum.Attment] = sAttment;
            dict[(byte)MailSystemSendEnum.Image] = nImage;
            dict[(byte)MailSystemSendEnum.FromId] = nFromId;
            dict[(byte)MailSystemSendEnum.Level] = nLevel;
            dict[(byte)MailSystemSendEnum.CreateTime] = nCreateTime;
            dict[(byte)MailSystemSendEnum.CardWeiyiID] = cardWeiyiID;
            dict[200] = this.secretKey;
        }
    }
}
