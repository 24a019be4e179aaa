/*
 * Moves a role's card list between a RoleCardListInfo object and a byte-keyed dictionary. The
 * dictionary constructor builds a fresh RoleCardListInfo and copies each optional array from
 * ATTRIBUTE_PARM2 through ATTRIBUTE_PARM25 into it. ToDictionary writes the same fields back under
 * the same keys, with typeCard under ATTRIBUTE_TYPE, doType under ATTRIBUTE_PARM1 and the secret
 * key under ATTRIBUTE_KEY. Both methods share this key layout, so moving a field to another key
 * means changing both. Clear releases the held info, after which ToDictionary writes nothing.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class CardListResponseInfo : BaseMsg 
    {
        /// <summary>
        /// Values for doType. The members after CardError count upward from 0, so CardUp is 1 and
        /// CardLook is 5.
        /// </summary>
        public enum DoTypeValue : byte
        {
            CardError   = 0,// 错误
            CardUp,         // 整个列表
            CardAdd,        // 死的一个
            CardDel,        // 出来一个
            CardOver,       // 补充完毕
            CardLook,       // 查看英雄属性
        };
        /// <summary>
        /// Static and public, so any code can reassign it; ToDictionary does not write it.
        /// </summary>
        public static byte Code = 6;

        public RoleCardListInfo info;
        public byte doType;
        /// <summary>
        /// Stays 255 when the dictionary has no ATTRIBUTE_TYPE entry, because the field initializer
        /// runs before the constructor body.
        /// </summary>
        public byte typeCard = 255; // 新用法，和0位重合表示无效

        public CardListResponseInfo(byte tcd, byte dot, RoleCardListInfo _info, string sKey) :
            base(sKey)
        {
            typeCard = tcd;
            doType = dot;
            info = _info;
        }

        /// <summary>
        /// Every key is optional. A missing key leaves that RoleCardListInfo field as a new
        /// RoleCardListInfo holds it. The casts unbox exactly, so each value must be stored with
        /// the listed type, such as byte for doType and queue or long[] for expList; an int under
        /// those keys throws InvalidCastException.
        /// </summary>
        public CardListResponseInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE)) 
					typeCard = (byte) dict[(byte)PARMS.ATTRIBUTE_TYPE];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM1)) 
					doType = (byte)dict[(byte)PARMS.ATTRIBUTE_PARM1];
            // Created even when no list keys are present, so info is never null after this
            // constructor and ToDictionary will write it.
            info = new RoleCardListInfo();
            if(dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM2))
                info.idlist = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM2];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM3))
                info.usedlist = (byte[])dict[(byte)PARMS.ATTRIBUTE_PARM3];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM4))
                info.indexList = (short[])dict[(byte)PARMS.ATTRIBUTE_PARM4];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM5))
                info.queue = (byte)dict[(byte)PARMS.ATTRIBUTE_PARM5];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM6))
                info.levelList = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM6];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM7))
                info.expList = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM7];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM8))
                info.hpList = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM8];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM9))
                info.speedList = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM9];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM10))
                info.attackList = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM10];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM11))
                info.ridlist = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM11];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM12))
                info.chiefSkilllist = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM12];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM13))
                info.basicAttackList = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM13];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM14))
                info.basicHPList = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM14];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM15))
                info.basicSpeedList = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM15];

            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM16))
                info.relativeIDList = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM16];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM17))
                info.relativeID1List = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM17];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM18))
                info.relativeID2List = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM18];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM19))
                info.relativeID3List = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM19];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM20))
                info.relativeLoc1List = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM20];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM21))
                info.relativeLoc2List = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM21];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM22))
                info.relativeLoc3List = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM22];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM23))
                info.refineLevelList = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM23];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM24))
                info.costList = (long[])dict[(byte)PARMS.ATTRIBUTE_PARM24];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM25))
                info.treasureInfoList = (string[])dict[(byte)PARMS.ATTRIBUTE_PARM25];
        }

        /// <summary>
        /// info.Clear runs before the reference is dropped. With info null, a later ToDictionary
        /// returns without writing anything, not even the secret key.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            if (info != null)
            {
                info.Clear();
                info = null;
            }
        }

        /// <summary>
        /// Writes nothing if info is null. Otherwise it sets all 27 keys, null arrays included, so
        /// a receiver sees ContainsKey true for fields that were never filled and reads null from
        /// them.
        /// </summary>
        public void ToDictionary(Dictionary<byte, object> dict)
        {
            if (info == null)
                return;
			dict[(byte) PARMS.ATTRIBUTE_TYPE]	= typeCard;
			dict[(byte) PARMS.ATTRIBUTE_PARM1]	= doType;
                dict[(byte)PARMS.ATTRIBUTE_PARM2] = info.idlist;
                dict[(byte)PARMS.ATTRIBUTE_PARM3] = info.usedlist;
                dict[(byte)PARMS.ATTRIBUTE_PARM4] = info.indexList;
                // queue is a single byte, not an array, unlike the other info fields written here.
                dict[(byte)PARMS.ATTRIBUTE_PARM5] = info.queue;
                dict[(byte)PARMS.ATTRIBUTE_PARM6] = info.levelList;

                dict[(byte)PARMS.ATTRIBUTE_PARM7] = info.expList;
                dict[(byte)PARMS.ATTRIBUTE_PARM8] = info.hpList;
                dict[(byte)PARMS.ATTRIBUTE_PARM9] = info.speedList;
                dict[(byte)PARMS.ATTRIBUTE_PARM10] = info.attackList;
                dict[(byte)PARMS.ATTRIBUTE_PARM11] = info.ridlist;

                dict[(byte)PARMS.ATTRIBUTE_PARM12] = info.chiefSkilllist;
                dict[(byte)PARMS.ATTRIBUTE_PARM13] = info.basicAttackList;
                dict[(byte)PARMS.ATTRIBUTE_PARM14] = info.basicHPList;
                dict[(byte)PARMS.ATTRIBUTE_PARM15] = info.basicSpeedList;

                dict[(byte)PARMS.ATTRIBUTE_PARM16] = info.relativeIDList;
                dict[(byte)PARMS.ATTRIBUTE_PARM17] = info.relativeID1List;
                dict[(byte)PARMS.ATTRIBUTE_PARM18] = info.relativeID2List;
                dict[(byte)PARMS.ATTRIBUTE_PARM19] = info.relativeID3List;
                dict[(byte)PARMS.ATTRIBUTE_PARM20] = info.relativeLoc1List;
                dict[(byte)PARMS.ATTRIBUTE_PARM21] = info.relativeLoc2List;
                dict[(byte)PARMS.ATTRIBUTE_PARM22] = info.relativeLoc3List;
                dict[(byte)PARMS.ATTRIBUTE_PARM23] = info.refineLevelList;
                dict[(byte)PARMS.ATTRIBUTE_PARM24] = info.costList;
                dict[(byte)PARMS.ATTRIBUTE_PARM25] = info.treasureInfoList;
			dict[(byte) PARMS.ATTRIBUTE_KEY] = secretKey;
        }
    }
}
