/*
 * Defines message objects that convert between typed fields and byte-keyed dictionaries. BaseMsg
 * holds a secret key and, when built from a dictionary, takes it from the entry keyed by
 * ParameterCode.SECRET. CharInfoParam and TroopWarCard inherit that key and write it back in
 * ToDictionary. TroopWarCard also packs its two parallel arrays into consecutive small byte keys,
 * ID first and count second for each slot. RoleCardListInfo is a plain holder of parallel per-card
 * arrays with no dictionary conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Common;
using ParameterCode = SanGuo.Common.ParameterCode;
namespace CardGame.Enums
{




    public class CharInfoParam : BaseMsg
    {
        public CharInfoParam()
            : base()
        {  }
        public CharInfoParam(IDictionary<Byte, Object> dict) : base(dict)
        { }
        /// <summary>
        /// Writes only the inherited secret key; the indexer replaces any existing entry instead of
        /// throwing on a duplicate key.
        /// </summary>
        public void ToDictionary(ref Dictionary<Byte, Object> dict)
        {

            dict[(byte)ParameterCode.SECRET] = secretKey;
        }
    }


    public class BaseMsg
	{
		public String secretKey = String.Empty;
		public BaseMsg ()
		{

		}
		public BaseMsg (String sKey)
		{
			secretKey = sKey;
		}
        /// <summary>
        /// The field starts as String.Empty and is replaced only when dict is non-null and has the
        /// SECRET entry; a value that is not a string makes the cast throw InvalidCastException.
        /// </summary>
        public BaseMsg(Dictionary<Byte, Object> dict)
        {
            if (dict != null)
            {
                if (dict.ContainsKey((byte)ParameterCode.SECRET))
                {
                    secretKey = (String)dict[(byte)ParameterCode.SECRET];
                }
            }
        }

        /// <summary>
        /// Same logic for any IDictionary; a Dictionary argument binds to the more specific
        /// overload above, which behaves the same way.
        /// </summary>
        public BaseMsg(IDictionary<Byte, Object> dict)
        {
            if (dict != null)
            {
                if (dict.ContainsKey((byte)ParameterCode.SECRET))
                {
                    secretKey = (String)dict[(byte)ParameterCode.SECRET];
                }
            }
        }

		/// <summary>
		/// Sets the key to null, not String.Empty, so a subclass's later ToDictionary writes a null
		/// secret.
		/// </summary>
		public virtual void Clear ()
		{
            secretKey = null;
		}
	}
    /// <summary>
    /// 获取角色卡列表
    /// </summary>
    public class RoleCardListInfo
    {
        //角色卡ID：psuser_role_card
        //角色卡ID：psrole_card
        public Int64[] ridlist;
        //角色卡ID：psrole_card
        public Int32[] idlist;
        //排除卡组销毁卡：0  在卡组：1  存在背包：2
        public Byte[] usedlist;
        //卡排列位置：psuser_role_card
        public Int16[] indexList;
        //卡的等级
        public Int32[] levelList;
        //卡的经验
        public Int64[] expList = null;
        //卡生命
        public Int32[] hpList;
        //卡速度
        public Int32[] speedList;
        //卡攻击
        public Int32[] attackList;
        //卡默认生命
        public Int32[] basicHPList;
        //卡默认速度
        public Int32[] basicSpeedList;
        //卡默认攻击
        public Int32[] basicAttackList;
        //卡特技ID
        public Int32[] chiefSkilllist;
        //关联卡
        public Int64[] relativeIDList;
        //关联卡
        public Int64[] relativeID1List;
        //关联卡
        public Int64[] relativeID2List;
        //关联卡
        public Int64[] relativeID3List;
        //关联卡
        public Int32[] relativeLoc1List;
        //关联卡
        public Int32[] relativeLoc2List;
        //关联卡
        public Int32[] relativeLoc3List;
        //卡强化
        public Int64[] refineLevelList;
        //卡售卖价格
        public Int64[] costList;
        //物品信息
        public String[] treasureInfoList;
        //上次所使用的队列
        public Byte queue = 0xFF;
        public RoleCardListInfo()
        {

        }
        /// <summary>
        /// Drops every array reference but leaves queue at its current value.
        /// </summary>
        public void Clear()
        {
            ridlist = null;
            idlist = null;
            usedlist = null;
            indexList = null;
            levelList = null;
            expList = null;
            hpList = null;
            speedList = null;
            attackList = null;
            basicHPList = null;
            basicSpeedList = null;
            basicAttackList = null;
            chiefSkilllist = null;
            relativeIDList = null;
            relativeID1List = null;
            relativeID2List = null;
            relativeID3List = null;
            relativeLoc1List = null;
            relativeLoc2List = null;
            relativeLoc3List = null;
            refineLevelList = null;
            costList = null;

            treasureInfoList = null;
        }
    }

    public class TroopWarCard : BaseMsg
    {
        /// <summary>
        /// Both arrays get CUR_TROOP_CAPABILITY / 2 slots by integer division, so an odd capacity
        /// rounds down; unfilled slots stay 0.
        /// </summary>
        public Int32[] IDList = new int[CardTroop.CUR_TROOP_CAPABILITY / 2];
        public Int32[] NumList = new int[CardTroop.CUR_TROOP_CAPABILITY / 2];

		public TroopWarCard ()
			: base ()
		{

		}
        /// <summary>
        /// Copies at most one list entry per slot, so extra items are ignored. A null entry gives
        /// ID and count 0, and a null or empty list leaves every slot at 0.
        /// </summary>
        public TroopWarCard(List<IDNum> inList, String sKey)
            : base(sKey)
        {

            if (inList != null && inList.Count > 0)
            {
                for (int i = 0; i < inList.Count && i < CardTroop.CUR_TROOP_CAPABILITY / 2; i++)
                {
                    IDNum idNum = inList[i];
                    if (idNum != null)
                    {
                        IDList[i] = idNum.ID;
                        NumList[i] = idNum.Num;
                    }
                    else
                    {
                        IDList[i] = NumList[i] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Slot i reads its ID from key 2i and its count from key 2i+1, so slot 2 uses keys 4 and
        /// 5; a missing key gives 0. Unlike the base constructor, this loop indexes dict directly,
        /// so dict must not be null, and each present value must be a boxed Int32.
        /// </summary>
        public TroopWarCard(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            Byte key = 0;
            for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY / 2; i++)
            {
                IDList[i] = dict.ContainsKey(key) ? (Int32)dict[key] : 0;
                key++;
                NumList[i] = dict.ContainsKey(key) ? (Int32)dict[key] : 0;
                key++;
            }
        }
        /// <summary>
        /// Uses the same key layout as the dictionary constructor and writes every slot, zeros
        /// included, so a round trip restores both arrays; the secret key is added after the slots.
        /// </summary>
        public void ToDictionary(ref Dictionary<Byte, Object> dict)
        {
            Byte key = 0;
            for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY / 2; i++)
            {

                dict[key] = IDList[i];
                key++;
                dict[key] = NumList[i];
                key++;
            }

            dict[(byte)ParameterCode.SECRET] = secretKey;
        }
    }
}
