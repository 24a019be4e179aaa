/*
 * Message types carry troop and fight data between client and game server as byte-keyed
 * dictionaries of the kind Photon sends. Each request class builds itself either from plain values
 * on the sending side or from a received dictionary through the BaseMsg dictionary constructor. It
 * writes itself back with ToDictionary, which also stores secretKey under key 200. Reading and
 * writing must agree on key numbers and boxed types, because every read unboxes with an exact cast
 * and a missing key falls back to zero. LevelupResult, FightRewardResult and FightResult only hold
 * level-up, reward and battle values.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Assets.Script.Common;

namespace CardGame.Enums
{
	/// <summary>
	/// Troop snapshot whose scalar fields use keys 0 to 3. The five slot arrays follow as one entry
	/// per element from key 4 upward, in the order major, relative, relative coefficient, equip,
	/// equip coefficient.
	/// </summary>
	public class TroopInfoRequest : BaseMsg
	{
		public int[] fightingAbility;	/// < 作战能力，[0]战斗、[1]生存、[2]指挥、[3]领导
		public int[] currentLeadership;	/// < 队伍领导当前值	
		public int maxLeadership;	/// < 队伍领导最大值	
		public long leaderId;
		/// <summary>
		/// Arrays are sized here from the CardTroop capacities so both constructors and
		/// ToDictionary can index them; the relative and equip arrays hold troop capacity times
		/// per-slot capacity entries.
		/// </summary>
		public long[] MajorList = new long[CardTroop.CUR_TROOP_CAPABILITY];					/// < 队伍站位	 .NET上为 card_id 数组
		public long[] RelativeList = new long[CardTroop.CUR_TROOP_CAPABILITY*CardTroop.CUR_RELATIVE_CAPABILITY];			/// < 武将外部装备（坐骑等）
		public int[] RelativeAttEx = new int[CardTroop.CUR_TROOP_CAPABILITY*CardTroop.CUR_RELATIVE_CAPABILITY];				/// < 系数	
		public long[] EquipList = new long[CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_EQUIP_CAPABILITY];					/// < 武将装备	
		public int[] EquipAttEx = new int[CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_EQUIP_CAPABILITY];				/// < 系数		

		/// <summary>
		/// Only the first five keys are named; MajorList marks where the run of per-element keys
		/// begins.
		/// </summary>
		private enum TroopParam : byte
		{
			FightingAbility = 0		,	/// 作战能力，[0]战斗、[1]生存、[2]指挥、[3]领导
			CurrentLeadership ,	/// 队伍领导当前值	
			MaxLeadership ,		    /// 队伍领导最大值	
			LeaderId      ,		    /// 队伍领导ID
			MajorList     ,		/// 队伍站位	 .NET上为 card_id 数组
		}

		/// <summary>
		/// Leaves the slot arrays at their preallocated all-zero contents, and fightingAbility and
		/// currentLeadership null.
		/// </summary>
		public TroopInfoRequest()
		{
			maxLeadership = 0;
			leaderId = 0;
		}

		/// <summary>
		/// Sending-side constructor: stores the given arrays by reference and keeps the
		/// preallocated slot arrays, so callers fill those afterwards.
		/// </summary>
		public TroopInfoRequest(int[] abil, int[] cship, int mship, 
			long leaderId, string sKey): base(sKey)
		{
			fightingAbility = abil;
			currentLeadership = cship;
			maxLeadership = mship;
			this.leaderId = leaderId;
		}

		/// <summary>
		/// Reads each field only when its key is present; an entry of another boxed type, such as
		/// an int under LeaderId, makes the unboxing cast throw.
		/// </summary>
		public TroopInfoRequest(Dictionary<byte, object> dict)
			:base(dict)
		{
			if (dict.ContainsKey((byte)TroopParam.FightingAbility))
			{
				fightingAbility = (int[])dict[(byte)TroopParam.FightingAbility];
			}

			if (dict.ContainsKey((int)TroopParam.CurrentLeadership))
			{
				currentLeadership = (int[])dict[(byte)TroopParam.CurrentLeadership];
			}

			maxLeadership = dict.ContainsKey((byte)TroopParam.MaxLeadership)
							? (int)dict[(byte)TroopParam.MaxLeadership]
							: 0;

			leaderId = dict.ContainsKey((byte)TroopParam.LeaderId)
							? (long)dict[(byte)TroopParam.LeaderId]
							: 0;

			// idx starts at 4 and runs through all five loops without reset, so the relative block
			// starts at 4 + CUR_TROOP_CAPABILITY and each later block starts where the previous
			// one ended.
			byte idx = (int)TroopParam.MajorList;
			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY; ++i)
			{
				MajorList[i] = dict.ContainsKey(idx)
					? (long)dict[idx]
					: 0;
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_RELATIVE_CAPABILITY; ++i)
			{
				RelativeList[i] = dict.ContainsKey(idx)
					? (long)dict[idx]
					: 0;
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_RELATIVE_CAPABILITY; ++i)
			{
				// Coefficients are unboxed as int, matching ToDictionary, which stores them
				// without a long cast.
				RelativeAttEx[i] = dict.ContainsKey(idx)
					? (int)dict[idx]
					: 0;
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_EQUIP_CAPABILITY; ++i)
			{
				EquipList[i] = dict.ContainsKey(idx)
					? (long)dict[idx]
					: 0;
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_EQUIP_CAPABILITY; ++i)
			{
				EquipAttEx[i] = dict.ContainsKey(idx)
					? (int)dict[idx]
					: 0;
				++idx;
			}

		}

		/// <summary>
		/// Nulls the arrays after BaseMsg clears its own state; ToDictionary indexes MajorList and
		/// the other slot arrays, so it must not be called on a cleared instance.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			fightingAbility = null;
			currentLeadership = null;
			MajorList = null;
			RelativeList = null;
			RelativeAttEx = null;
			EquipList = null;
			EquipAttEx = null;
		}

		/// <summary>
		/// Writes keys in the same order and count as the dictionary constructor, so a round trip
		/// restores every field; slot ids are boxed as long and coefficients as int.
		/// </summary>
		public void ToDictionary(ref Dictionary<byte, object> dict)
		{
			dict[(byte)TroopParam.FightingAbility] = fightingAbility;
			dict[(byte)TroopParam.CurrentLeadership] = currentLeadership;
			dict[(byte)TroopParam.MaxLeadership] = maxLeadership;
			dict[(byte)TroopParam.LeaderId] = leaderId;

			byte idx = (byte)TroopParam.MajorList;
			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY; ++i)
			{
				dict[idx] = (long)MajorList[i];
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_RELATIVE_CAPABILITY; ++i)
			{
				dict[idx] = (long)RelativeList[i];
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_RELATIVE_CAPABILITY; ++i)
			{
				dict[idx] = RelativeAttEx[i];
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_EQUIP_CAPABILITY; ++i)
			{
				dict[idx] = (long)EquipList[i];
				++idx;
			}

			for (int i = 0; i < CardTroop.CUR_TROOP_CAPABILITY * CardTroop.CUR_EQUIP_CAPABILITY; ++i)
			{
				dict[idx] = EquipAttEx[i];
				++idx;
			}

			// secretKey travels under the fixed key 200, as in the other request types.
			dict[(byte)200] = secretKey;
		}
	}

	/// <summary>
	/// Single grid action: two byte coordinates into a two-dimensional grid, an operation code and
	/// a card id, plus an error code that starts at 0 on the sending side.
	/// </summary>
	public class TroopGridOperateRequest : BaseMsg
	{
		public int errorCode;
		public byte index01;
		public byte index02;
		public byte operation;
		public long indexOfCard;

		private enum GridOperateParam : byte
		{
			ErrorId = 0, // must be int
			Index0,		// must be byte, 二维数组中的第0维
			Index1,		// must be byte, 二维数组中的第1维
			Operation,	// must be byte
			IndexOfCard,// must be long
		}

		public TroopGridOperateRequest(byte index01, byte index02, 
									   byte operation, long indexOfCard, string sKey)
            :base(sKey)
		{
			errorCode = 0;
			this.index01 = index01;
			this.index02 = index02;
			this.operation = operation;
			this.indexOfCard = indexOfCard;
		}

		public TroopGridOperateRequest(Dictionary<byte, object> dict)
			:base(dict)
		{
			// Each key defaults to zero when absent; the byte fields use (byte)0 so both branches
			// of the conditional have type byte.
			errorCode = dict.ContainsKey((byte)GridOperateParam.ErrorId)
							? (int)dict[(byte)GridOperateParam.ErrorId]
							: 0;

			index01 = dict.ContainsKey((byte)GridOperateParam.Index0)
							? (byte)dict[(byte)GridOperateParam.Index0]
							: (byte)0;

			index02 = dict.ContainsKey((byte)GridOperateParam.Index1)
							? (byte)dict[(byte)GridOperateParam.Index1]
							: (byte)0;

			operation = dict.ContainsKey((byte)GridOperateParam.Operation)
							? (byte)dict[(byte)GridOperateParam.Operation]
							: (byte)0;

			indexOfCard = dict.ContainsKey((byte)GridOperateParam.IndexOfCard)
							? (long)dict[(byte)GridOperateParam.IndexOfCard]
							: 0;
		}

		public void ToDictionary(ref Dictionary<byte, object> dict)
		{
			dict[(byte)GridOperateParam.ErrorId] = errorCode;
			dict[(byte)GridOperateParam.Index0] = index01;
			dict[(byte)GridOperateParam.Index1] = index02;
			dict[(byte)GridOperateParam.Operation] = operation;
			dict[(byte)GridOperateParam.IndexOfCard] = indexOfCard;
			dict[(byte)200] = secretKey;
		}
	}

	/// <summary>
	/// Grid swap using the same key numbers as the first three params of TroopGridOperateRequest,
	/// written as literals instead of an enum.
	/// </summary>
	public class TroopGridSwipRequest : BaseMsg
	{
		public int errorCode;
		public byte index01;
		public byte index02;

		public TroopGridSwipRequest(byte idx01, byte idx02, string sKey)
			: base(sKey)
		{
			// The sending side starts errorCode at 100, while a received dictionary without key 0
			// yields 0, so the two constructors give different defaults.
			errorCode = 100;
			index01 = idx01;
			index02 = idx02;
		}

		public TroopGridSwipRequest(IDictionary<byte, object> dict)
			: base(dict)
		{
			errorCode = dict.ContainsKey((byte)0)
							? (int)dict[(byte)0]
							: 0;

			index01 = dict.ContainsKey((byte)1)
							? (byte)dict[(byte)1]
							: (byte)0;

			index02 = dict.ContainsKey((byte)2)
							? (byte)dict[(byte)2]
							: (byte)0;
		}

		public void ToDictionary(ref Dictionary<byte, object> dict)
		{
			dict[(byte)0] = errorCode;
			dict[(byte)1] = index01;
			dict[(byte)2] = index02;
			dict[(byte)200] = secretKey;
		}
	}

	public class TeamLeaderRequest : BaseMsg
	{
		/// <summary>
		/// Code is a static, writable byte set to 132; instances themselves carry only the leader
		/// id at key 0.
		/// </summary>
		public static byte Code = 132;

		public int nLeaderId;					/// < 领导ID

		/// <summary>
		/// Passes no key to BaseMsg and leaves nLeaderId at 0.
		/// </summary>
		public TeamLeaderRequest()
		{
		}

		public TeamLeaderRequest(IDictionary<byte, object> dict)
			: base(dict)
		{
			// If key 0 is absent, nLeaderId stays 0; the value is unboxed as int, unlike the long
			// leaderId of TroopInfoRequest.
			if (dict.ContainsKey((byte)0))
			{
				nLeaderId = (int)dict[(byte)0];
			}
		}

		public void ToDictionary(ref Dictionary<byte, object> dict)
		{
			dict[(byte)0] = nLeaderId;
			dict[(byte)200] = secretKey;
		}
	}

	/// <summary>
	/// Level-up values kept as old and new pairs; Clear changes nothing, so a reused instance keeps
	/// its previous numbers.
	/// </summary>
	public class LevelupResult
	{
		/// <summary>
		/// 主角升级后的各项数据
		/// </summary>
		public short newLevel;
		public short oldLevel;
		public int newMaxLeadership;
		public int oldMaxLeadership;
		public long oldExp;
		public int oldAP;
		public int oldMaxAP;
		public int oldMaxHP;

		public int newMaxAP;
		public int newMaxHP;
		public long newExp;
		public int maxExp;
		public int curAP;
		public int curHP;

		public LevelupResult()
		{
		}

		public void Clear()
		{
		}
	}

	/// <summary>
	/// Reward counters and item lists gathered after a fight.
	/// </summary>
	public class FightRewardResult
	{
		public int rwExp;
		public int rwSilver;
		public int rwGold;
		public int rwSchoolPoint;
		public int rwBossPoint;
		public int rwBossSoul;
		public int rwEndBossPoint;
		public int rwEndBossSoul;
		public int rwPVPPoint;
		public int rwWinLadderPoint;
		public int fightBossHP;

		public int[] rwRole;							// 获得的武将卡
		public int[] rwEquip;							// 获得的装备卡
		public IDNum[] rwLikeProp;						// 获得武将亲密度
		public string strReward;						// 额外奖励
		public string strTreasureBefall;				// 寻宝获得的事件
		public string strFirstKillWithThreeStar;		// 三星通关，首杀
		public int[] rwNewIntro;						// 新的称号奖励
		/// <summary>
		/// Clear drops only the arrays and strings; the int reward counters keep their values.
		/// </summary>
		public void Clear()
		{
			rwRole = rwEquip = rwNewIntro = null;
			rwLikeProp = null;
			strReward = strTreasureBefall = strFirstKillWithThreeStar = null;
		}
	}

	/// <summary>
	/// Red and blue sides each hold a leader position and parallel per-unit arrays; eRedWin, value
	/// 1, is the result value for a red win.
	/// </summary>
	public class FightResult
	{
		public const byte eRedWin = 1;	//  红方胜
		public byte result;				//  战斗结果
		public byte fightSource;		//  战斗来源地

		public byte redLearderPos;		//  红方统帅位置
		public int[] redTIDs;			//  红方武将id
		public byte[] redLevels;		//  红方武将等级
		public int[] redHPs;			//  红方武将HP
		public int[] redSpeeds;		//  红方武将出手的速度
		public int[] redAttacks;		//  红方武将剩余的出手顺序

		public byte blueLearderPos;	//  蓝方统帅位置
		public int[] blueTIDs;			//  蓝方武将id
		public byte[] blueLevels;		//  蓝方武将等级
		public int[] blueHPs;			//  蓝方武将HP
		public int[] blueSpeeds;		//  蓝方武将出手的速度
		public int[] blueAttacks;		//  蓝方武将剩余的出手顺序

		public byte[] data;			//  战斗数据

		/// <summary>
		/// Drops all arrays and the raw data but keeps result, fightSource and both leader
		/// positions.
		/// </summary>
		public void Clear()
		{
			redTIDs = redHPs = redSpeeds = redAttacks = blueTIDs = blueHPs = blueSpeeds = blueAttacks = null;
			redLevels = blueLevels = null;
			data = null;
		}
	}
}
