/*
 * Carries one boss-invasion action under GhostRequestEnum slots: the name, a page number or role
 * id, the boss id as a string, and the action as a RequestType. The enum is sent as a byte and
 * cast back when read, so both sides must agree on the numeric value of each member.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Boss invasion (幽灵boss) request; keyed by GhostRequestEnum.
    /// </summary>
    public class GhostRequest : BaseMsg
    {
        /// <summary>
        /// Only the first member has an explicit value; the rest count up from 0, so
        /// RequestType_AttackBoss is 7. Inserting a member in the middle shifts the wire value of
        /// every later action.
        /// </summary>
        public enum RequestType : byte
        {
            RequestType_BossList = 0,       // boss列表
            RequestType_Rank,               // 排行
            RequestType_Reward,             // 奖励列表
            RequestType_ReceiveReward,      // 领取奖励
            RequestType_FriendAttack,       // 好友攻击记录
            RequestType_FriendInfo,         // 好友信息
            RequestType_ShareBoss,          // 分享boss
            RequestType_AttackBoss,         // 攻击boss
        };

        public string userName;
        //页码或角色Id
        public int nPage;
        public string sBossId;
        public RequestType requestType;

        public GhostRequest()
        {
        }

        public GhostRequest(string sUserName, int page, string bossId, RequestType type, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            nPage = page;
            sBossId = bossId;
            requestType = type;
        }

        public GhostRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)GhostRequestEnum.UserName))
                userName = (string)dict[(byte)GhostRequestEnum.UserName];
            if (dict.ContainsKey((byte)GhostRequestEnum.Page))
                nPage = (int)dict[(byte)GhostRequestEnum.Page];
            if (dict.ContainsKey((byte)GhostRequestEnum.BossId))
                sBossId = (string)dict[(byte)GhostRequestEnum.BossId];
            // The slot must hold a boxed byte. A byte outside 0 to 7 still casts into RequestType
            // without error and simply matches no named member.
            if (dict.ContainsKey((byte)GhostRequestEnum.RequestType))
                requestType = (RequestType)(byte)dict[(byte)GhostRequestEnum.RequestType];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)GhostRequestEnum.UserName] = userName;
            dict[(byte)GhostRequestEnum.Page] = nPage;
            dict[(byte)GhostRequestEnum.BossId] = sBossId;
            dict[(byte)GhostRequestEnum.RequestType] = (byte)requestType;
            dict[200] = this.secretKey;
        }
    }
}
