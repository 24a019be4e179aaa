/*
 * Describes one PVP or plunder action as a request type plus generic payload fields, and converts
 * it to and from a byte-keyed dictionary. The caller sets requestType and fills whichever of
 * nIntValue, nIntCount and nBattleCards that action uses. ToDictionary writes all of them anyway,
 * plus the secret key under 200, and the dictionary constructor reverses this, keeping defaults
 * for missing keys.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// PVP and plunder request; keyed by PVPRequestEnum.
    /// </summary>
    public class PVPRequest : BaseMsg
    {
        /// <summary>
        /// Numbered implicitly from 0, so Buy is 2 and TR_RUN_ROBBERY is 8. Inserting a member
        /// shifts every later value on the wire.
        /// </summary>
        public enum RequestType : byte
        {
            GetList = 0,            // 获取列表
            Refresh,                // 刷新列表
            Buy,                    // 购买
            Fight,                  // 挑战
            FightCount,             // 购买次数
            TreasureQDebris,        // 抢夺宝物碎片
            GRAB_PLAYER_REFRESH,    // 刷新抢夺对手
            Pirate,                 // 掠夺
            TR_RUN_ROBBERY,         // 抢劫
        };

        public string userName;
        public RequestType requestType;
        public int nIntValue;
        public int nIntCount;
        /// <summary>
        /// Stored by reference in both directions, so changing the array after ToDictionary also
        /// changes what the dictionary holds.
        /// </summary>
        public long[] nBattleCards;

        public PVPRequest()
        {
        }

        public PVPRequest(string sUserName, int intValue, RequestType type, int intCount, long[] battleCards, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            nIntValue = intValue;
            requestType = type;
            nIntCount = intCount;
            nBattleCards = battleCards;
        }

        public PVPRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)PVPRequestEnum.UserName))
                userName = (string)dict[(byte)PVPRequestEnum.UserName];
            if (dict.ContainsKey((byte)PVPRequestEnum.RequestType))
                requestType = (RequestType)(byte)dict[(byte)PVPRequestEnum.RequestType];
            if (dict.ContainsKey((byte)PVPRequestEnum.IntValue))
                nIntValue = (int)dict[(byte)PVPRequestEnum.IntValue];
            if (dict.ContainsKey((byte)PVPRequestEnum.IntCount))
                nIntCount = (int)dict[(byte)PVPRequestEnum.IntCount];
            if (dict.ContainsKey((byte)PVPRequestEnum.BattleCards))
                nBattleCards = (long[])dict[(byte)PVPRequestEnum.BattleCards];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)PVPRequestEnum.UserName] = userName;
            dict[(byte)PVPRequestEnum.RequestType] = (byte)requestType;
            dict[(byte)PVPRequestEnum.IntValue] = nIntValue;
            dict[(byte)PVPRequestEnum.IntCount] = nIntCount;
            dict[(byte)PVPRequestEnum.BattleCards] = nBattleCards;
            dict[200] = this.secretKey;
        }
    }
}
