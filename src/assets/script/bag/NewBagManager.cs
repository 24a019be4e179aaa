/*
 * Holds the client's bag of card and equipment instances, keyed by instance id, and builds the
 * filtered, sorted views that bag screens read. Server messages enter through receiveBagMsg, which
 * overwrites, deletes or adds and updates entries in the character dictionary or in the equipment
 * dictionaries (one for all equipment, split again into treasure and non-treasure), then re-sorts
 * the character view. The sort methods rebuild sortCardList or one of the two equipment view
 * lists, set flags such as mIsSelect, mIsUse or mIsLock, and sort with a BagCardSort whose keys
 * rank in the order they are added. Paging and filter helpers read whatever the last sort left in
 * sortCardList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CardGame.Enums;
using assets.script.bag;
using Assets.Script.CombatSystem;

namespace Assets.Script.Bag
{
    class NewBagManager
    {
        #region unused
        /// <summary>
        /// Its values match the digit that GetCardType takes from a template ID. Any other digit
        /// gives an undeclared value that matches neither branch in the add, delete and overwrite
        /// paths, so those entries are skipped.
        /// </summary>
        public enum E_CardType
        {
            CharacterCard = 1,
            EquipmentCard = 2
        }

        /// <summary>
        /// Character cards keyed by instance id (rid). Rids are also looked up in equimentList by
        /// getCard, which checks this dictionary first.
        /// </summary>
        private IDictionary<long, NewCardInstanceInfo> cardList = new Dictionary<long, NewCardInstanceInfo>(); 
        public IDictionary< long, NewCardInstanceInfo> AllCardList
		{
			get
			{
				return cardList;
			}
		}

		/// <summary>
		/// The character view that sorts and filters rebuild. strengthBagSort and heroChangeBagSort
		/// assign a new list here, so a reference taken earlier from SortedCardList stops seeing
		/// later changes.
		/// </summary>
		private List<NewCardInstanceInfo> sortCardList = new List<NewCardInstanceInfo>();
        public List<NewCardInstanceInfo> SortedCardList
		{
			get
			{
				return sortCardList;
			}
		}

		private IDictionary<int, int> itemCountList = new Dictionary<int, int>();//itemid, count
        public IDictionary<int, int> ItemCountList
		{
			get
			{
				return itemCountList;
			}
		}

		/// <summary>
		/// Every equipment instance by rid. AddOrUpCard and OverCard also put each one into exactly
		/// one of NotTreasureEquipDict or TreasureDict, depending on the template position, and
		/// DelCard removes the rid from all three.
		/// </summary>
		private IDictionary<long, NewCardInstanceInfo> equimentList = new Dictionary<long, NewCardInstanceInfo>();
		public IDictionary<long, NewCardInstanceInfo> EquimentList
		{
			get
			{
				return equimentList;
			}
		}

		/// <summary>
		/// Builds a new list on every read, holding the equipment whose index is not 0. That
		/// includes negative indexes, which GetEquipInfoByPosition never matches.
		/// </summary>
		public List<NewCardInstanceInfo> EquipTeams
        {
            get
            {
                List<NewCardInstanceInfo> selectList = new List<NewCardInstanceInfo>();

                foreach (var item in EquimentList.Values)
                {
                    if (item.index != 0)
                    {
                        selectList.Add(item);
                    }
                }
                return selectList;
            }
        }

        //// 更新等级和经验的时候使用此id
        public long m_iNewCardInstanceID = -1;

        //// 根据槽位找装备
        public List<NewCardInstanceInfo> GetEquipInfoByPosition(int idx)
        {
            // Slot numbers start at 1. For idx 0 or below the result is an empty list, even though
            // unplaced equipment has index 0.
            List<NewCardInstanceInfo> selectList = new List<NewCardInstanceInfo>();

            if (idx <= 0) return selectList;

            foreach (var item in EquimentList.Values)
            {
                if (item.index == idx)
                {
                    selectList.Add(item);
                }
            }
            return selectList;
        }

        private bool m_bIsSkipToCardCompoundPanel;
        public bool BIsSkipToCardCompoundPanel
        {
            get { return m_bIsSkipToCardCompoundPanel; }
            set { m_bIsSkipToCardCompoundPanel = value; }
        }

		public int maxItemCount = 40;//默认最大物品栏数


		////////////////分开的装备宝物结构
		///
		//// 装备
		public IDictionary<long, NewCardInstanceInfo> NotTreasureEquipDict = new Dictionary<long, NewCardInstanceInfo>(); //装备
        /// <summary>
        /// Copies the dictionary values into a new list on every read, so Count here costs a full
        /// copy.
        /// </summary>
        public List<NewCardInstanceInfo> NotTreasureList
        {
            get
            {
                return new List<NewCardInstanceInfo>(NotTreasureEquipDict.Values);
            }
        }

        private List<NewCardInstanceInfo> m_SortNotTreasureEquipList = new List<NewCardInstanceInfo>();
        public List<NewCardInstanceInfo> SortNotTreasureList
        {
            get { return m_SortNotTreasureEquipList; }
        }

        //// 宝物
        private IDictionary<long, NewCardInstanceInfo> TreasureDict = new Dictionary<long, NewCardInstanceInfo>(); //装备
        public List<NewCardInstanceInfo> TreasureList
        {
            get
            {
                return new List<NewCardInstanceInfo>(TreasureDict.Values);
            }
        }

        private List<NewCardInstanceInfo> m_SortTreasureEquipList = new List<NewCardInstanceInfo>();
        public List<NewCardInstanceInfo> SortTreasureList
        {
            get { return m_SortTreasureEquipList; }
        }


        //// 排序
        public List<NewCardInstanceInfo> SortTreasureBag(SortType sortType, List<NewCardInstanceInfo> selectList = null)
        {
            // Clearing empties the list that an earlier SortTreasureList read returned, because
            // the next line replaces the field with a fresh copy of TreasureDict.
            m_SortTreasureEquipList.Clear();
            m_SortTreasureEquipList = TreasureList;

            BagCardSort bcs = new BagCardSort();
            // The selection flags are rewritten, and the Select key added as the top key, only for
            // a non-empty selection. A null or empty selectList leaves the flags as earlier calls
            // set them.
            if (selectList != null && selectList.Count != 0)
            {
                foreach (NewCardInstanceInfo nci in m_SortTreasureEquipList)
                {
                    if (selectList.IndexOf(nci) != -1)
                    {
                        nci.mIsSelect = true;
                    }
                    else
                    {
                        nci.mIsSelect = false;
                    }
                }
                bcs.addSortParam(SortType.SortType_Select);
            }

            // With SortType.SortType_Nono and no selection the comparer has no keys.
            if (sortType != SortType.SortType_Nono)
            {
                bcs.addSortParam(sortType);
            }

            m_SortTreasureEquipList.Sort(bcs);
            return m_SortTreasureEquipList;
        }

        /// <summary>
        /// Removes entries only from the treasure view list. The dictionaries keep them, so the
        /// next rebuild of the view brings them back. Entries not in the view are ignored.
        /// </summary>
        public void DismissCardList(List<NewCardInstanceInfo> selectList = null)
        {
            if (selectList != null)
            {
                foreach (NewCardInstanceInfo nci in selectList)
                {
                    if (m_SortTreasureEquipList.Contains(nci))
                    {
                        m_SortTreasureEquipList.Remove(nci);
                    }
                }
            }
        }

        #endregion
        #region 状态判断

        /// <summary>
        /// 装备包是否已满
        /// </summary>
        public bool EquipBagIsFull
        {
            get
            {
                // Counts only non-treasure equipment against the character's EquipBagMaxCount.
                if (NotTreasureList.Count >= CharacterManager.GetInst().GetCharacterInfo().EquipBagMaxCount)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 同一ID装备数量
        /// </summary>
        /// <param name="cardTableId"></param>
        /// <returns></returns>
        public int GetSigleEquipCount(int cardTableId)
        {
            int count = 0;
            // Counts across all equipment, treasures included, by equipment template id. For
            // example, three instances of template 2015003 give 3.
            foreach (var item in EquimentList.Values)
            {
                if (item.equipTemplate.id == cardTableId)
                {
                    count++;
                }
            }

            return count;
        }


        public bool TreasureBagIsFull
        {
            get
            {
                // Treasures are checked against the same EquipBagMaxCount limit as non-treasure
                // equipment, but counted on their own.
                if (TreasureDict.Count >= CharacterManager.GetInst().GetCharacterInfo().EquipBagMaxCount)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 得到指定的装备或宝物
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public List<NewCardInstanceInfo> GetAppointEquipOrTreasure(EquipPosition pos)
        {
            List<NewCardInstanceInfo> newInfo = new List<NewCardInstanceInfo>();

            // Matches on the copied equipment template's position, so treasures are returned when
            // pos is EquipPosition.Treasure.
            foreach (var item in EquimentList.Values)
            {
                if (pos == item.equipTemplate.pos)
                {
                    newInfo.Add(item);
                }
            }
            return newInfo;
        }

        /// <summary>
        /// 判断是否有空闲装备栏
        /// </summary>
        /// <returns></returns>
        public bool IsHaveRemainEquip(EquipPosition pos)
        {
            List<NewCardInstanceInfo> equips = GetAppointEquipOrTreasure(pos);

            foreach (NewCardInstanceInfo card in equips)
            {
                // Index 0 or below means the piece sits in no slot. One such piece of the given
                // position is enough for true, and a position with no pieces gives false.
                if (card.index <= 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        public static NewBagManager bagManager = new NewBagManager();
        public static NewBagManager getInstance()
        {
            return bagManager;
        }

		#region 网络请求以及NEW

		/// <summary>
		/// 设置网络服务
		/// </summary>
		/// <param name="peer"></param>
		public void SetPeer(SanGuoPeer peer)
		{
			SGPeer = peer;
		}

		SanGuoPeer SGPeer;

		/// <summary>
		/// 召唤兽列表请求
		/// </summary>
		public void reqAllCardList()
		{
            // Only asks CardManager for the full card list. This method changes no bag state.
            CardManager.GetInst().GetAllCardList(AllCardListRequestInfo.TypeValue.AllCards);
		}

        /// <summary>
        /// 判断身上卡牌数量是否大于最大值，如果大于的话提示玩家召唤兽包已满
        /// </summary>
        public bool BagIsFull
        {
            get
            {
                // Compares the character-card count against HeroBagCount. Equipment is not counted
                // here.
                if (AllCardList.Count >= CharacterManager.GetInst().GetCharacterInfo().HeroBagCount)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 请求贩卖卡牌
        /// </summary>
        /// <param name="cardList"></param>
        /// <param name="isEquip"></param>
        public void ReqestCardSale(List<long> cardList, Boolean isEquip)
        {
            // The equipment flag is sent as a byte: 1 for equipment, 0 for character cards.
            Byte isEq = 0;
            if (isEquip)
            {
                isEq = 1;
            }
            long[] nn = new long[cardList.Count];
            for (int i = 0; i < cardList.Count; i++)
            {
                nn[i] = cardList[i];
            }

            Dictionary<byte, Object> parameter = new Dictionary<byte, object>();
            // The rid array is packed with the login's user name and key, serialized into
            // parameter, and sent as operation 104.
            CardSaleRequest cardSalesRes = new CardSaleRequest(SanGuoLogin.UserName, nn, isEq, SanGuoLogin.SSECRET_KEY);
            cardSalesRes.ToDictionary(ref parameter);

            SanGuoClient.GetActiveInst().Request(104, parameter, true, 0, false, false);
        }

		/// <summary>
		/// 获取卡牌实例数据
		/// </summary>
		/// <param name="cardId"></param>
		/// <returns></returns>
		public NewCardInstanceInfo getCard(long cardId)
		{
			// Character cards are checked before equipment, so if a rid existed in both, the
			// character card would be returned.
			if (cardList.ContainsKey(cardId))
			{
				return cardList[cardId];
			}
			if (equimentList.ContainsKey(cardId))
			{
				return equimentList[cardId];
			}
			return null;
		}

		/// <summary>
		/// 根据卡牌模板ID查找背包所有该ID的牌
		/// </summary>
		/// <param name="excelId"></param>
		public List<NewCardInstanceInfo> getCardByExcelId(int excelId)
		{
			List<NewCardInstanceInfo> res = new List<NewCardInstanceInfo>();
			// Searches character cards only, by template id. Equipment with the same template id
			// is not returned.
			foreach (NewCardInstanceInfo nci in cardList.Values)
			{
				if (nci.templateID == excelId)
				{
					res.Add(nci);
				}
			}
			return res;
		}
		#endregion

		#region 接收背包内容并进行操作
        public void receiveBagMsg(RoleCardListInfo info,int type)
        {
            // A null message, a missing idlist, or an empty idlist is dropped before
            // m_iNewCardInstanceID or any dictionary changes.
            if (info == null || info.idlist == null || info.idlist.Length <= 0)
                return;

            m_iNewCardInstanceID = info.ridlist[0];  //// 获取此次请求的 id
            receiveCard(info,type);

            // After every accepted message, of any type, the character view is rebuilt with the
            // default normalBagSort order and no selection. Any selection or filtered order a
            // screen had set up is lost.
            normalBagSort();
        }

		private void receiveCard(RoleCardListInfo info,int type)
		{
            // Type 4 is a full overwrite of one kind. Only the first entry's template ID decides
            // whether character cards or equipment are cleared, so a type-4 message should carry a
            // single kind. Without the clear, OverCard's Dictionary.Add would throw on the first
            // rid that was already present.
            if (type == 4)
            {
                int cardType = info.idlist[0];

                if (GetCardType(cardType) == E_CardType.CharacterCard)
                {
                    cardList.Clear();
                }
                else if (GetCardType(cardType) == E_CardType.EquipmentCard)
                {
                    equimentList.Clear();
                    NotTreasureEquipDict.Clear();
                    TreasureDict.Clear();
                }
            }

            // Type 3 deletes, types 1 and 2 add or update, and any other type changes nothing
            // after the clear step.
            if (type == 4)
            {
                OverCard(info);
            }
            else if (type == 3)
            {
                DelCard(info);
            }
            else if (type == 1 || type == 2)
            {
                AddOrUpCard(info);
            }
		}

        private void AddOrUpCard(RoleCardListInfo info)
        {
            for (int i = 0; i < info.idlist.Length; i++)
			{
				// getCard searches both dictionaries, so an existing rid of either kind takes the
				// in-place update branch below.
				NewCardInstanceInfo nci = getCard(info.ridlist[i]);//Card

				if (nci == null)
				{
					nci = new NewCardInstanceInfo();

					nci.refineLevel = info.refineLevelList[i];
					nci.cost = info.costList[i];
					nci.Attack = info.attackList[i];
					nci.Exp = info.expList[i];
					nci.Hp = info.hpList[i];
					nci.Level = info.levelList[i];
					nci.Speed = info.speedList[i];
					nci.rid = info.ridlist[i];
					nci.usdStatus = info.usedlist[i];
					nci.templateID = info.idlist[i];
					nci.baseAttack = info.basicAttackList[i];
					nci.baseHp = info.basicHPList[i];
					nci.baseSpeed = info.basicSpeedList[i];
					nci.index = info.indexList[i];
					nci.relative = info.relativeIDList[i];
					nci.talent1 = info.basicHPList[i];
					nci.talent2 = info.basicSpeedList[i];
					nci.talent3 = info.basicAttackList[i];
					nci.chiefSkillID = info.chiefSkilllist[i];
					nci.secondHero[0] = info.relativeID1List[i];
					nci.secondHero[1] = info.relativeID2List[i];
					nci.secondHero[2] = info.relativeID3List[i];
					///更新宝物信息
					if (string.Empty != info.treasureInfoList[i])
					{
						string[] treasureStringArry = info.treasureInfoList[i].Split(new char[] { '|' });
						for (int j = 0; j < treasureStringArry.Length; j++)
						{
							if (string.Empty != treasureStringArry[j])
							{
								string[] treasureInfoStringArry = treasureStringArry[j].Split(new char[] { '#' });
								nci.m_iArrayOpenLightIsOpen[j] = int.Parse(treasureInfoStringArry[0]);
								nci.m_iArrayOpenLightSkillID[j] = int.Parse(treasureInfoStringArry[1]);
								nci.m_iArrayOpenLightSkillValue[j] = double.Parse(treasureInfoStringArry[2]);
								nci.m_iArrayOpenLightIsLock[j] = int.Parse(treasureInfoStringArry[3]);
							}

						}
					}
					// A relative location of 0 becomes 1 before it is copied. The replacement is
					// also written back into the message arrays.
					if (info.relativeLoc1List[i] == 0)
					{
						info.relativeLoc1List[i] = 1;
					}
					if (info.relativeLoc2List[i] == 0)
					{
						info.relativeLoc2List[i] = 1;
					}
					if (info.relativeLoc3List[i] == 0)
					{
						info.relativeLoc3List[i] = 1;
					}
					nci.secondStandPos[0] = info.relativeLoc1List[i];
					nci.secondStandPos[1] = info.relativeLoc2List[i];
					nci.secondStandPos[2] = info.relativeLoc3List[i];
					int cardType = info.idlist[i];
					if (GetCardType(cardType) == E_CardType.CharacterCard)
					{
						// The template is copied into nci's own tempelateInfo object. When no
						// template is found, that object keeps its defaults and the card is still
						// added.
						NewCardInfo tempelate = NewCardManager.GetInst().GetCard(info.idlist[i]);

						if (tempelate != null)
						{
							tempelate.CopyTo(nci.tempelateInfo);
						}

						cardList.Add(info.ridlist[i], nci);
					}
					else if (GetCardType(cardType) == E_CardType.EquipmentCard)
					{
                        
						EquipTemplateInfo equiptempelate = EquipManager.GetInst().GetEquipTemplateInfo(info.idlist[i]);

						if (equiptempelate != null)
						{
							equiptempelate.CopyTo(nci.equipTemplate);
						}

						// Dictionary.Add throws on a rid that is already present. The branch only
						// runs when getCard found none, so that cannot happen here.
						equimentList.Add(info.ridlist[i], nci);

					    // The position comes from the template just copied. If no template was
					    // found, it comes from nci.equipTemplate's default value.
					    if (nci.equipTemplate.pos == EquipPosition.Treasure)
                        {
                            TreasureDict.Add(info.ridlist[i], nci);
                        }
                        else
                        {
                            NotTreasureEquipDict.Add(info.ridlist[i], nci);
                        }
					}
				}
				else
				{
					// The update branch changes fields in place and never moves the card between
					// dictionaries. Only a character card's template is swapped, and only when its
					// template ID changed. The equipment template is left as it is.
					int cardType = info.idlist[i];
					////更新卡牌使用模版ID
					if (GetCardType(cardType) == E_CardType.CharacterCard)
					{
						{
							if (nci.tempelateInfo != null)
							{
								if (nci.tempelateInfo.mCardID != info.idlist[i])
								{
									nci.tempelateInfo = NewCardManager.GetInst().GetCard(info.idlist[i]);
								}
							}
						}
					}
					else if (GetCardType(cardType) == E_CardType.EquipmentCard)
					{
					}

					nci.refineLevel = info.refineLevelList[i];
					nci.cost = info.costList[i];
					nci.Attack = info.attackList[i];
					nci.Exp = info.expList[i];
					nci.Hp = info.hpList[i];
					nci.Level = info.levelList[i];
					nci.Speed = info.speedList[i];
					nci.rid = info.ridlist[i];
					nci.usdStatus = info.usedlist[i];
					nci.templateID = info.idlist[i];
					nci.baseAttack = info.basicAttackList[i];
					nci.baseHp = info.basicHPList[i];
					nci.baseSpeed = info.basicSpeedList[i];
					nci.index = info.indexList[i];
					nci.relative = info.relativeIDList[i];
					nci.talent1 = info.basicHPList[i];
					nci.talent2 = info.basicSpeedList[i];
					nci.talent3 = info.basicAttackList[i];
					nci.chiefSkillID = info.chiefSkilllist[i];
					nci.secondHero[0] = info.relativeID1List[i];
					nci.secondHero[1] = info.relativeID2List[i];
					nci.secondHero[2] = info.relativeID3List[i];

					///更新宝物信息
					if (string.Empty != info.treasureInfoList[i])
					{
						string[] treasureStringArry = info.treasureInfoList[i].Split(new char[] { '|' });
						for (int j = 0; j < treasureStringArry.Length; j++)
						{
							if (string.Empty != treasureStringArry[j])
							{
								string[] treasureInfoStringArry = treasureStringArry[j].Split(new char[] { '#' });
								nci.m_iArrayOpenLightIsOpen[j] = int.Parse(treasureInfoStringArry[0]);
								nci.m_iArrayOpenLightSkillID[j] = int.Parse(treasureInfoStringArry[1]);
								nci.m_iArrayOpenLightSkillValue[j] = double.Parse(treasureInfoStringArry[2]);
								nci.m_iArrayOpenLightIsLock[j] = int.Parse(treasureInfoStringArry[3]);
							}

						}
					}
					if (info.relativeLoc1List[i] == 0)
					{
						info.relativeLoc1List[i] = 1;
					}
					if (info.relativeLoc2List[i] == 0)
					{
						info.relativeLoc2List[i] = 1;
					}
					if (info.relativeLoc3List[i] == 0)
					{
						info.relativeLoc3List[i] = 1;
					}
					nci.secondStandPos[0] = info.relativeLoc1List[i];
					nci.secondStandPos[1] = info.relativeLoc2List[i];
					nci.secondStandPos[2] = info.relativeLoc3List[i];
				}


				// Fires for every entry, new or updated, after its fields are set. This includes
				// entries whose kind digit matched neither branch and that were stored nowhere.
				if (Evn_UpdateCardInfo != null)
				{
					Evn_UpdateCardInfo(nci);
				}
			}
        }

        private void DelCard(RoleCardListInfo info)
        {
            for (int i = 0; i < info.idlist.Length; i++)
            {
                int cardType = info.idlist[i];
                if (GetCardType(cardType) == E_CardType.CharacterCard)
                {
                    // Dictionary.Remove returns false on a missing rid, so deleting an entry that
                    // is not held is a no-op.
                    cardList.Remove(info.ridlist[i]);
                }
                else if (GetCardType(cardType) == E_CardType.EquipmentCard)
                {
                    // An equipment rid is removed from all three equipment dictionaries without
                    // checking which one held it.
                    equimentList.Remove(info.ridlist[i]);
                    NotTreasureEquipDict.Remove(info.ridlist[i]);
                    TreasureDict.Remove(info.ridlist[i]);
                }
            }
        }

        private void OverCard(RoleCardListInfo info)
        {
            for (int i = 0; i < info.idlist.Length; i++)
            {
                // Every entry becomes a fresh instance. Objects that screens held from before the
                // overwrite are no longer in the dictionaries and no longer get updates.
                NewCardInstanceInfo nci = new NewCardInstanceInfo();

                nci.refineLevel = info.refineLevelList[i];
                nci.cost = info.costList[i];
                nci.Attack = info.attackList[i];
                nci.Exp = info.expList[i];
                nci.Hp = info.hpList[i];
                nci.Level = info.levelList[i];
                nci.Speed = info.speedList[i];
                nci.rid = info.ridlist[i];
                nci.usdStatus = info.usedlist[i];
                nci.templateID = info.idlist[i];
                nci.baseAttack = info.basicAttackList[i];
                nci.baseHp = info.basicHPList[i];
                nci.baseSpeed = info.basicSpeedList[i];
                nci.index = info.indexList[i];
                nci.relative = info.relativeIDList[i];
                nci.talent1 = info.basicHPList[i];
                nci.talent2 = info.basicSpeedList[i];
                nci.talent3 = info.basicAttackList[i];
                nci.chiefSkillID = info.chiefSkilllist[i];
                nci.secondHero[0] = info.relativeID1List[i];
                nci.secondHero[1] = info.relativeID2List[i];
                nci.secondHero[2] = info.relativeID3List[i];
                ///更新宝物信息
                if (string.Empty != info.treasureInfoList[i])
                {
                    string[] treasureStringArry = info.treasureInfoList[i].Split(new char[] { '|' });
                    for (int j = 0; j < treasureStringArry.Length; j++)
                    {
                        if (string.Empty != treasureStringArry[j])
                        {
                            string[] treasureInfoStringArry = treasureStringArry[j].Split(new char[] { '#' });
                            nci.m_iArrayOpenLightIsOpen[j] = int.Parse(treasureInfoStringArry[0]);
                            nci.m_iArrayOpenLightSkillID[j] = int.Parse(treasureInfoStringArry[1]);
                            nci.m_iArrayOpenLightSkillValue[j] = double.Parse(treasureInfoStringArry[2]);
                            nci.m_iArrayOpenLightIsLock[j] = int.Parse(treasureInfoStringArry[3]);
                        }
                    
                    }
                }
                if (info.relativeLoc1List[i] == 0)
                {
                    info.relativeLoc1List[i] = 1;
                }
                if (info.relativeLoc2List[i] == 0)
                {
                    info.relativeLoc2List[i] = 1;
                }
                if (info.relativeLoc3List[i] == 0)
                {
                    info.relativeLoc3List[i] = 1;
                }
                nci.secondStandPos[0] = info.relativeLoc1List[i];
                nci.secondStandPos[1] = info.relativeLoc2List[i];
                nci.secondStandPos[2] = info.relativeLoc3List[i];

                int cardType = info.idlist[i];
                if (GetCardType(cardType) == E_CardType.CharacterCard)
                {
                    NewCardInfo tempelate = NewCardManager.GetInst().GetCard(info.idlist[i]);

                    if (tempelate != null)
                    {
                        tempelate.CopyTo(nci.tempelateInfo);
                    }

                    cardList.Add(info.ridlist[i], nci);
                }
                else if (GetCardType(cardType) == E_CardType.EquipmentCard)
                {
                    EquipTemplateInfo equiptempelate = EquipManager.GetInst().GetEquipTemplateInfo(info.idlist[i]);

                    if (equiptempelate != null)
                    {
                        equiptempelate.CopyTo(nci.equipTemplate);
                    }

                    equimentList.Add(info.ridlist[i], nci);

                    if (nci.equipTemplate.pos == EquipPosition.Treasure)
                    {
                        TreasureDict.Add(info.ridlist[i], nci);
                    }
                    else
                    {
                        NotTreasureEquipDict.Add(info.ridlist[i], nci);
                    }
                }
            }
            // Each full overwrite, of characters or equipment, ends with a reward-list request
            // through BossInvadeManager.
            BossInvadeManager.GetInstance().RequestList(GhostRequest.RequestType.RequestType_Reward, 1, string.Empty);
        }

		public int getMaxItemCount()
		{
		    return maxItemCount;
		}

		/// <summary>
		/// Page size used by getCardByPage and getCardPage.
		/// </summary>
		public const int defaultOnePageItem = 20;
		/// <summary>
		/// Re-sorts an existing view list in place with one key. It does not rebuild or filter the
		/// list, so one of the rebuilding sorts must have filled it first.
		/// </summary>
		public void bagSort(SortType sortType, bool isEquip, bool isTreasure = false)
		{
			if (isEquip)
			{
                if (isTreasure)
                {
                    m_SortTreasureEquipList.Sort(GetCardSort(sortType));
                }
                else
                {
                    m_SortNotTreasureEquipList.Sort(GetCardSort(sortType));
                }
			}
			else
			{
                sortCardList.Sort(GetCardSort(sortType));
			}
		}
        public BagCardSort GetCardSort(SortType sortType)
        {
             // A comparer holding only sortType, so ties keep no defined secondary order.
             BagCardSort comparer = new BagCardSort();
             comparer.addSortParam(sortType);
             return comparer;
        }

		/// <summary>
		/// 通用排序
		/// </summary>
		public void normalBagSort(List<NewCardInstanceInfo> selectList = null)
		{
			// Default character view: all character cards. Selected cards come first when a
			// selection is given, then the cards are ordered by status, star, lead and id.
			sortCardList.Clear();
			sortCardList.AddRange(cardList.Values);

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in sortCardList)
				{
					// Selection is matched through List.IndexOf, which uses the instance's Equals.
					// Cards are flagged as instances from the same bag, not copies.
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
				bcs.addSortParam(SortType.SortType_Select);
			}

			bcs.addSortParam(SortType.SortType_StatusUp);
			bcs.addSortParam(SortType.SortType_StarDown);
			bcs.addSortParam(SortType.SortType_LeadDown);
			bcs.addSortParam(SortType.SortType_IDDown);

			sortCardList.Sort(bcs);
		}

		/// <summary>
		/// 强化材料排序
		/// </summary>
		public void strengthMaterialSort(List<NewCardInstanceInfo> selectList = null)
		{
			sortCardList.Clear();
			sortCardList.AddRange(cardList.Values);

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in sortCardList)
				{
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
				bcs.addSortParam(SortType.SortType_Select);
			}
			foreach (NewCardInstanceInfo card in sortCardList)
			{
				// Cards whose template gives special experience are flagged as usable. The ISUse
				// key then ranks them ahead of the status, star, lead and id keys.
				if (card.tempelateInfo.mSpecialexp > 0)
				{
					card.mIsUse = true;
				}
				else
				{
					card.mIsUse = false;
				}
			}
			bcs.addSortParam(SortType.SortType_ISUse);
			bcs.addSortParam(SortType.SortType_StatusUp);
			bcs.addSortParam(SortType.SortType_StarUp);
			bcs.addSortParam(SortType.SortType_LeadDown);
			bcs.addSortParam(SortType.SortType_IDDown);
			

			sortCardList.Sort(bcs);
		}

		/// <summary>
		/// 再生品种
		/// </summary>
		public void reliveBagSort(List<NewCardInstanceInfo> selectList, int nCardId)
		{
			sortCardList.Clear();

			// Selection flags are set on every character card, but only cards that pass the filter
			// below reach sortCardList.
			List<NewCardInstanceInfo> temp = new List<NewCardInstanceInfo>();
			temp.AddRange(cardList.Values);

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in temp)
				{
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
				bcs.addSortParam(SortType.SortType_Select);
			}

			foreach (NewCardInstanceInfo nci in temp)
			{
				ArymPosState armyState = NewCardManager.GetInst().GetArmyState(nci);

				// Cards busy as leader, major or relative are left out. Of the rest, only those
				// whose template card id equals nCardId are kept and flagged usable.
				if (armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR || armyState == ArymPosState.APS_BUSY_RELATIVE)
				{
				}
				else
				{
					if (nci.tempelateInfo.mCardID == nCardId)
					{
						nci.mIsUse = true;
						sortCardList.Add(nci);
					}
				}
			}
			bcs.addSortParam(SortType.SortType_StatusUp);
			bcs.addSortParam(SortType.SortType_StarUp);
			bcs.addSortParam(SortType.SortType_LeadUp);

			sortCardList.Sort(bcs);

            // All ShengXing-type cards are appended after the sorted part, flagged usable and in
            // dictionary order, so the sort keys do not apply to them.
            List<E_CardFunctionType> typeList = new List<E_CardFunctionType>();
            typeList.Add(E_CardFunctionType.ShengXing);
            List<NewCardInstanceInfo> tempcList = GetCardWithThisType(typeList);
            foreach (NewCardInstanceInfo info in tempcList)
            {
                info.mIsUse = true;
            }

            sortCardList.AddRange(tempcList);
		}

		/// <summary>
		/// 天赋栏列表
		/// </summary>
		public int talentStort(Boolean isLeft, List<NewCardInstanceInfo> selectList = null)
		{
            sortCardList.Clear();
            List<NewCardInstanceInfo> temp1 = new List<NewCardInstanceInfo>();
			temp1.AddRange(cardList.Values);
			foreach (NewCardInstanceInfo nci in temp1)
			{
                bool bAdd = true;
				// Cards with profession 4 are skipped, and so are cards whose three talent values
				// are all 0. With isLeft, cards that NewCardManager reports as tame-use are also
				// dropped.
				if (nci.tempelateInfo.mProfession == 4)  //// 特殊类型的卡牌直接跳过
				{
                    bAdd = false;
				}
                else if (nci.talent1 == 0 && nci.talent2 == 0 && nci.talent3 == 0) //// 资质都为 0 的话跳过
				{
                    bAdd = false;
				}
                if (isLeft && NewCardManager.GetInst().IsTameUseCard(nci))
                {
                    bAdd = false;
                }
                if (bAdd)
                {
				    sortCardList.Add(nci); //// 到这里的都要添加到列表里
                }
			}

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in sortCardList)
				{
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
				bcs.addSortParam(SortType.SortType_Select);
			}
            bcs.addSortParam(SortType.SortType_StatusDown);
			bcs.addSortParam(SortType.SortType_StarDown);
			bcs.addSortParam(SortType.SortType_LeadDown);
			bcs.addSortParam(SortType.SortType_IDDown);
			// During this guide step the comparer is replaced, so the Select, status, star, lead
			// and id keys built above are discarded in favor of talent and quality.
			if ( NewhandLeadManager.GetInstance().IsNewUserSpecialStep(NewhandLeadManager.ENewHandSpecialID.IDLeadStepTittleTypeTanlent))
			{
				bcs = new BagCardSort();
				bcs.addSortParam(SortType.SortType_TanlentDown);
				bcs.addSortParam(SortType.SortType_ABCSUp);
			}

			sortCardList.Sort(bcs);

			// Returns the number of cards kept after filtering, which screens can use for their
			// item count.
			return sortCardList.Count;
		}

		/// <summary>
		/// 探索卡牌列表    S,A,B,C皿 & 武将
		/// </summary>
		public void exploreBagSort(List<NewCardInstanceInfo> selectList = null)
		{
			sortCardList.Clear();
			List<E_CardFunctionType> containTypeList = new List<E_CardFunctionType>();
			containTypeList.Add(E_CardFunctionType.Common);
			// Keeps only Common-type cards whose template mReliveMax is 9.
			List<int> abcType = new List<int>()
			{
				9,
			};
			sortCardList.AddRange(GetCardBySABCAndType(abcType,containTypeList));

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in sortCardList)
				{
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
			}
			// The Select key is added even when selectList is null. The flags then rank cards by
			// whatever earlier sorts left in mIsSelect.
			bcs.addSortParam(SortType.SortType_Select);
			bcs.addSortParam(SortType.SortType_StatusUp);
			bcs.addSortParam(SortType.SortType_StarDown);
			bcs.addSortParam(SortType.SortType_LeadDown);
			bcs.addSortParam(SortType.SortType_IDDown);
			sortCardList.Sort(bcs);
		}

		/// <summary>
		/// 分解
		/// </summary>
		/// <param name="cardId"></param>
		public void disCardId(long cardId)
		{
			// Filters the current view, not the full bag, so a sort must run first. The list is
			// copied because doFilter fills sortCardList, passed by ref, from the copy.
			List<NewCardInstanceInfo> temp = new List<NewCardInstanceInfo>(sortCardList);
			sortCardList.Clear();
			CardFilterMgr.getInstance().doFilter(1, cardId, temp, ref sortCardList);
		}
        public void disLineUp()
        {
            List<NewCardInstanceInfo> temp = new List<NewCardInstanceInfo>(sortCardList);
            sortCardList.Clear();
            // Same pattern as disCardId, with filter mode 8 and no card id.
            CardFilterMgr.getInstance().doFilter(8, 0, temp, ref sortCardList);
        }


		/// <summary>
		/// 熔炉界面排序
		/// </summary>
		public int StoveSort(List<NewCardInstanceInfo> selectList = null)
		{
			sortCardList.Clear();
			List<E_CardFunctionType> containTypeList = new List<E_CardFunctionType>()
				{
					E_CardFunctionType.Exp,
					E_CardFunctionType.Money,
					E_CardFunctionType.ShengXing,
				};
			// Excludes Exp, Money and ShengXing cards. Of the rest, only templates with mReliveMax
			// of 6 or more are considered.
			List<NewCardInstanceInfo> wuCards = GetCardExceptThisType(containTypeList);///银币 成长 经验
			foreach (NewCardInstanceInfo nci in wuCards)
			{
                bool bAdd = false;

                if ( nci.tempelateInfo.mReliveMax >= 6)
                {
                    ArymPosState armyState = NewCardManager.GetInst().GetArmyState(nci);
                    // Cards busy as leader or major, or with a nonzero relative, are flagged in
                    // use and kept out of the list. The rest are added.
                    if (armyState == ArymPosState.APS_BUSY_LEADER || armyState == ArymPosState.APS_BUSY_MAJOR ||
                        nci.relative != 0)
                    {
                        nci.mIsUse = true;
                    }
                    else
                    {
                        bAdd = true;
                    }
                }

                if (bAdd)
                {
                    sortCardList.Add(nci);
                }
			}

            foreach (NewCardInstanceInfo item in sortCardList)
            {
                if (selectList != null)
                {
                    if (selectList.IndexOf(item) != -1)
                    {
                        item.mIsSelect = true;
                    }
                    else
                    {
                        item.mIsSelect = false;
                    }
                }
            }
			// Runs after the selection flags are set, and also drops any card whose template gives
			// special experience or special money.
			DelCardExpAndMoney();
			BagCardSort bcs = new BagCardSort();
			bcs.addSortParam(SortType.SortType_Select);
			bcs.addSortParam(SortType.SortType_HeroStoveOutput);
			sortCardList.Sort(bcs);
			return sortCardList.Count;
		}

		/// <summary>
		/// (背包)召唤兽整理选择排序(装备,非(经验卡,宠物卡))
		/// </summary>
		/// <param name="selectList"></param>
		public void EquipSort(List<NewCardInstanceInfo> selectList = null)
		{
            m_SortNotTreasureEquipList.Clear();

            List<NewCardInstanceInfo> temp1 = new List<NewCardInstanceInfo>();
            temp1.AddRange(NotTreasureList);
            foreach (NewCardInstanceInfo nci in temp1)
            {
                bool bAdd = true;
                if (nci.equipTemplate.pos == EquipPosition.Treasure)
                {
                    bAdd = false;
                }
                if (bAdd)
                {
                    m_SortNotTreasureEquipList.Add(nci);
                }
            }


			BagCardSort bcs = new BagCardSort();
            // While the newcomer guide runs, only equipment quality orders the list. Otherwise the
            // keys are type, quality, bonus and id.
            if (NewhandLeadManager.GetInstance().IsNewhandLeading())
            {
                bcs.addSortParam(SortType.SortType_EquipABCSDown);
            }
            else
            {
                bcs.addSortParam(SortType.SortType_EquipTypeUp);
                bcs.addSortParam(SortType.SortType_EquipABCSDown);
                bcs.addSortParam(SortType.SortType_EquipAddDown);
                bcs.addSortParam(SortType.SortType_EquipIDDown);
            }
            m_SortNotTreasureEquipList.Sort(bcs);
		}

        public void TreasureSort(List<NewCardInstanceInfo> selectList = null)
        {
            m_SortTreasureEquipList.Clear();

            List<NewCardInstanceInfo> temp1 = new List<NewCardInstanceInfo>();
            temp1.AddRange(TreasureList);
            foreach (NewCardInstanceInfo nci in temp1)
            {
                bool bAdd = true;
                if (nci.equipTemplate.pos != EquipPosition.Treasure)
                {
                    bAdd = false;
                }
                if (bAdd)
                {
                    m_SortTreasureEquipList.Add(nci);
                }
            }

            // Selection flags are only rewritten when selectList is given, yet Select stays the
            // top key below.
            foreach (NewCardInstanceInfo nci in m_SortTreasureEquipList)
            {
                if (selectList != null)
                {
                    if (selectList.IndexOf(nci) != -1)
                    {
                        nci.mIsSelect = true;
                    }
                    else
                    {
                        nci.mIsSelect = false;
                    }
                }
            }

            //// 排序
            //// 优先级　选中高于其它所有条件
            //// 品质　越高越靠前
            //// 当品质相同时加成高的靠前
            //// 相同品质＋相同加成　按装备ID大的靠前
            BagCardSort bcs = new BagCardSort();
            bcs.addSortParam(SortType.SortType_Select);
            bcs.addSortParam(SortType.SortType_EquipABCSDown);
            bcs.addSortParam(SortType.SortType_EquipAddDown);
            bcs.addSortParam(SortType.SortType_EquipIDDown);
            m_SortTreasureEquipList.Sort(bcs);
        }

        /// <summary>
        /// 整技　独　装备选择限制排序
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="selectList"></param>
        public void EquipSortTeam(EquipPosition pos, List<NewCardInstanceInfo> selectList = null)
        {
            List<NewCardInstanceInfo> temp1 = new List<NewCardInstanceInfo>();
            temp1.AddRange(NotTreasureList);
            m_SortNotTreasureEquipList.Clear();
            foreach (NewCardInstanceInfo nci in temp1)
            {
                Boolean isAdd = true;
                // Keeps only non-treasure equipment of the requested position, so a Treasure pos
                // yields an empty list.
                if (nci.equipTemplate.pos != pos)
                {
                    
                    isAdd = false;
                }

                if (isAdd)
                {
                    m_SortNotTreasureEquipList.Add(nci);
                }
            }

            foreach (NewCardInstanceInfo nci in m_SortNotTreasureEquipList)
            {
                if (selectList != null)
                {
                    if (selectList.IndexOf(nci) != -1)
                    {
                        nci.mIsSelect = true;
                    }
                    else
                    {
                        nci.mIsSelect = false;
                    }
                }
            }

            //// 排序
            //// 优先级　选中高于其它所有条件
            //// 品质　越高越靠前
            //// 当品质相同时加成高的靠前
            //// 相同品质＋相同加成　按装备ID大的靠前
            BagCardSort bcs = new BagCardSort();
            bcs.addSortParam(SortType.SortType_Select);
            bcs.addSortParam(SortType.SortType_EquipABCSDown);
            bcs.addSortParam(SortType.SortType_EquipAddDown);
            bcs.addSortParam(SortType.SortType_EquipIDDown);
            m_SortNotTreasureEquipList.Sort(bcs);
        }

        /// <summary>
        /// 熔炉界面装备筛选
        /// </summary>
        /// <param name="quality">品质</param>
        /// <param name="selectList">已选</param>
        /// <param name="isSortSelect">带入已选列表勾上</param>
        public void EquipSortStove(E_CardReliveMax quality, List<NewCardInstanceInfo> selectList = null, bool isSortSelect = true)
        {
            m_SortNotTreasureEquipList.Clear();

            List<NewCardInstanceInfo> NotEquipOn = new List<NewCardInstanceInfo>();
            NotEquipOn.AddRange(NotTreasureList);
            foreach (NewCardInstanceInfo info in NotEquipOn)
            {
                bool bAdd = true;
                // Keeps non-treasure pieces of exactly the given quality that are at level 1 or
                // below and unrefined. Only these kept pieces get their selection flags refreshed.
                if (info.equipTemplate.pos == EquipPosition.Treasure || info.equipTemplate.GetEquipQuality() != quality
                    || info.Level > 1 || info.refineLevel > 0)
                {
                    bAdd = false;
                }

                if (bAdd)
                {
                    if (selectList != null)
                    {
                        //  选择装备界面　初始化时　带入已选列表出来
                        if (selectList.IndexOf(info) != -1)
                        {
                            info.mIsSelect = true;
                        }
                        else
                        {
                            info.mIsSelect = false;
                        }
                    }
                    m_SortNotTreasureEquipList.Add(info);
                }
            }

            BagCardSort bcs = new BagCardSort();

            // With isSortSelect false, selected pieces get no priority, and the order follows
            // level, refine level, quality and id only.
            if (isSortSelect)
            {
                bcs.addSortParam(SortType.SortType_Select);
            }
            // 按等级排序
            bcs.addSortParam(SortType.SortType_EquipLevelDown);
            // 按强化等级
            bcs.addSortParam(SortType.SortType_EquipLevelStoveDown);
            // 按ABCS 排序
            bcs.addSortParam(SortType.SortType_EquipABCSDown);
            // 按id排序
            bcs.addSortParam(SortType.SortType_EquipIDDown);
            m_SortNotTreasureEquipList.Sort(bcs);
        }
		
        /// <summary>
        /// 炼化界面
        /// </summary>
        /// <param name="selectList"></param>
        public void EquipSortSmelt(List<NewCardInstanceInfo> selectList = null)
        {
            m_SortNotTreasureEquipList.Clear();

            List<NewCardInstanceInfo> temp1 = new List<NewCardInstanceInfo>();
            temp1.AddRange(NotTreasureList);
            foreach (NewCardInstanceInfo nci in temp1)
            {
                bool add = true;

                // Treasures are never in NotTreasureList, so this check keeps every entry.
                if (nci.equipTemplate.pos == EquipPosition.Treasure)
			    {
                    add = false;
			    }
                if(add)
                {
                    m_SortNotTreasureEquipList.Add(nci);
                }
            }

            foreach (NewCardInstanceInfo nci in m_SortNotTreasureEquipList)
            {
                if (selectList != null)
                {
                    //  选择装备界面　初始化时　带入已选列表出来
                    if (selectList.IndexOf(nci) != -1)
                    {
                        nci.mIsSelect = true;
                    }
                    else
                    {
                        nci.mIsSelect = false;
                    }
                }
            }

            //// 排序
            //// 优先级　选中高于其它所有条件
            //// 品质　越高越靠前
            //// 当品质相同时加成高的靠前
            //// 相同品质＋相同加成　按装备ID大的靠前
            BagCardSort bcs = new BagCardSort();
            bcs.addSortParam(SortType.SortType_Select);
            bcs.addSortParam(SortType.SortType_EquipABCSDown);
            bcs.addSortParam(SortType.SortType_EquipAddDown);
            bcs.addSortParam(SortType.SortType_EquipIDDown);
            m_SortNotTreasureEquipList.Sort(bcs);
        }

        /// <summary>
        /// (背包)出售装备按价格从高到低排列
        /// </summary>
        /// <param name="selectList"></param>
        public void EquipSellingPriceSort(List<NewCardInstanceInfo> selectList = null)
        {
            m_SortNotTreasureEquipList.Clear();

            List<NewCardInstanceInfo> temp1 = new List<NewCardInstanceInfo>();
            temp1.AddRange(NotTreasureList);
            foreach (NewCardInstanceInfo nci in temp1)
            {
                // Equipped pieces stay in the list but are flagged locked, so the sale screen can
                // show them without offering them. Ordering is by selling price, highest first.
                if (nci.IsEquipOn)
                {
                    nci.mIsLock = true;
                }
                else
                {
                    nci.mIsLock = false;
                }
                m_SortNotTreasureEquipList.Add(nci);
            }

            BagCardSort bcs = new BagCardSort();
            bcs.addSortParam(SortType.SortType_EquipSellingPriceUpToDown);
            m_SortNotTreasureEquipList.Sort(bcs);
        }

        #endregion

		#region 强化界面公用大背包数据

		/// <summary>
		/// 强化背包..只显示没有上阵的牌
		/// </summary>
		public void strengthBagSort(List<NewCardInstanceInfo> selectList=null)
		{
			sortCardList.Clear();
			List<E_CardFunctionType> containTypeList = new List<E_CardFunctionType>()
				{
					E_CardFunctionType.Exp,
					E_CardFunctionType.Money,
					E_CardFunctionType.ShengXing,
				};
			// Replaces the sortCardList reference with a new list of every card except Exp, Money
			// and ShengXing types.
			sortCardList = GetCardExceptThisType(containTypeList);

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in sortCardList)
				{
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
				bcs.addSortParam(SortType.SortType_Select);
			}


			bcs.addSortParam(SortType.SortType_HeroPosDown);
			bcs.addSortParam(SortType.SortType_ABCSDown);
			bcs.addSortParam(SortType.SortType_LevelDown);
			// At guide step 96 every key, Select included, is dropped, and only LeadUp orders the
			// list.
			if (NewhandLeadManager.GetInstance().GetCurrStep == 96)
			{
				bcs.clearSortParam();
				bcs.addSortParam( SortType.SortType_LeadUp);
			}

			sortCardList.Sort(bcs);
		}

		#endregion

		/// <summary>
		/// 普通的把牌从培养把到到排序的背包
		/// </summary>
		public void nomalBagSort()
		{
			// Unlike normalBagSort, this takes no selection and orders by status descending,
			// quality, level and ascending id.
			sortCardList.Clear();
			sortCardList.AddRange(cardList.Values);

			BagCardSort bcs = new BagCardSort();
			bcs.addSortParam(SortType.SortType_StatusDown);
			bcs.addSortParam(SortType.SortType_ABCSDown);
			bcs.addSortParam(SortType.SortType_LevelDown);
			bcs.addSortParam(SortType.SortType_IDUp);

			sortCardList.Sort(bcs);
		}

		/// <summary>
		/// 进阶排序
		/// </summary>
		/// <param name="selectList"></param>
		public void zhuanShengBagSort(List<NewCardInstanceInfo> selectList = null)
		{
			sortCardList.Clear();
			List<E_CardFunctionType> containTypeList = new List<E_CardFunctionType>()
				{
					E_CardFunctionType.Exp,
					E_CardFunctionType.Money,
					E_CardFunctionType.ShengXing,
				};

			List<NewCardInstanceInfo> allOrangeCard = new List<NewCardInstanceInfo>();
			allOrangeCard.AddRange(GetCardExceptThisType(containTypeList));

			foreach (NewCardInstanceInfo nci in allOrangeCard)
			{
                // Keeps cards whose star, as UIHelper.GetCardStar reports it, is still below the
                // template's mReliveMax. mIsUse records whether UIHelper.CardIsZhuanSheng accepts
                // the card.
                if (UIHelper.GetCardStar(nci.tempelateInfo.mCardID, false) < nci.tempelateInfo.mReliveMax)
                {
                    nci.mIsUse = UIHelper.CardIsZhuanSheng(nci);
				    sortCardList.Add(nci);
                }
			}

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in sortCardList)
				{
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
				bcs.addSortParam(SortType.SortType_Select);
			}
			bcs.addSortParam(SortType.SortType_ISUse);
			bcs.addSortParam(SortType.SortType_HeroPosDown);
			bcs.addSortParam(SortType.SortType_ABCSDown);
			bcs.addSortParam(SortType.SortType_StarDown);
			bcs.addSortParam(SortType.SortType_LevelDown);

			sortCardList.Sort(bcs);
		}

		/// <summary>
		/// 队长选择上阵卡片
		/// </summary>
		public void setLeaderBagSort()
		{
			sortCardList.Clear();
			// Lists the major card of each team grid in grid order, unsorted, and flags the
			// leader's card as selected. Grids whose card id is not in the bag are skipped.
			for (int i = 0; i < TeamConfigManager.GetIns().TeamGrids.Length; i++)
			{
				NewCardInstanceInfo cardInfo = getCard(TeamConfigManager.GetIns().TeamGrids[i].MajorCardID);
                if (cardInfo != null)
                {
				    cardInfo.mIsSelect = TeamConfigManager.GetIns().TeamGrids[i].IsLeader;
				    sortCardList.Add(cardInfo);
                }
			}
		}

		/// <summary>
		/// 换武将排序(可直接上阵的卡片)
		/// </summary>
		public void heroChangeBagSort(NewCardInstanceInfo heroChange)
		{
			sortCardList.Clear();
			List<E_CardFunctionType> containTypeList = new List<E_CardFunctionType>()
				{
					E_CardFunctionType.Exp,
					E_CardFunctionType.Money,
					E_CardFunctionType.ShengXing,
				};
			sortCardList = GetCardExceptThisType(containTypeList);

			BagCardSort bcs = new BagCardSort();
			// heroChange must not be null. Exactly the cards sharing its rid are flagged selected,
			// and every other card is cleared.
			foreach (NewCardInstanceInfo nci in sortCardList)
			{
				if (nci.rid == heroChange.rid)
				{
					nci.mIsSelect = true;
				}
				else
				{
					nci.mIsSelect = false;
				}
			}
            // During the friend guide step only quality orders the list, so the card being
            // replaced gets no priority.
            if (NewhandLeadManager.GetInstance().IsNewUserSpecialStep(NewhandLeadManager.ENewHandSpecialID.IDLeadStepTittleTypeFriend))
            {
                bcs.addSortParam(SortType.SortType_ABCSDown);
                sortCardList.Sort(bcs);
            }
            else
            {
                bcs.addSortParam(SortType.SortType_Select);
                bcs.addSortParam(SortType.SortType_StatusUp);
                bcs.addSortParam(SortType.SortType_ABCSDown);
                bcs.addSortParam(SortType.SortType_CommonInHead);
                bcs.addSortParam(SortType.SortType_StarDown);
                bcs.addSortParam(SortType.SortType_LevelUp);
                bcs.addSortParam(SortType.SortType_IDDown);
                sortCardList.Sort(bcs);
            }

		}
        /// <summary>
        /// (背包)武将出售按价格从高到低排列
        /// </summary>
        /// <param name="selectList"></param>
        public void SellCardSort(List<NewCardInstanceInfo> selectList = null)
        {
            
            sortCardList.Clear();
            sortCardList.AddRange(cardList.Values);
            BagCardSort bcs = new BagCardSort();
            if (selectList != null)
            {
                foreach (NewCardInstanceInfo nci in sortCardList)
                {
                    if (selectList.IndexOf(nci) != -1)
                    {
                        nci.mIsSelect = true;
                    }
                    else
                    {
                        nci.mIsSelect = false;
                    }
                }
                bcs.addSortParam(SortType.SortType_Select);
            }
            // With a selection, the selected cards come first. Everything else is ordered by
            // selling price, highest first.
            bcs.addSortParam(SortType.SortType_HeroSellingPriceUpToDown);
            sortCardList.Sort(bcs);
        }

        /// <summary>
		/// 领袖技能学习选择排序
		/// </summary>
		public void LeadSkillLearnSort(List<NewCardInstanceInfo> selectList = null)
		{
			sortCardList.Clear();
			foreach (NewCardInstanceInfo nci in cardList.Values)
			{
				// Only cards that carry a chief skill are offered for leader-skill learning.
				if (nci.chiefSkillID != 0)
				{
					sortCardList.Add(nci);
				}
			}

			BagCardSort bcs = new BagCardSort();
			if (selectList != null)
			{
				foreach (NewCardInstanceInfo nci in sortCardList)
				{
					if (selectList.IndexOf(nci) != -1)
					{
						nci.mIsSelect = true;
					}
					else
					{
						nci.mIsSelect = false;
					}
				}
				bcs.addSortParam(SortType.SortType_Select);
			}
			bcs.addSortParam(SortType.SortType_StatusDown);
			bcs.addSortParam(SortType.SortType_StarDown);
			bcs.addSortParam(SortType.SortType_LevelDown);
			bcs.addSortParam(SortType.SortType_IDUp);

			// As in strengthBagSort, guide step 96 discards every key, Select included, and sorts
			// by LeadUp alone.
			if(NewhandLeadManager.GetInstance().GetCurrStep == 96)
			{
				bcs.clearSortParam();
				bcs.addSortParam( SortType.SortType_LeadUp);
			}
			sortCardList.Sort(bcs);
		}

		public void DelFuZhang()
		{
			{
				List<NewCardInstanceInfo> move = new List<NewCardInstanceInfo>();
				move.AddRange(sortCardList);
				sortCardList.Clear();
				foreach (NewCardInstanceInfo nci in move)
				{
					// Drops a card only when its template has both special experience and special
					// money above 0. DelCardExpAndMoney is stricter and drops a card when either
					// is above 0.
					if (nci.tempelateInfo.mSpecialexp <= 0 || nci.tempelateInfo.mSpecialMoney <= 0)
					{
						sortCardList.Add(nci);
					}
				}
			}
		}

		public void DelCardExpAndMoney()
		{
			List<NewCardInstanceInfo> move = new List<NewCardInstanceInfo>();
			move.AddRange(sortCardList);
			sortCardList.Clear();
			foreach (NewCardInstanceInfo nci in move)
			{
				if (nci.tempelateInfo.mSpecialexp <= 0 && nci.tempelateInfo.mSpecialMoney <= 0)
				{
					sortCardList.Add(nci);
				}
			}
		}

		public List<NewCardInstanceInfo> getCardByPage(int page)
		{
			List<NewCardInstanceInfo> res = new List<NewCardInstanceInfo>();
			// Pages start at 1. With 45 cards, page 3 gives start 40 and end 59, which is clamped
			// to 44. A page past the last one gives start above end and an empty list.
			int startIndex = (page - 1) * defaultOnePageItem;
			int endIndex = page * defaultOnePageItem - 1;
			endIndex = (endIndex < sortCardList.Count) ? endIndex : sortCardList.Count - 1;
			for (int i = startIndex; i <= endIndex; i++)
			{
				res.Add(sortCardList[i]);
			}
			return res;
		}

		public int getCardPage()
		{
			// Rounds up. 45 cards give 2 full pages plus a remainder of 5, so 3 pages. 40 give 2,
			// and an empty view gives 0.
			int tempPageItem = sortCardList.Count / defaultOnePageItem;
			if ((sortCardList.Count % defaultOnePageItem) != 0)
			{
				tempPageItem++;
			}
			return tempPageItem;
		}

		public int getCardCount()
		{
			return sortCardList.Count;
		}


		public void itemBagSort()
		{
            BagCardSort bcs = new BagCardSort();
            bcs.addSortParam(SortType.SortType_IDUp);
		}

		public int getGoodsPage()
		{
			int sortEquipCount = -1;

			return sortEquipCount;
		}

		public List<NewCardInstanceInfo> getGoodsByPage(int page)
		{
			List<NewCardInstanceInfo> res = new List<NewCardInstanceInfo>();
			int startIndex = (page - 1) * defaultOnePageItem;
			int endIndex = page * defaultOnePageItem - 1;
			return res;
		}

		/// <summary>
		/// 根据ABCS等级选择卡牌
		/// </summary>
		public List<NewCardInstanceInfo> GetCardBySABCAndType(List<int> cardReliveMaxList, List<E_CardFunctionType> ContainTypeList)
		{
			List<NewCardInstanceInfo> res = new List<NewCardInstanceInfo>();

			foreach (NewCardInstanceInfo nci in cardList.Values)
			{
				// A card must match both lists: its template mReliveMax is in cardReliveMaxList
				// and its function type, cast from mCardType, is in ContainTypeList.
				if (cardReliveMaxList.Contains(nci.tempelateInfo.mReliveMax) && ContainTypeList.Contains((E_CardFunctionType)(nci.tempelateInfo.mCardType)))
				{
					res.Add(nci);
                }
            }
			return res;
		}
        public List<NewCardInstanceInfo> GetCardBySABC(List<int> cardReliveMaxList)
        {
            List<NewCardInstanceInfo> res = new List<NewCardInstanceInfo>();

            foreach (NewCardInstanceInfo nci in cardList.Values)
            {
                if (cardReliveMaxList.Contains(nci.tempelateInfo.mReliveMax))
                {
                    res.Add(nci);
                }
            }
            return res;
        }
		/// <summary>
		/// 获取包含此类型功能的卡牌
		/// 如，赐名族树时，不显示获取银币，成长类型的卡牌等
		/// </summary>
		/// <param name="typeList"></param>
		/// <returns></returns>
		public List<NewCardInstanceInfo> GetCardWithThisType(List<E_CardFunctionType> typeList)
		{
			List<NewCardInstanceInfo> res = new List<NewCardInstanceInfo>();

			foreach (NewCardInstanceInfo nci in cardList.Values)
			{
                // Searches character cards only. Equipment templates are never tested here.
                if (typeList.Contains((E_CardFunctionType)nci.tempelateInfo.mCardType))
                {
                    res.Add(nci);
                }
			}

			return res;
		}

		/// <summary>
		/// 获取不包含此类型功能的卡牌
		/// </summary>
		/// <param name="typeList"></param>
		/// <returns></returns>
		public List<NewCardInstanceInfo> GetCardExceptThisType(List<E_CardFunctionType> typeList)
		{
			List<NewCardInstanceInfo> res = new List<NewCardInstanceInfo>();

			foreach (NewCardInstanceInfo nci in cardList.Values)
			{
				// The complement of GetCardWithThisType over the character cards. Callers pass
				// Exp, Money and ShengXing to keep only ordinary cards.
				if (typeList.Contains((E_CardFunctionType)nci.tempelateInfo.mCardType))
				{
				}
				else
				{
					res.Add(nci);
				}
			}

			return res;
		}
		#region 排序用属性

		public delegate void Delegate_UpdateCardInfo(NewCardInstanceInfo cardInfo);
		/// <summary>
		/// Static, so handlers subscribe once for the shared bag. In this class only AddOrUpCard
		/// raises it, and only if a handler is attached.
		/// </summary>
		public static event Delegate_UpdateCardInfo Evn_UpdateCardInfo;

		#endregion


		public E_CardType GetCardType(int cardId)
		{
			// Takes the millions digit of the template ID. For example, 2015003 / 1000000 = 2, and
			// 2 % 10 = 2 gives EquipmentCard, while 1020001 gives CharacterCard.
			E_CardType cardtype = (E_CardType)((cardId / 1000000) % 10);
			return cardtype;
		}
    }
   
}
