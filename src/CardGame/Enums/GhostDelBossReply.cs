/*
 * Carries the id string of a ghost boss to delete: key 0 holds sBossId in both directions, and
 * ToDictionary also writes secretKey under key 200.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CardGame.Enums
{
    //删除幽灵BOSS
    public class GhostDelBossReply : BaseMsg
    {
        public string sBossId;

        //构造函数
        public GhostDelBossReply()
        {
            
        }

        //字典构造
        public GhostDelBossReply(IDictionary<byte, object> dict) : base(dict)
        {
            // If key 0 is missing, sBossId stays null.
            if (dict.ContainsKey(0))
            {
                sBossId = (string)dict[(byte)0];
            }     
        }

        public void ToDictionary(ref Dictionary<byte, object> dict)
        {

            dict[(byte)0] = sBossId;

            dict[(byte)200] = secretKey;
        }
    }
}
