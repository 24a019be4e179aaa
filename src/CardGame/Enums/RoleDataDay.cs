/*
 * Holds per-role daily counters and shop refresh records and writes only the ones a caller asks
 * for into a byte-keyed dictionary. The dictionary constructor reads the prop shop record, the AP
 * purchase count and the ladder shop record when their keys exist. ToDictionary takes a list of
 * ERoleDataDayType values and emits just those entries, plus secretKey under key 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class RoleDataDay : BaseMsg
    {
        public RoleDataDay()
        {
        }

        public RoleDataDay(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((int)ERoleDataDayType.EReplyType_PropShop))
            {
                this.propShopRecord = (string)dict[(byte)ERoleDataDayType.EReplyType_PropShop];
            }
            if (dict.ContainsKey((int)ERoleDataDayType.EReplyType_BuyAPNum))
            {
                this.buyAPNum = (int)dict[(byte)ERoleDataDayType.EReplyType_BuyAPNum];
            }
            if (dict.ContainsKey((int)ERoleDataDayType.EReplyType_LadderShop))
            {
                this.ladderShopRecord = (string)dict[(byte)ERoleDataDayType.EReplyType_LadderShop];
            }
        }
        /// <summary>
        /// 道具商城刷新记录
        /// </summary>
        public string propShopRecord = String.Empty;
        /// <summary>
        /// 购买体力次数
        /// </summary>
        public int buyAPNum;
        /// <summary>
        /// 购买
        /// </summary>
        public int buyExChapNum;
        /// <summary>
        /// 购买精英关卡次数
        /// </summary>
        public int buyMasterChapNum;
        /// <summary>
        /// 竞技场商城刷新记录
        /// </summary>
        public string ladderShopRecord = String.Empty;

        public void ToDictionary(List<byte> cType, ref Dictionary<byte, Object> dict)
        {
            // Returns before writing anything, including key 200, when the list is null or empty
            // or the dictionary is null.
            if (null == cType || cType.Count <= 0 || null == dict) return;
            for (int i = 0, length1 = cType.Count; i < length1; ++i)
            {
                switch (cType[i])
                {
                    case ((byte)ERoleDataDayType.EReplyType_PropShop):
                        // Add throws ArgumentException if the key is already in the dictionary. A
                        // list such as {PropShop, PropShop}, or a dictionary that already holds
                        // this key, therefore fails on the second insert. Type bytes that match no
                        // case fall to default and are skipped.
                        dict.Add((byte)ERoleDataDayType.EReplyType_PropShop, propShopRecord);
                        break;

                    case ((byte)ERoleDataDayType.EReplyType_BuyAPNum):
                        dict.Add((byte)ERoleDataDayType.EReplyType_BuyAPNum, buyAPNum);
                        break;

                    case ((byte)ERoleDataDayType.EReplyType_LadderShop):
                        dict.Add((byte)ERoleDataDayType.EReplyType_LadderShop, ladderShopRecord);
                        break;
                    default:
                        break;
                }
            }
            // Uses the indexer, not Add, so an existing key 200 is replaced rather than causing an
            // exception.
            dict[200] = this.secretKey;
        }
    }
}
