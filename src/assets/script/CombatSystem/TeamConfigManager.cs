/*
 * Holds the client-side lineup for a fixed six-slot team and a three-slot tactics-card bar, and
 * sends the requests that change them. Server snapshots flow in through refQueueInfo and
 * RefreshWarcraftInfo, which write the shared allGrid and allWarcraft arrays and then raise static
 * events or a UI broadcast so views can redraw. Query methods read those same arrays. Request
 * methods look up a card's grid, turn its 0-based IdxInTeam into a 1-based slot for the wire, and
 * send through SanGuoClient. They do nothing until SetPeer has stored a non-null peer.
 */
using UnityEngine;
using CardGame.Enums;
using System.Collections.Generic;
using System;
using Assets.Script.Bag;
using CardGame;

namespace Assets.Script.CombatSystem
{
    public class TeamConfigManager
    {
        /// <summary>
        /// Raised by SetLeaderGrid with the 0-based index of the grid that became leader.
        /// </summary>
        public delegate void Delegate_ChangeTeamLear(int index);
        public static event Delegate_ChangeTeamLear EvnChangeTeamLeader;

        public delegate void Delegate_SwapCard(int nInCard, int nOutCard);
        public static event Delegate_SwapCard EvnSwapTeamMemeber;

        /// <summary>
        /// Raised by SetMajorCard with the 0-based grid index, the major card id it replaced and
        /// the new id.
        /// </summary>
        public delegate void Delegate_SetMajorCard(int index, long nOldCardId, long nNewCardId);
        public static event Delegate_SetMajorCard EvnSetMajorCard;

        public delegate void Delegate_RefLineUp();
        public static event Delegate_RefLineUp Evn_RefLineUp;

        public delegate void Delegate_RefSecondHero();
        public static event Delegate_RefSecondHero Evn_RefSecondHero;

        public delegate void Delegate_RefreshWarcraftInfo();
        public static event Delegate_RefreshWarcraftInfo Evn_RefWarcraftInfo;

        /// <summary>
        /// Checked only for null. Every request method returns early until SetPeer supplies a peer,
        /// but the requests themselves go through SanGuoClient.GetActiveInst().
        /// </summary>
        SanGuoPeer SGPeer;
        private TeamConfigManager()
        {
            ins = this;
            for (int i = 0; i < 6; i++)
            {
                allGrid[i] = new GridInfo();
            }
            for (int j = 0; j < 3; j++)
            {
                allWarcraft[j] = new WarcraftInfo();
            }
        }
        /// <summary>
        /// The static initializer builds the single instance, and the constructor also assigns ins,
        /// so GetIns never returns null. All six grids and three tactics slots exist from the
        /// start, and later code indexes them without null checks.
        /// </summary>
        private static TeamConfigManager ins = new TeamConfigManager();
        /// <summary>
        /// Three equipped tactics-card slots. Slot order matches the server's IDList order.
        /// </summary>
        private WarcraftInfo[] allWarcraft = new WarcraftInfo[3];
        private GridInfo[] allGrid = new GridInfo[6];

        /// <summary>
        /// One tactics-card slot. nWarcraftId 0 marks an empty slot, and nNum is the count shown
        /// for it.
        /// </summary>
        public class WarcraftInfo
        {
            public int nWarcraftId;
            public int nNum;

            public WarcraftInfo() { }
        }


        public void SetPeer(SanGuoPeer peer)
        {
            SGPeer = peer;
        }

        public static TeamConfigManager GetIns()
        {
            return ins;
        }

        public WarcraftInfo[] WarcraftGrid
        {
            get { return allWarcraft; }
        }

        /// <summary>
        /// Linear search of the three slots. Returns the first match, or null when no slot holds
        /// the id. Asking for id 0 returns the first empty slot.
        /// </summary>
        public WarcraftInfo GetWarcraftInfo( int nWarcraftId)
        {
            
            for (int j = 0; j < 3; j++)
            {
                if (allWarcraft[j].nWarcraftId == nWarcraftId)
                {
                    return allWarcraft[j];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取 战法格 数字
        /// </summary>
        public void SetUsingWarcraftGridNum()
        {
            // The count is copied only where an available card has the same id as a slot. Slots
            // with no match keep their previous nNum, and if the list holds the id twice, the
            // later entry wins.
            List<ItemInfo> tempWarcraftList = GetAvalibleWarcraftCards();
            foreach (WarcraftInfo warcraftinfo in WarcraftGrid)
            {                
                foreach (ItemInfo wcinfo in tempWarcraftList)
                {
                    if (warcraftinfo.nWarcraftId == wcinfo.getId())
                    {
                        warcraftinfo.nNum = wcinfo.getCount();                        
                    }
                }
            }
        }

        //可以使用的战法卡
        public List<ItemInfo> GetAvalibleWarcraftCards()
        {

            // Sorts the list it receives in place, by tactics type first and then by id. For
            // example, cards (type 2, id 5), (type 1, id 9) and (type 1, id 3) come out as id 3,
            // id 9, id 5.
            List<ItemInfo> infoList = WarcraftManager.GetInst().GetWarcraftByType(WarcraftType.None);
            infoList.Sort((a, b) => 
            {
                int cmpResult = a.getItem().warcraftType.CompareTo(b.getItem().warcraftType);
                if (cmpResult != 0)
                {
                    return cmpResult;
                }
                else
                {
                    return a.getId().CompareTo(b.getId());
                }

            });
            return infoList;
        }



        /// <param name="nSrcWarcraftCardId">源顺序战法格中的战法卡Id,如果为0,则表示把目的战法格中的战法格进行撤除</param>
        /// <param name="nDesWarcraftCardId">目的战法格Id</param>
        public void RequestWarcraftSwip(int nSrcWarcraftCardId, int nDesWarcraftCardId)
        {
            // Without a peer nothing is sent. The payload carries only 100 under key 0 and the
            // user name under key 16, sent with the WARCARD_EQUIP code.
            if (SGPeer == null)
            {
                return;
            }
            Dictionary<byte, object> vData = new Dictionary<byte, object>();

            vData.Add((byte)0, 100);
            vData[(byte)16] = SanGuoLogin.UserName;

            //-----------------------------
            // 发送
            //-----------------------------
            bool result = SanGuoClient.GetActiveInst().Request((byte)ProtocolDefineEnum.WARCARD_EQUIP, vData, true, 0, false, false);

        }

        /// <summary>
        /// 装备一张战阵卡
        /// </summary>
        public void RequestWarcraftEquip(int nWarcraftCardId, int nCount, int nWarcraftGridIdx)
        {

            if (SGPeer == null)
                return;
            // The request object fills the payload through ToDictionary, so its key layout is
            // defined by WarCardInfoRequest.
            WarCardInfoRequest request = new WarCardInfoRequest(nWarcraftCardId, nWarcraftGridIdx, nCount, SanGuoLogin.UserName, 0, SanGuoLogin.SSECRET_KEY);

            Dictionary<byte, object> vData = new Dictionary<byte, object>();

            request.ToDictionary(ref vData);

            //-----------------------------
            // 发送
            //-----------------------------
            bool result = SanGuoClient.GetActiveInst().Request((byte)ProtocolDefineEnum.WARCARD_EQUIP, vData, true, 0, false, false);

        }

        /// <summary>
        /// Copies the server's tactics bar by position. IDList must have at most three entries, and
        /// NumList must be at least as long, or indexing throws. Slots past the end of IDList keep
        /// their old values. The UI broadcast comes after every slot is written.
        /// </summary>
        public void RefreshWarcraftInfo(TroopWarCard info)
        {
            for (int i = 0; i < info.IDList.Length; i++)
            {
                WarcraftInfo temp = allWarcraft[i];
                temp.nWarcraftId = info.IDList[i];
                temp.nNum = info.NumList[i];
            }

            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_WarcraftCountChange, null);
        }


        //记录所有的已使用的战阵卡
        public List<int> GetAllUsedWarcraftList()
        {

            // Lists the non-empty slots in slot order. An all-empty bar gives an empty list, not
            // null.
            List<int> recordList = new List<int>();

            for (int i = 0; i < 3; i++)
            {
                if (allWarcraft[i].nWarcraftId != 0)
                {
                    recordList.Add(allWarcraft[i].nWarcraftId);
                }
            }

            return recordList;
        }



        #region 排兵布阵相关
        /// <summary>
        /// State for one team grid: a major card, three relative card slots with per-slot values, a
        /// leader flag, a position, and fight and lead values. Id 0 means an empty slot.
        /// </summary>
        public class GridInfo
        {

            private long mMajorCardID = 0; //存储卡牌id
            /// <summary>
            /// The RelativeCardsID getter hands out this live array, so SetRelativeCard changes the
            /// grid by writing through it. The setter replaces the reference outright.
            /// </summary>
            private long[] mRelativeCardID = new long[3];
            private long[] mRelativeCardValues = new long[3];
            private bool m_bIsLeader = false;
            /// <summary>
            /// Stays -1 until SetMajorCard assigns the grid's position. The request methods send
            /// IdxInTeam + 1, so a grid that was never set is sent as slot 0.
            /// </summary>
            private short m_nIdx = -1;
            private int m_fightValue = 0;
            private int m_leaderValue = 0;

            public GridInfo()
            {
                mMajorCardID = 0;
                for (int i = 0; i < 3; i++)
                {
                    mRelativeCardID[i] = 0;
                }
                m_bIsLeader = false;
                m_nIdx = -1;
            }

            /// <summary>
            /// 主将id
            /// </summary>
            public long MajorCardID
            {
                get { return mMajorCardID; }
                set
                {
                    mMajorCardID = value;
                }
            }

            /// <summary>
            /// 副将id
            /// </summary>
            public long[] RelativeCardsID
            {
                get
                { return mRelativeCardID; }
                set
                {
                    mRelativeCardID = value;
                }
            }

            public long[] RelativeCardsValues
            {
                get { return mRelativeCardValues; }
                set
                {
                    mRelativeCardValues = value;
                }
            }

            /// <summary>
            /// 是否队长
            /// </summary>
            public bool IsLeader
            {
                get { return m_bIsLeader; }
                set { m_bIsLeader = value; }
            }

            /// <summary>
            ///   在队伍中的顺序 0，1，2，3，4， 5
            /// </summary>
            public short IdxInTeam
            {
                get { return m_nIdx; }
                set { m_nIdx = value; }
            }

            /// <summary>
            /// 战力值
            /// </summary>
            public int FightValue
            {
                get { return m_fightValue; }
                set { m_fightValue = value; }
            }

            /// <summary>
            /// 统率值
            /// </summary>
            public int LeadValue
            {
                get { return m_leaderValue; }
                set { m_leaderValue = value; }
            }

            /// <summary>
            /// True when any of the three relative slots holds a non-zero id.
            /// </summary>
            public bool IsHaveRelativeCards
            {
                get
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (mRelativeCardID[i] != 0)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            // 特殊处理為了好顯示
            public void SetRelativeCardsValues(int Index, int temp)
            {
                // Index must be 0–2, or the array access throws.
                mRelativeCardValues[Index] = temp;
            }


        }


        /// <summary>
        /// Exposes the live array. Callers that write through it change the manager's state
        /// directly.
        /// </summary>
        public GridInfo[] TeamGrids
        {
            get { return allGrid; }
        }
        

		/// <summary>
		/// 获取该Id对应的
		/// </summary>
		/// <returns>The grid info.</returns>
		/// <param name="nCard">N card.</param>
		public GridInfo GetGridInfo(long nCard)
		{
			// Checks each grid's major id first and then its three relative ids, so a relative
			// card resolves to the grid it is attached to. An id of 0 matches the first grid with
			// an empty slot. When nothing matches, an error is logged and null is returned.
			for (int i = 0; i < 6; i++)
			{
                if (TeamGrids[i].MajorCardID == nCard)
				{
					return TeamGrids[i];
				}
				for (int j = 0; j < 3; j++)
				{
                    if (TeamGrids[i].RelativeCardsID[j] == nCard)
					{
                        return TeamGrids[i];
					}
				}
			}
			
			UIDebug.LogError("TeamGrids can not find id "+nCard);
			
			return null;
		}

        /// <summary>
        /// 总战力 战术
        /// </summary>
        /// <returns></returns>
        public int GetTeamFightAfterAdd()
        {
            int value = 0;
            for (int i = 0; i < 6; i++)
            {
                // Sums the bag's current fighting value for each grid's major card, so this total
                // can differ from GetTeamFight, which sums the server-supplied FightValue. Grids
                // whose card the bag does not return add nothing.
                NewCardInstanceInfo mInfo = Assets.Script.Bag.NewBagManager.getInstance().getCard(TeamGrids[i].MajorCardID);
                if (mInfo != null)
                {
                    value += mInfo.GetCardInstanceActualFighting();
                }

            }

            return value;
        }

        /// <summary>
        /// 总战力
        /// </summary>
        /// <returns></returns>
        public int GetTeamFight()
        {
            int value = 0;
            for (int i = 0; i < 6; i++)
            {

                // The constructor fills all six grids, so this check never skips one during normal
                // use.
                if (TeamGrids[i] != null)
                    value += TeamGrids[i].FightValue;
            }

            return value;
        }

        /// <summary>
        /// 总统御
        /// </summary>
        /// <returns></returns>
        public int GetTeamLeader()
        {
            int value = 0;
            for (int i = 0; i < 6; i++)
            {
                if (TeamGrids[i] != null)
                    value += TeamGrids[i].LeadValue;
            }

            return value;
        }

        /// <summary>
        /// 获取第二武将的值
        /// </summary>
        /// <returns></returns>
        public long GetSecondHeroValue(int nMasterHero, int nSecondIdx)
        {
            for (int i = 0; i < 6; i++)
            {
                // The match is on the major card id only. An nSecondIdx outside 0–2 and an
                // unmatched hero both give 0.
                if (TeamGrids[i].MajorCardID == nMasterHero && nSecondIdx >= 0 && nSecondIdx < 3)
                {
                    return TeamGrids[i].RelativeCardsValues[nSecondIdx];
                }
            }

            return 0;
        }

        #region 队长

        /// <summary>
        /// 获取队长的队伍
        /// </summary>
        /// <returns></returns>
        public long GetLeaderGrid()
        {
            for (int i = 0; i < allGrid.Length; i++)
            {
                // Returns the leader's major card id, not its grid index. Empty grids are skipped
                // even if flagged, and -1 means no leader is set.
                if (allGrid[i].MajorCardID != 0 && allGrid[i].IsLeader)
                {
                    return allGrid[i].MajorCardID;
                }
            }
            return -1;
        }



		/// <summary>
		/// 获取队伍中的所有Card
		/// </summary>
		/// <returns>The all role in team.</returns>
		/// <param name="bHasRelativeCard">If set to <c>true</c> b has relative card.</param>
        public List<long> GetAllRoleInTeam(bool bHasRelativeCard = true)
        {
            List<long> retList = new List<long>();
            for (int i = 0; i < allGrid.Length; i++)
            {
                // The output runs grid by grid, each major followed by its non-zero relatives.
                // Grids with no major are left out together with their relatives.
                if (allGrid[i].MajorCardID != 0)
                {
                    retList.Add(allGrid[i].MajorCardID);
                    if (bHasRelativeCard)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (allGrid[i].RelativeCardsID[j] != 0)
                            {
                                retList.Add(allGrid[i].RelativeCardsID[j]);
                            }
                        }

                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// 执行修改车长的操作
        /// </summary>
        /// <param name="nCardId"></param>
        /// <returns></returns>
		public bool SetLeaderGrid(long nCardId)
        {
			UIDebug.Log ("SetLeaderGrid:"+nCardId,UIDebugLogType.Debug);
            int nIndex = -1;
            // Every grid's flag is rewritten, so at most the matching grids remain leaders. If
            // several grids hold the id, all are flagged, and nIndex ends at the last one.
            for (int i = 0; i < allGrid.Length; ++i)
            {
                if (allGrid[i].MajorCardID == nCardId)
                {
                    allGrid[i].IsLeader = true;
                    nIndex = i;

					UIDebug.Log(i+" is leader",UIDebugLogType.Debug);
                }
                else
                {
                    allGrid[i].IsLeader = false;
                }
            }

            // The event fires only when a grid matched. Every path returns false, so the outcome
            // is known only through the event.
            if (EvnChangeTeamLeader != null && nIndex != -1)
                EvnChangeTeamLeader(nIndex);

            return false;
        }

        /// <summary>
        /// 是否是队长
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public bool IsLeader(long rID)
        {
            // Uses GetGridInfo, so a relative card's id reports its grid's leader flag. An unknown
            // id logs an error and gives false.
            GridInfo info = GetGridInfo(rID);
            if (null != info)
            {
                return info.IsLeader;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region 排兵布阵
        /// <summary>
        /// 设置格子的战斗力
        /// </summary>
        /// <param name="nIdx"></param>
        /// <param name="nValue"></param>
        /// <returns></returns>
        public bool SetFightValue(int nIdx, int nValue)
        {
            // Indexes are 0-based (0–5), unlike SetMajorCard.
            if (nIdx < 0 || nIdx > 5)
            {
                return false;
            }
            allGrid[nIdx].FightValue = nValue;

            return true;
        }

        /// <summary>
        /// 设置格子的统率值
        /// </summary>
        /// <param name="nIdx"></param>
        /// <param name="nValue"></param>
        /// <returns></returns>
        public bool SetLeadValue(int nIdx, int nValue)
        {
            if (nIdx < 0 || nIdx > 5)
            {
                return false;
            }
            allGrid[nIdx].LeadValue = nValue;

            return true;
        }

        /// <summary>
        /// 未修改了排兵布阵,要么未设置，要么交换
        /// </summary>
        /// <param name="nMajorCardId"></param>
        /// <param name="nIdx"></param>
        /// <returns></returns>
        public bool SetMajorCard(long nMajorCardId, int nIdx)
        {
			UIDebug.Log("idx:"+nIdx+",is:"+nMajorCardId,UIDebugLogType.Debug);

            // nIdx is 1-based (1–6). For example, nIdx 3 writes allGrid[2] and sets IdxInTeam to
            // 2. This is also the only place IdxInTeam is set.
            if (nIdx < 1 || nIdx > 6)
            {
                return false;
            }

            // The old id is read before the overwrite so the event can report both the replaced
            // card and the new one.
            long oldCard = allGrid[nIdx - 1].MajorCardID;

            allGrid[nIdx - 1].MajorCardID = nMajorCardId;
            allGrid[nIdx - 1].IdxInTeam = (short)(nIdx - 1);
            if (EvnSetMajorCard != null)
                EvnSetMajorCard(nIdx - 1, oldCard, nMajorCardId);
            return true;
        }


        /// <summary>
        /// 设置副将
        /// </summary>
        /// <param name="nMajorCarId"></param>
        /// <param name="nRelativeCardId"></param>
        /// <param name="nIdx"></param>
        /// <returns></returns>
        public bool SetRelativeCard(long nMajorCarId, long nRelativeCardId, int nIdx)
        {
            // Writes into the first grid whose major id matches, so majors must be placed before
            // their relatives. nIdx must be 0–2, or the array write throws. Returns false when no
            // grid holds the major.
            for (int i = 0; i < 6; i++)
            {
                if (allGrid[i].MajorCardID == nMajorCarId)
                {
                    allGrid[i].RelativeCardsID[nIdx] = nRelativeCardId;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置副将附加攻击力值
        /// 用以快照副将历史数据
        /// </summary>
        /// <param name="nMajorCarId"></param>
        /// <param name="nRelativeCardId"></param>
        /// <param name="nIdx"></param>
        /// <param name="nValue"></param>
        /// <returns></returns>
        public bool SetRelativeCardAddEffect(long nMajorCarId, long nRelativeCardId, int nIdx, int nValue)
        {
            // Same lookup and index rule as SetRelativeCard, but it stores the value in
            // RelativeCardsValues instead of the id.
            for (int i = 0; i < 6; i++)
            {
                if (allGrid[i].MajorCardID == nMajorCarId)
                {
                    allGrid[i].RelativeCardsValues[nIdx] = nValue;
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Net

        /// <summary>
        /// 请求指定车长
        /// </summary>
        public void RequestLeader(long nCardId)
        {
            if (SGPeer == null)
            {
                return;
            }
            GridInfo info = GetGridInfo(nCardId);
            if (null == info)
            {
                return;
            }
            Dictionary<byte, object> vData = new Dictionary<byte, object>();

            // Key 0 carries the grid's 1-based slot, not the card id.
            vData.Add((byte)0, (info.IdxInTeam + 1));
            vData[(byte)16] = SanGuoLogin.UserName;

            bool result = SanGuoClient.GetActiveInst().Request(TeamLeaderRequest.Code, vData);
        }
        /// <summary>
        /// 交换位置
        /// </summary>
        public void RequestMajorSwip(long nSrcMajorCardId, long nDesMajorCardId)
        {
            if ( SGPeer == null)
            {
                return;
            }
            // Both ids go through GetGridInfo, so either may be a major or a relative card. If
            // either is missing, nothing is sent.
            GridInfo info = GetGridInfo(nSrcMajorCardId);
            GridInfo info2 = GetGridInfo(nDesMajorCardId);
            if (null == info2 || null == info)
            {
                return;
            }
            // Both positions are sent as 1-based slots cast to byte.
            TroopGridSwipRequest request = new TroopGridSwipRequest((byte)(info.IdxInTeam + 1), (byte)(info2.IdxInTeam + 1), SanGuoLogin.SSECRET_KEY);

            Dictionary<byte, object> data = new Dictionary<byte, object>();
            request.ToDictionary(ref data);
            data[(byte)16] = SanGuoLogin.UserName;

            //-----------------------------
            // 发送
            //-----------------------------

            bool success = SanGuoClient.GetActiveInst().Request((byte)ProtocolDefineEnum.GRID_SWIP, data, true, 0, false, false);
        }
		/// <summary>
		/// 请求操作主将
		/// </summary>
		/// <returns><c>true</c>, if grid operat was requested, <c>false</c> otherwise.</returns>
		/// <param name="nSrcCardId">N source card identifier.</param>
		/// <param name="nDesCardId">N destinatio card identifier.</param>
		/// <param name="nDesType">0 is none,1 is major card,2 is base worrior.</param>
		/// <param name="nOperationType">0 is remove,1 is  upset,2 is add.</param>
        public void RequestGridOperat(long nSrcCardId, long nDesCardId, int nDesType,int nOperationType)
        {
            if ( SGPeer == null)
            {
                return;
            }
            Dictionary<byte, object> vData = new Dictionary<byte, object>();

            // The destination card decides which grid's slot is sent. The source card id travels
            // as is.
            GridInfo info = GetGridInfo(nDesCardId);
            if (null == info)
            {
                return;
            }

            // nDesType and nOperationType are cast to byte, so only values 0–255 survive
            // unchanged.
            TroopGridOperateRequest request = new TroopGridOperateRequest((byte)(info.IdxInTeam + 1), (byte)nDesType, (byte)nOperationType, nSrcCardId, SanGuoLogin.SSECRET_KEY);
            request.errorCode = 100;
            request.ToDictionary(ref vData);
            vData[(byte)16] = SanGuoLogin.UserName;

		
			bool result = SanGuoClient.GetActiveInst().Request((byte)ProtocolDefineEnum.GRID_OPERAT, vData,true,0,false,false);
		
        }

		/// <summary>
		/// 请求操作副将
		/// </summary>
		/// <param name="nSrcCardId">N source card identifier.</param>
		/// <param name="nDesCardId">N destinatio card identifier.</param>
		/// <param name="index">Index.</param>
        public void RequestGridSecondHero(long nSrcCardId, long nDesCardId,int index)
        {
            if ( SGPeer == null)
            {
                return;
            }


            // The destination card locates the grid, and the payload is built by hand: key 1 is
            // the 1-based slot, key 2 is the relative index, key 4 is the source card id, and keys
            // 0 and 3 hold fixed values.
            GridInfo info = GetGridInfo(nDesCardId);
			if (null == info)
			{
				return;
			}
			
			Dictionary<byte, object> data = new Dictionary<byte, object>();
			data.Add((byte)0, 100);
			data.Add((byte)1, (byte)(info.IdxInTeam + 1));
			data.Add((byte)2, (byte)index);
			data.Add((byte)3, (byte)0);
			data.Add((byte)4, nSrcCardId);
			data[(byte)16] = SanGuoLogin.UserName;
            //-----------------------------
            // 发送
            //-----------------------------
            bool success = SanGuoClient.GetActiveInst().Request((byte)ProtocolDefineEnum.GRID_OPERAT, data, true, 0, false, false);

        }



        public void RequestClearSecondHero(long nMasterHeroId, int nIndex)
        {
            if ( SGPeer == null)
            {
                return;
            }
            // The master hero id and slot index are serialized by ClearRelativeRequest through
            // ToDictionary.
            ClearRelativeRequest request = new ClearRelativeRequest(nMasterHeroId, nIndex, SanGuoLogin.SSECRET_KEY);

            Dictionary<byte, object> data = new Dictionary<byte, object>();
            request.ToDictionary(ref data);
            data[(byte)16] = SanGuoLogin.UserName;

            //-----------------------------
            // 发送
            //-----------------------------
            bool success = SanGuoClient.GetActiveInst().Request((byte)ProtocolDefineEnum.CLEAR_RELATIVE_REQUEST, data, true, 0, false, false);

        }


        /// <summary>
        /// Applies a full server lineup snapshot, and the order matters. Majors are written before
        /// relatives because SetRelativeCard finds its grid by major id. The leader is set after
        /// majors because SetLeaderGrid matches MajorCardID. Both refresh events fire last, so
        /// listeners see the finished state.
        /// </summary>
        public void refQueueInfo(TroopInfoRequest info)
        {
            for (int i = 0; i < info.fightingAbility.Length; i++)
            {
                // fightingAbility and currentLeadership are 0-based by grid. Entries past index 5
                // are rejected by the setters.
                SetFightValue(i, info.fightingAbility[i]);
            }

            for (int i = 0; i < info.currentLeadership.Length; i++)
            {
                SetLeadValue(i, info.currentLeadership[i]);
            }

            for (int i = 0; i < info.MajorList.Length; i++)
            {
                // i + 1 converts to the 1-based index SetMajorCard expects.
                SetMajorCard(info.MajorList[i], i + 1);
            }

            for (int i = 0; i < info.RelativeList.Length; i++)
            {
                // Relatives come in a flat list of three per major. For example, i = 4 gives major
                // MajorList[1] and slot 4 % 3 = 1.
                SetRelativeCard(info.MajorList[i / 3], info.RelativeList[i], i % 3);
            }

            for (int i = 0; i < info.RelativeAttEx.Length; i++)
            {
                // Uses the same three-per-major mapping as the relative ids, so RelativeAttEx must
                // line up with RelativeList.
                SetRelativeCardAddEffect(info.MajorList[i / 3], info.RelativeList[i], i % 3, info.RelativeAttEx[i]);
            }

            SetLeaderGrid(info.leaderId);
            if (Evn_RefLineUp != null)
            {
                Evn_RefLineUp();
            }

            if (Evn_RefSecondHero != null)
            {
                Evn_RefSecondHero();
            }
        }



        public void refSecondHero()
        {
            if (Evn_RefSecondHero != null)
                Evn_RefSecondHero();
        }


        /// <summary>
        /// Checks run in order, and the first failure shows a popup and returns false: leadership
        /// cap, then whether the incoming card is already deployed, then a duplicate card among the
        /// majors.
        /// </summary>
        public bool CheckCardIsInTeam(NewCardInstanceInfo inTeamInfo, NewCardInstanceInfo downTeamInfo)
        {
            if (inTeamInfo == null || downTeamInfo == null)
                return false;
            //区分是否为替换
            int leaderShip = TeamConfigManager.GetIns().GetTeamLeader();
            // The swap must keep total leadership within the cap. For example, total 50, outgoing
            // 10 and incoming 15 give 55, which is rejected when mMaxLeader is 54.
            if (leaderShip - downTeamInfo.tempelateInfo.mLeaderShip + inTeamInfo.tempelateInfo.mLeaderShip > CharacterManager.GetInst().mCharacterInfo.mMaxLeader)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.LeaderShipOut, DialogType.Error);
                return false;
            }
            //武将是否已经出阵
            ArymPosState state = NewCardManager.GetInst().GetArmyState(inTeamInfo);
            if (state == ArymPosState.APS_BUSY_LEADER || state == ArymPosState.APS_BUSY_MAJOR)
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ChuZhen, DialogType.Error);
                return false;
            }
            else if (state == ArymPosState.APS_BUSY_RELATIVE)
            {
                // When the incoming card is busy as a relative, the error names the card found
                // through its relative id, and no popup appears if the bag cannot find it.
                NewCardInstanceInfo temp = NewBagManager.getInstance().getCard(inTeamInfo.relative);
                if (temp != null)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.EquipOn, temp.tempelateInfo.mCardName), DialogType.Error);
                }
                return false;
            }

            //是否重复ID
            for (int i = 0; i < TeamGrids.Length; i++)
            {
                NewCardInstanceInfo nInfo = NewBagManager.getInstance().getCard(TeamGrids[i].MajorCardID);
                // Cards match by UIHelper.GetCardID of the template id. The grid holding the
                // outgoing instance is skipped, so the card being replaced does not count as a
                // duplicate.
                if (nInfo != null && UIHelper.GetCardID(nInfo.tempelateInfo.mCardID) == UIHelper.GetCardID(inTeamInfo.tempelateInfo.mCardID) && nInfo.rid != downTeamInfo.rid) 
                {
                    UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.ZhenRongHaveExit, inTeamInfo.tempelateInfo.mCardName), DialogType.Error);
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// 判断排序ID是否重复
		/// </summary>
		/// <returns><c>true</c>, if can in grid was ised, <c>false</c> otherwise.</returns>
		/// <param name="newCard">New card.</param>
		public bool IsCanInGrid(NewCardInstanceInfo oldCard,NewCardInstanceInfo newCard)
		{
			// mCardID / 10 * 10 drops the last digit, so 12345 becomes 12340. When the card being
			// replaced lists that value in its exclude list, placement is allowed at once.
			if(oldCard.tempelateInfo.m_ListExcludeIDs.Contains(newCard.tempelateInfo.mCardID/10*10))
			{
				return true;
			}
			for(int i=0;i<TeamGrids.Length;i++)
			{
				NewCardInstanceInfo nInfo = Assets.Script.Bag.NewBagManager.getInstance().getCard (TeamGrids[i].MajorCardID);
				// Any other major whose exclude list contains the value blocks placement. The
				// oldCard test compares references, so it skips only the same instance the bag
				// returns.
				if(nInfo!=null && nInfo != oldCard && nInfo.tempelateInfo.m_ListExcludeIDs.Contains(newCard.tempelateInfo.mCardID/10*10))
				{
					return false;
				}
			}
			return true;
		}
        #endregion
        #endregion
    }
}
