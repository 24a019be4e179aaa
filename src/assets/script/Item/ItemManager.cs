/*
 * Keeps the client's item state: the static item templates read from XML resources, the items the
 * player owns with a count per template, and the display lists that the bag pages are built from.
 * The loaders fill the template tables before any server data arrives. Server item messages go
 * through receiveMsg, which may first clear one category and then adds, deletes or overwrites
 * entries in itemList. Each add, delete or update ends by rebuilding the display lists in
 * DividePropByItemType. The paging methods slice those lists. UseItemLogic checks costs and caps
 * before it sends a use request, and OnUseItemBack and the dialog callbacks handle the reply, all
 * on the one shared instance.
 */
using Assets.Script.Item.Model;
using CardGame.Enums;
using SanGuo.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace Assets.Script.Item
{
    /// <summary>
    /// 道具管理器类
    /// </summary>
    public class ItemManager
    {
        /// <summary>
        /// The single shared instance, built when the type is first used; getInstance returns it
        /// and the class itself reaches it the same way in UseItemLogic.
        /// </summary>
        public static ItemManager sItemManager = new ItemManager();
        /// <summary>
        /// Templates keyed by tableId. LoadLikeItem and LoadItemUseInfo fill it, and for a repeated
        /// id the first record stays (LoadItemUseInfo passes later records to CopyGoods). Nothing
        /// in this class clears it.
        /// </summary>
        IDictionary<int, BaseItem> itemTemplateList = new Dictionary<int, BaseItem>();
        /// <summary>
        /// Holds only the role pieces named in the most recent update message, because updateItem
        /// clears it before each pass.
        /// </summary>
        IDictionary<int, ItemInfo> m_NewPieceCardDict = new Dictionary<int, ItemInfo>();
        /// <summary>
        /// Owned items keyed by the id sent in the server's id list; the same id is used to look up
        /// the template, so key and template tableId match.
        /// </summary>
        IDictionary<int, ItemInfo> itemList = new Dictionary<int, ItemInfo>();
        /// <summary>
        /// Counts keyed by template tableId. It lives apart from itemList: delItem sets an entry to
        /// 0 but keeps it, and a category clear leaves it untouched.
        /// </summary>
        IDictionary<int, int> itemCountList = new Dictionary<int, int>();
        /// <summary>
        /// Templates of type ItemType_War in file order, each stamped with its warcraft type while
        /// LoadLikeItem runs.
        /// </summary>
        List<BaseItem> warTemplateList = new List<BaseItem>();//战法模板道具

        /// <summary>
        /// Recomputed on every rebuild: true when at least one warcraft piece has a count at or
        /// above its NeedPieceNum.
        /// </summary>
        private bool m_bWarcraftPieceProduce = false;
        /// <summary>
        /// Stored and returned as given, through SetWarcraftPieceProduceState and
        /// GetWarcraftPieceProduceState; no other code here reads it.
        /// </summary>
        private bool m_bWarcraftPieceState = true;

        /// <summary>
        /// Dialog index that OnSelectDialog compares against, together with the item it then
        /// requests to use.
        /// </summary>
        private int mDialogIndex;
        private ItemInfo mUseItem;
        /// <summary>
        /// Set by OnUseItemBack for a boss order so OnDialogSelectBoss can tell its own dialog
        /// apart and find the boss to open.
        /// </summary>
        private int mDialogBossIndex;
        private string mBossID = string.Empty;

        /// <summary>
        /// Returns the live dictionary, so callers see later loads and can change it.
        /// </summary>
        public IDictionary<int, BaseItem> ItemTemplateList
        {
            get
            {
                return itemTemplateList;
            }
        }

        public IDictionary<int, ItemInfo> NewPieceCardDict
        {
            get { return m_NewPieceCardDict; }
            // Replacing the dictionary also changes what updateItem clears and fills next time.
            set { m_NewPieceCardDict = value; }
        }

        public IDictionary<int, int> ItemCountList
        {
            get {
                return itemCountList;
            }

        }

        /// <summary>
        /// Looks up by template tableId. A template never received and one deleted both give 0.
        /// </summary>
        public int GetItemCount(int nTemplateID)
        {
            if (itemCountList.ContainsKey(nTemplateID))
            {
                return itemCountList[nTemplateID];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The live list rebuilt by LoadLikeItem, in file order.
        /// </summary>
        public List<BaseItem> WarTemplateList
        {
            get { return warTemplateList; }
        }

        //教将道具信息
        Dictionary<int, List<int>> m_DicTreasurePiece = new Dictionary<int, List<int>>();

        /// <summary>
        /// m_DicTreasurePiece maps a card id (the template's "Man" value) to the tableIds of every
        /// template carrying that card id. An unknown card gives a new empty list, so callers can
        /// iterate without a null check.
        /// </summary>
        public List<int> GetTreasurePieceInfo(int id)
        {
            if (m_DicTreasurePiece.ContainsKey(id))
            {
                return m_DicTreasurePiece[id];
            }
            else
            {
                return new List<int>();
            }
        }

        /// <summary>
        /// Registers every loaded template, whatever its type. A template loaded twice is listed
        /// twice for its card.
        /// </summary>
        void AddTreasurePieceInfo(BaseItem item)
        {
            if (m_DicTreasurePiece.ContainsKey(item.cardId))
            {
                m_DicTreasurePiece[item.cardId].Add(item.tableId);
            }
            else
            {
                List<int> list = new List<int>();
                list.Add(item.tableId);
                m_DicTreasurePiece[item.cardId] = list;
            }
        }

        /// <summary>
        /// True as soon as one template linked to the card is owned with a non-zero count; a card
        /// with no linked templates gives false.
        /// </summary>
        public bool IsPlayerHavePiece(int id)
        {
            List<int> temp = GetTreasurePieceInfo(id);
            for (int i = 0; i < temp.Count; ++i)
            {
                if (getItem(temp[i]) != null)
                {
                    if (getItem(temp[i]).getCount() != 0)
                        return true;
                }
            }
            return false;
        }

        //判断该卡是否拥有某碎片
        public bool IsPlayerHavePiece(int id, int iPieceID)
        {
            // Checks only the template table, not the player's items: true whenever the piece
            // template is linked to the card, even if the player holds none.
            List<int> temp = GetTreasurePieceInfo(id);
            return temp.Contains(iPieceID);
        }

        /// <summary>
        /// Every linked template must be owned with a non-zero count. A card with no linked
        /// templates passes the loop untouched and gives true.
        /// </summary>
        public bool IsPlayerHaveAllPiece(int id)
        {
            List<int> temp = GetTreasurePieceInfo(id);
            for (int i = 0; i < temp.Count; ++i)
            {
                if (getItem(temp[i]) == null)
                {
                    return false;
                }
                else
                {
                    if (getItem(temp[i]) != null)
                    {
                        if (getItem(temp[i]).getCount() == 0)
                            return false;
                    }
                }
            }
            return true;
        }

        public static ItemManager getInstance()
        {
            // The same object for every caller.
            return sItemManager;
        }

        /// <summary>离开游戏: the player's items and their counts go; the tables stay.</summary>
        public void LeaveGame()
        {
            // The rebuild afterward empties the three display lists and resets
            // BWarcraftPieceProduce, because itemList is now empty.
            itemList.Clear();
            itemCountList.Clear();
            DividePropByItemType();
        }


        /// <summary>
        /// 从模板表中读取道具模板信息
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns>物品模板</returns>
        public BaseItem getItemTemplate(int id)
        {
            // An unknown id logs an error and returns null. addItem and updateItem store that null
            // as the item's template.
            if (!itemTemplateList.ContainsKey(id))
            {
                UIDebug.LogError("like item do not find item info id :" + id);
                return null;
            }

            return itemTemplateList[id];
        }


        /// <summary>
        /// 得到玩家拥有的道具
        /// </summary>
        /// <param name="id">物品ID</param>
        /// <returns>拥有的道具，不存在时，返回null</returns>
        public ItemInfo getItem(int id)
        {
            // Owned items only; a template the player never received gives null, not an empty
            // item.
            if (!itemList.ContainsKey(id))
            {
                return null;
            }

            return itemList[id];
        }

        public ItemInfo getBattleStoryItem()
        {
            // getItemList already drops zero counts, so the count test here repeats that filter.
            // The first DP_PVPOrder item in dictionary order wins.
            List<ItemInfo> tempItemList = getItemList(ItemType.Like_UseProp);
            foreach(ItemInfo item in tempItemList)
            {
                if (item.getItem().goodsType == GoodsType.DP_PVPOrder && item.getCount() > 0)
                {
                    return item;
                }
            }
            return null;
        }

        public ItemInfo getRefreshItem()
        {
            // Same search as getBattleStoryItem, for the first owned DP_SecretRefresh item.
            List<ItemInfo> tempItemList = getItemList(ItemType.Like_UseProp);
            foreach (ItemInfo item in tempItemList)
            {
                if (item.getItem().goodsType == GoodsType.DP_SecretRefresh && item.getCount() > 0)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 得到玩家拥有的指定类型的道具
        /// </summary>
        /// <param name="itemType">道具类型</param>
        /// <returns>玩家拥有的相应类型的道具列表</returns>
        public List<ItemInfo> getItemList(ItemType itemType)
        {
            // Only items with a count above zero are returned, in itemList's enumeration order.
            // The result is a new list, so changing it does not touch itemList.
            List<ItemInfo> tempItemList = new List<ItemInfo>();
            foreach (ItemInfo item in this.itemList.Values)
            {
                if (item.getItemType() == itemType && item.getCount() > 0)
                {
                    tempItemList.Add(item);
                }
            }
            UIDebug.LogWarning("指定类型的道具数量 == " + tempItemList.Count);
            return tempItemList;
        }

        /// <summary>
        /// 得到玩家拥有的指定类型的道具
        /// </summary>
        /// <param name="itemType">道具类型</param>
        /// <returns>玩家拥有的相应类型的道具列表</returns>
        public List<ItemInfo> getItemList(ItemType itemType, GoodsType goodstype)
        {
            // Unlike the single-type overload, this one keeps items with a count of 0.
            List<ItemInfo> tempItemList = new List<ItemInfo>();
            foreach (ItemInfo item in this.itemList.Values)
            {
                if (item.getItemType() == itemType && item.getItem().goodsType == goodstype)
                {
                    tempItemList.Add(item);
                }
            }
            return tempItemList;
        }

        
        /// <summary>
        /// 接收道具列表
        /// </summary>
        /// <param name="info">道具列表消息</param>
        public void receiveMsg(LikePropListResponseInfo info)
        {

            // Null or empty id or count lists end here, so a full-refresh message with no items
            // clears nothing.
            if (info == null || info.idlist == null || info.numlist == null || info.idlist.Length <= 0 || info.numlist.Length <= 0)
            {
                return;
            }

            // Clearing has to happen first, so that a full refresh (doType 4) replaces a category
            // instead of merging into it.
            receiveItemBefore(info);


            // doType 4 and 2 both add. 4 has already cleared its category in receiveItemBefore.
            // Other doType values change nothing.
            if (info.doType == 4 || info.doType == 2)
            {
                addItem(info);
            }
            else if (info.doType == 3)
            {
                delItem(info);
            }
            else if (info.doType == 1)
            {
                updateItem(info);
            }
        }

        private void receiveItemBefore(LikePropListResponseInfo info)
        {
            // Only a full refresh clears anything. propType picks the category; values outside 0
            // to 6 clear nothing.
            if (info.doType != 4)
            {
                return;
            }
            // propType 0 empties the whole itemList without a rebuild; addItem, which always
            // follows for doType 4, rebuilds afterward. itemCountList keeps its old counts.
            if (info.propType == 0)
            {
                //全部
                itemList.Clear();
            }
            else if (info.propType == 2)
            {
                //装备碎片
                clearItem(ItemType.ItemType_EquipPiece);
            }
            else if (info.propType == 1)
            {
                //侠客碎片  
                clearItem(ItemType.ItemType_RolePiece);
            }
            else if (info.propType == 3)
            {
                //复活道具
                clearItem(ItemType.ItemType_Relive);
            }
            else if (info.propType == 4)
            {
                //战法道具
                clearItem(ItemType.ItemType_War);
            }
            else if (info.propType == 5)
            {
                //使用道具     
                clearItem(ItemType.Like_UseProp);
            }
            else if (info.propType == 6)
            {
                //战法碎片     
                clearItem(ItemType.ItemType_WarcraftPiece);
            }
        }

        /// <summary>
        /// Keys are collected first and removed in a second loop, because removing from a
        /// dictionary while enumerating its Values throws.
        /// </summary>
        private void clearItem(ItemType itemType)
        {
            List<int> lirDelKey = new List<int>();
            foreach (ItemInfo item in this.itemList.Values)
            {
                if (item.getItemType() == itemType)
                {
                    lirDelKey.Add(item.getId());
                }
            }

            foreach (int index in lirDelKey)
            {
                this.itemList.Remove(index);
            }
            // Rebuilds right away so the display lists never point at removed items.
            DividePropByItemType();
        }

        /// <summary>
        /// 增加道具
        /// </summary>
        /// <param name="info">道具列表消息</param>
        private void addItem(LikePropListResponseInfo info)
        {
            // Walks the id and count lists in step and stops at the shorter one. For
            // ids=[101,102,103] and nums=[5,2], only 101 and 102 are handled.
            for (int i = 0; i < info.idlist.Length && i < info.numlist.Length; i ++)
            {
                ItemInfo item = new ItemInfo();
                item.setId(info.idlist[i]);
                item.setCount(info.numlist[i]);               
                // The template is attached even when the lookup fails, so a new item may carry a
                // null template.
                item.setItem(getItemTemplate(info.idlist[i]));
                if (!itemList.ContainsKey(info.idlist[i]))
                {
				    UnityEngine.Debug.LogError ("@@@@"+info.propType+":::"+info.idlist[i]);
                    itemList.Add(info.idlist[i], item);
                    // The count table takes the added item's count, also over the count a full
                    // refresh left from before. A later add for an id already in itemList changes
                    // only that entry's count.
                    itemCountList[item.getItem().tableId] = info.numlist[i] + 0;
                }
                else
                {                   
                    // For an id already held, the incoming number replaces the count; it is not
                    // added to the old count. An existing 3 plus a message saying 5 leaves 5.
                    ItemInfo ifNew = itemList[info.idlist[i]];
                    if (ifNew != null)
                    {
                        ifNew.setCount(info.numlist[i]);
                    }
                }
            }
            // The rebuild runs once after the whole batch rather than once per item.
            DividePropByItemType();
            // propType 4 and 6 are the war item and warcraft piece categories, so warcraft count
            // listeners hear of it only for those.
            if (info.propType == 4 || info.propType == 6)
            {
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_WarcraftCountChange);
            }
        }

        /// <summary>
        /// Ids the player does not hold are skipped. numlist is read only to bound the loop, so
        /// each id pairs with a count that goes unused.
        /// </summary>
        public void delItem(LikePropListResponseInfo info)
        {
            for (int i = 0; i < info.idlist.Length && i < info.numlist.Length; i++)
            {
                if (itemList.ContainsKey(info.idlist[i]))
                {
                    ItemInfo ifNew = itemList[info.idlist[i]];
                    // The count entry is zeroed, not removed, so GetItemCount gives 0 for the
                    // template afterward.
                    if (itemCountList.ContainsKey(ifNew.getItem().tableId))
                    {
                        itemCountList[ifNew.getItem().tableId] = 0;
                    }

                    itemList.Remove(info.idlist[i]);
                }               
            }
            DividePropByItemType();
        }


        /// <summary>
        /// 修改道具数量
        /// </summary>
        /// <param name="info">道具列表消息</param>
        private void updateItem(LikePropListResponseInfo info)
        {
            // Cleared first, so after this call it holds only the role pieces from this message.
            NewPieceCardDict.Clear();
            for (int i = 0; i < info.idlist.Length && i < info.numlist.Length; i++)
            {
                // An id not yet held is created here with no count set until the setCount below,
                // then stored in itemList.
                ItemInfo item = getItem(info.idlist[i]);
                if (item == null)
                {
                    item = new ItemInfo();
                    item.setId(info.idlist[i]);
                    item.setItem(getItemTemplate(info.idlist[i]));
                    UnityEngine.Debug.LogError("@@updateItem@@"+info.propType+":::"+info.idlist[i]);
                    itemList.Add(info.idlist[i], item);
                }
                // Only role-piece items go into NewPieceCardDict. Any other item takes the else
                // branch and logs an error, but its count is still updated below.
                if (item.getItem() != null && item.getItem().itemType == ItemType.ItemType_RolePiece)
                {
                    NewPieceCardDict.Add(item.getId(), item);
                }
                else
                {
                    UIDebug.LogError("updateItem:::::item do not find id is " + info.idlist[i]);
                }

                // The message gives the new absolute count, not a change to it.
                item.setCount(info.numlist[i]);

                // Makes sure the key exists before it is assigned; the assignment alone would add
                // it too.
                if (!itemCountList.ContainsKey(item.getItem().tableId))
                {
                    itemCountList.Add(item.getItem().tableId,0);
                }
                itemCountList[item.getItem().tableId] = info.numlist[i];
            }
            // The two award events are sent only when this message touched at least one role
            // piece, and before the display lists are rebuilt.
            if (NewPieceCardDict.Count > 0)
            {
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_BossPointAward);
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayerGradeUpReceiveAward);
            }
            DividePropByItemType();

            // Same category rule as in addItem: only war items and warcraft pieces raise the
            // count-change event.
            if (info.propType == 4 || info.propType == 6)
            {
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_WarcraftCountChange);
            }
        }

        /// <summary>
        /// Rebuilds all three display lists from itemList in its enumeration order. Unlike
        /// getItemList, it keeps items with a count of 0. Relive items share the use-prop list with
        /// Like_UseProp items. Role and equip pieces go into none of the lists.
        /// </summary>
        private void DividePropByItemType()
        {
            mWarcraftPieceSortItemList.Clear();
            mWarSortItemList.Clear();
            mUsePropSortItemList.Clear();
            // Reset before the scan, so the flag is true only if a piece qualifies in the current
            // itemList.
            BWarcraftPieceProduce = false;
            foreach (ItemInfo item in itemList.Values)
            {
                if (item.getItemType() == ItemType.ItemType_WarcraftPiece)
                {
                    mWarcraftPieceSortItemList.Add(item);
                    // For example, a piece with count 10 and NeedPieceNum 10 qualifies, and one
                    // with 9 does not.
                    if (item.getCount() >= item.getItem().NeedPieceNum)
                    {
                        BWarcraftPieceProduce = true;
                    }
                }
                else if (item.getItemType() == ItemType.ItemType_War)
                {
                    mWarSortItemList.Add(item);
                }
                else if (item.getItemType() == ItemType.Like_UseProp)
                {
                    mUsePropSortItemList.Add(item);
                }
                else if (item.getItemType() == ItemType.ItemType_Relive)
                {
                    mUsePropSortItemList.Add(item);
                }
            }
        }

        #region 排序显示
        /// <summary>
        /// 觉醒状态
        /// </summary>
        /// <param name="bState"></param>
        public void SetWarcraftPieceProduceState(bool bState)
        {
            // Kept apart from BWarcraftPieceProduce; the rebuild never changes this value.
            m_bWarcraftPieceState = bState;
        }

        public bool GetWarcraftPieceProduceState()
        {
            return m_bWarcraftPieceState;
        }

        /// <summary>
        /// Rewritten on every rebuild, so a value set from outside lasts only until the next item
        /// change.
        /// </summary>
        public bool BWarcraftPieceProduce
        {
            get { return m_bWarcraftPieceProduce; }
            set { m_bWarcraftPieceProduce = value; }
        }

        #endregion

        #region 道具使用请求
        /// <summary>
        /// 道具使用
        /// </summary>
        /// <param name="itemInfo"></param>
        public void UseItemLogic(ItemInfo itemInfo)
        {
            // Null items and items with no count left are ignored without any message.
            if (itemInfo == null || itemInfo.getCount() <= 0)
            {
                return;
            }
            #region 消耗判定
            // Each cost entry is read as [required count, item id]: an entry {3, 2001} needs at
            // least 3 of owned item 2001. The first shortfall shows an error naming the template
            // and stops before any request.
            List<int[]> costlist = itemInfo.getItem().UseCostList;
            if (costlist.Count>0)
            {
                foreach (var itemCost in costlist)
                {
                    ItemInfo costItem = ItemManager.getInstance().getItem(itemCost[1]);
                    if (costItem == null || costItem.getCount() < itemCost[0])
                    {
                        BaseItem cItem = ItemManager.getInstance().getItemTemplate(itemCost[1]);
                        //没找到道具，或者道具数量不够
                        //需要{0}个{1}道具如何如何
                        UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.NeedSomething, new string[] { itemCost[0].ToString(), cItem.name }), DialogType.Error);
                        return;
                    }
                }
            }
            #endregion

            // Each branch below either blocks the use with an error dialog or sends the request;
            // at most one request is sent per call.
            if (itemInfo.getItem().goodsType == GoodsType.DP_PVPOrder)
            {
                //战报最多10个。
                if (CharacterManager.GetInst().GetCharacterInfo().BattleStoryOveCount >= 10)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.WuDouIsFull, DialogType.Error);
                    return;
                }
                RequestUseItem(itemInfo);
            }
            else if (itemInfo.getItem().goodsType == GoodsType.DP_BPOrder)
            {//军号最多15个
                // Same pattern for DP_BPOrder, with a cap of 15 on the character's remaining
                // treasure-grab times.
                if (CharacterManager.GetInst().GetCharacterInfo().mTreasureGrabLeaveTimes >= 15)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.JunHaoIsFull, DialogType.Error);
                    return;
                }
                RequestUseItem(itemInfo);
            }
            else if (itemInfo.getItem().goodsType == GoodsType.DP_BossOrder)
            {//讨伐令
                // The boss order is refused while the newbie guide reports that entry as locked
                // under a task condition.
                var ret = NewhandLeadManager.GetInstance().IsLockUI(null, 1010116, LockTerm.Task);
                if (ret)
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ConditionOfUseBossOrder, DialogType.Error);
                }
                else
                {
                    RequestUseItem(itemInfo);
                }
            }
            else if (itemInfo.getItem().goodsType == GoodsType.DP_AvoidWarTime)
            {//免战牌
                // The AskAbout dialog is shown and the request is sent at once, without waiting
                // for the player's choice in that dialog.
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveAddNoFightTime, DialogType.AskAbout);
                RequestUseItem(itemInfo);
                return;
            }
            else
            {
                RequestUseItem(itemInfo);
            }
            
        }

        private void OnSelectDialog(int index, SelectType selectType)
        {
            // Any dialog can raise this callback, so it acts only for the stored index. It
            // unregisters itself so it fires once, and sends the request only when the player
            // chose Enter.
            if (index == mDialogIndex)
            {
                UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnSelectDialog);
                if (selectType == SelectType.Enter)
                {
                    RequestUseItem(mUseItem);
                }
            }
        }

        /// <summary>
        /// 道具使用请求请求
        /// </summary>
        /// <param name="itemInfo"></param>
        public void RequestUseItem(ItemInfo itemInfo)
        {
            // Packs the item id with the login user name and key into the request dictionary and
            // sends it under operation code 29. The reply arrives later through OnUseItemBack.
            Dictionary<byte, object> reqDict = new Dictionary<byte, object>();
            UsePropRequestInfo reqInfo = new UsePropRequestInfo(itemInfo.getId(),SanGuoLogin.UserName,SanGuoLogin.SSECRET_KEY);
            reqInfo.ToDictionary(ref reqDict);
            SanGuoClient.GetActiveInst().Request(29, reqDict);
        }
        /// <summary>
        /// 道具请求回复
        /// </summary>
        /// <param name="reqInfo"></param>
        public void OnUseItemBack(UsePropRequestInfo reqInfo)
        {

            // The template is looked up by the id echoed in the reply; goodsType decides how the
            // reply is shown.
            BaseItem item = getItemTemplate(reqInfo.UsePropID);
            if (item.goodsType == GoodsType.DP_SanguoJiang || item.goodsType == GoodsType.DP_GiftPeck)
            {
                List<DialogAwardInfo> dgAwards = new List<DialogAwardInfo>();
                // The three reply arrays are read in parallel and bounded by GetType's length. A
                // missing array means no awards, which ends in the GetNoThing error.
                if (reqInfo.GetType != null && reqInfo.GetID != null && reqInfo.GetNum != null)
                {
                    for (int i = 0; i < reqInfo.GetType.Length; i++)
                    {
                        dgAwards.Add(new DialogAwardInfo((AwardType)reqInfo.GetType[i], Convert.ToInt32(reqInfo.GetID[i]), reqInfo.GetNum[i], reqInfo.cardWeiyiID));
                    }
                }
                if (dgAwards.Count > 0)
                {
                    // The award dialog gets an empty message and shows the list built above.
                    UIPopupErrorManager.GetInst().ShowClientError("", DialogType.Award, null, null, dgAwards);
                }
                else
                {
                    UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.GetNoThing, DialogType.Error);
                }
            }
            else if (item.goodsType == GoodsType.DP_BossOrder)
            {
                // Only the first returned id is kept, as the boss to open if the player confirms.
                mBossID = reqInfo.GetID[0].ToString();
                // The returned dialog index is stored before the callback is registered, so
                // OnDialogSelectBoss can match its own dialog.
                mDialogBossIndex = UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GetNewGuiCard), DialogType.AskAbout);
                UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelectBoss);
            }
        }

        private void OnDialogSelectBoss(int index, SelectType selectType)
        {
            // Filters out other dialogs, unregisters after its own dialog closes, and opens the
            // boss screen only for Enter. The boss screen is told to return to the item bag.
            if (index == mDialogBossIndex)
            {
                UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelectBoss);
                if (selectType == SelectType.Enter)
                {
                    BIBossInfo boss = BossInvadeManager.GetInstance().GetBossInfo(mBossID);
                    if (boss != null)
                    {
                        UIBossInvadeReady.m_BackToGameUIType = GameUIType.ItemBag;
                        UIManager.GetIns().ShowUI(GameUIType.BossInvade, boss);
                    }
                    else
                    {
                        // A boss id the boss manager does not know is shown in the error text
                        // instead of opening the screen.
                        UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GuiCardIsNotExit, new string[] { mBossID }), DialogType.Error);
                    }
                }
            }
        }


        #endregion

        #region 道具分页数据
        //单页显示数量
        ///因为不知道需要做到多好 因此最简单的处理方式就是把你要显示的数据列表计算出来 如果它的总数量够大 你就传到简单列表就行了 如果不够大 就显示分页列表
        public int UsePropSortItemCount
        {
            // These counts come from the lists as last rebuilt, so they include zero-count items
            // kept by DividePropByItemType.
            get { return mUsePropSortItemList.Count; }
        }

        public int WarSortItemItemCount
        {
            get { return mWarSortItemList.Count; }
        }

        public int WarcraftPieceSortItemItemCount
        {
            get { return mWarcraftPieceSortItemList.Count; }
        }
        

        /// <summary>
        /// Public and live: the paging methods slice it, and any rebuild replaces its contents.
        /// </summary>
        public List<ItemInfo> mUsePropSortItemList = new List<ItemInfo>();

        public List<ItemInfo> mWarSortItemList = new List<ItemInfo>();

        public List<ItemInfo> mWarcraftPieceSortItemList = new List<ItemInfo>();

        /// <summary>
        /// Only the warcraft-piece type is reordered; the war and use-prop types change nothing.
        /// Pieces that can be produced come first and the rest follow, each group in getItemList
        /// order. Because getItemList drops zero counts, those pieces leave the list. For counts
        /// 5/10, 12/10 and 0/10 the result is the 12/10 piece and then the 5/10 piece.
        /// </summary>
        public void CreatUsePropSortList(ItemType type)
        {
            if (type == ItemType.ItemType_War)
            {
                
            }
            else if (type == ItemType.Like_UseProp)
            {
               
            }
            else if (type == ItemType.ItemType_WarcraftPiece)
            {
                mWarcraftPieceSortItemList.Clear();
                List<ItemInfo> tempTypeItemList = new List<ItemInfo>();
                List<ItemInfo> tempWarcraftInfo = getItemList(ItemType.ItemType_WarcraftPiece);
                for (int i = 0; i < tempWarcraftInfo.Count; ++i)
                {
                    ItemInfo temp = tempWarcraftInfo[i];
                    if (temp.getCount() < temp.getItem().NeedPieceNum)
                    {
                        tempTypeItemList.Add(temp);
                    }
                    else
                    {
                        mWarcraftPieceSortItemList.Add(tempWarcraftInfo[i]);
                    }
                }
                mWarcraftPieceSortItemList.AddRange(tempTypeItemList);
            }
        }

        /// <summary>
        /// Pages start at 1, and page 0 gives an empty list. With a page size of 8 and 19 items,
        /// page 3 starts at 16 and shrinks its length to 3. Page 4 would start at 24 and get a
        /// length of -5, which gives an empty list.
        /// </summary>
        public List<ItemInfo> GetUsePropPageItemList(int page)
        {
            if (page == 0)
            {
                return new List<ItemInfo>();
            }

            int nBegin = (page - 1) * SanGuo.Common.GameCommonData.ITEMCOUNT_PERPAGE;
            int nEnd = SanGuo.Common.GameCommonData.ITEMCOUNT_PERPAGE;

            if (UsePropSortItemCount - nBegin < nEnd)
            {
                nEnd = UsePropSortItemCount - nBegin;
            }
            // Catches negative pages, whose start is below 0, and pages past the end, whose length
            // is 0 or less, before GetRange could throw.
            if (nBegin < 0 || nEnd <= 0)
            {
                return new List<ItemInfo>();
            }

            return mUsePropSortItemList.GetRange(nBegin, nEnd);
        }


        /// <summary>
        /// 获取战法单页数据
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public List<ItemInfo> GetWarPageItemList(int page)
        {
            // Same paging as GetUsePropPageItemList, applied to the war item list.
            if (page == 0)
            {
                return new List<ItemInfo>();
            }

            int nBegin = (page - 1) * SanGuo.Common.GameCommonData.ITEMCOUNT_PERPAGE;
            int nEnd = SanGuo.Common.GameCommonData.ITEMCOUNT_PERPAGE;

            if (WarSortItemItemCount - nBegin < nEnd)
            {
                nEnd = WarSortItemItemCount - nBegin;
            }
            if (nBegin < 0 || nEnd <= 0)
            {
                return new List<ItemInfo>();
            }

            return mWarSortItemList.GetRange(nBegin, nEnd);
        }

        /// <summary>
        /// Same paging over the warcraft-piece list. Call CreatUsePropSortList first to get
        /// producible pieces on the early pages; any rebuild puts them back in dictionary order.
        /// </summary>
        public List<ItemInfo> GetWarcraftPiecePageItemList(int page)
        {
            if (page == 0)
            {
                return new List<ItemInfo>();
            }

            int nBegin = (page - 1) * SanGuo.Common.GameCommonData.ITEMCOUNT_PERPAGE;
            int nEnd = SanGuo.Common.GameCommonData.ITEMCOUNT_PERPAGE;

            if (WarcraftPieceSortItemItemCount - nBegin < nEnd)
            {
                nEnd = WarcraftPieceSortItemItemCount - nBegin;
            }
            if (nBegin < 0 || nEnd <= 0)
            {
                return new List<ItemInfo>();
            }

            return mWarcraftPieceSortItemList.GetRange(nBegin, nEnd);
        }
        #endregion

        #region 加载道具的静态数据
        /// <summary>
        /// 加载随机道具的静态模板数据
        /// </summary>
        /// <param name="strFileName">文件名</param>
        public void LoadLikeItem(string strFileName)
        {
            // Only the war list and the piece links start over; itemTemplateList keeps earlier
            // templates, and a repeated id keeps its first template.
            warTemplateList.Clear();
            m_DicTreasurePiece.Clear();
            XmlNode item = ReadXml(strFileName);
            // Each child of the XML root is one item record. Its children are matched by element
            // name, and names not listed are ignored.
            while (item != null)
            {
                XmlNode node = item.FirstChild;
                BaseItem mTmpItem = new BaseItem();
                while (node != null)
                {
                    switch (node.Name)
                    {
                        case "ID":   //ID
                            mTmpItem.tableId = Convert.ToInt32(node.InnerText);
                            break;
                        case "Name":
                            mTmpItem.name = Convert.ToString(node.InnerText);
                            break;
                        case "Describe":
                            mTmpItem.sDes = Convert.ToString(node.InnerText);
                            break;
                        case "Sale":
                            mTmpItem.price = Convert.ToInt32(node.InnerText);
                            break;
                        case "Man":
                            mTmpItem.cardId = Convert.ToInt32(node.InnerText);
                            break;
                        case "Type":
                            // The numeric Type text is cast straight to ItemType.
                            mTmpItem.itemType = (ItemType)Convert.ToInt32(node.InnerText);
                            break;
                        case "GetWay":
                            mTmpItem.sGetDesc = Convert.ToString(node.InnerText);
                            break;
                        case "ImageID":
                            mTmpItem.nImage = Convert.ToInt32(node.InnerText);
                            break;
                        case "NeedNum":
                            mTmpItem.NeedPieceNum = Convert.ToInt32(node.InnerText);
                            break;                        
                    }
                    node = node.NextSibling;
                }

                //只存储道具模板ID没有相同的值
                if (!itemTemplateList.ContainsKey(mTmpItem.tableId))
                {
                    itemTemplateList.Add(mTmpItem.tableId, mTmpItem);
                }
                // Runs even for a duplicate id, so the piece links can hold a template that
                // itemTemplateList did not keep.
                AddTreasurePieceInfo(mTmpItem);

                //初始化战法模板的表
                if (mTmpItem.itemType == ItemType.ItemType_War)
                {
                    // War templates get their warcraft type from WarcraftManager by tableId, so
                    // that manager must be ready before this load.
                    mTmpItem.warcraftType = WarcraftManager.GetInst().GetWarcraftType(mTmpItem.tableId);
                    warTemplateList.Add(mTmpItem);
                }
                item = item.NextSibling;
            }
        }

        /// <summary>
        /// 加载游戏使用道具数据
        /// </summary>
        /// <param name="strFileName">文件名</param>
        public void LoadItemUseInfo(string strFileName)
        {
            XmlNode item = ReadXml(strFileName);
            while (item != null)
            {
                XmlNode node = item.FirstChild;
                BaseItem mTmpItem = new BaseItem();
                // Every record from this table is a use prop, set before parsing so no element can
                // leave the type unset.
                mTmpItem.itemType = ItemType.Like_UseProp;
                while (node != null)
                {
                    switch (node.Name)
                    {
                        case "goodsID":   //ID
                            mTmpItem.tableId = Convert.ToInt32(node.InnerText);
                            break;
                        case "goodsName":
                            mTmpItem.name = Convert.ToString(node.InnerText);
                            break;
                        case "goodsContent":
                            mTmpItem.sDes = Convert.ToString(node.InnerText);
                            break;                      
                        case "goodsHeadID":
                            mTmpItem.nImage = Convert.ToInt32(node.InnerText);
                            break;
                        case "useType":
                            mTmpItem.nUseType = Convert.ToInt32(node.InnerText);
                            break;
                        case "costID":
                            mTmpItem.sUseCost = Convert.ToString(node.InnerText);
                            break;
                        case "itemType":
                            // Enum.Parse accepts either a GoodsType name or its number written as
                            // text; any other text throws.
                            mTmpItem.goodsType = (GoodsType)Enum.Parse(typeof(GoodsType), Convert.ToString(node.InnerText));
                            break;
                        case "randomRange":
                            // A comma-separated range is skipped, so randomRange keeps its default
                            // in that case.
                            if (!node.InnerText.Contains(','))
                            {
                                mTmpItem.randomRange = Convert.ToInt32(node.InnerText);
                            }
                            break;   
                    }
                    node = node.NextSibling;
                }                

                //只存储道具模板ID没有相同的值
                if (!itemTemplateList.ContainsKey(mTmpItem.tableId))
                {
                    itemTemplateList.Add(mTmpItem.tableId, mTmpItem);
                }
                else
                {
                    // An id already loaded, for example by LoadLikeItem, is merged through
                    // CopyGoods instead of being replaced, so that load order matters.
                    itemTemplateList[mTmpItem.tableId].CopyGoods(mTmpItem);
                }

                item = item.NextSibling;
            }
        }

        XmlNode ReadXml(string strFileName)
        {
            // Loads a TextAsset from Resources by path and parses its text. It returns the root's
            // first child, or null when the root has no children; callers walk the rest with
            // NextSibling.
            TextAsset textAsset = (TextAsset)Resources.Load(strFileName, typeof(TextAsset));
            XmlDocument doc = new XmlDocument();
            doc.Load(new System.IO.StringReader(textAsset.text));
            XmlNode root = doc.DocumentElement;
            XmlNode itemNode = root.FirstChild;
            return itemNode;
        }
        #endregion

        public void ShowAward(RewardAgreeRequest recReply)
        {
            // Only errorCode 0 shows awards, and the reward-state event goes out before the list
            // is checked, so listeners hear of it even when the list turns out empty.
            if (recReply.errorCode == 0)
            {
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_RewardStateChange);

                List<DialogAwardInfo> list = new List<DialogAwardInfo>();

                DialogAwardInfo dialogAwardInfo = null;

                if (recReply.nIDList.Length == 0)
                {
                    UIDebug.LogError("讨伐奖励长度为0！");
                    return;
                }

                // The id, type and value arrays are read in parallel by the id list's length; each
                // award also carries the reply's cardWeiyiID flag.
                for (int i = 0; i < recReply.nIDList.Length; i++)
                {
                    dialogAwardInfo = new DialogAwardInfo();
                    dialogAwardInfo.mID = recReply.nIDList[i];
                    dialogAwardInfo.mType = (AwardType)recReply.nTypeList[i];
                    dialogAwardInfo.mCount = recReply.nValueList[i];
                    dialogAwardInfo.m_bIsWeiyiID = recReply.cardWeiyiID;
                    list.Add(dialogAwardInfo);
                }
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.GetAwardSuccess), DialogType.Award, null, null, list, recReply.cardWeiyiID);
            }
            else
            {
                UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.DBErrorAwardUp, DialogType.Error);
            }
        }

        /// <summary>
        /// 单个道具的奖励列表
        /// </summary>
        private Dictionary<int, ItemRandomInfo> itemRandomList = new Dictionary<int, ItemRandomInfo>();

        /// <summary>
        /// Live access to the random-award table, keyed by its ID with the first record kept.
        /// GetRandomInfo returns null for an unknown id.
        /// </summary>
        public Dictionary<int, ItemRandomInfo> ItemRandomList
        {
            get { return itemRandomList; }
        }

        public ItemRandomInfo GetRandomInfo(int id)
        {
            if (ItemRandomList.ContainsKey(id))
            {
                return ItemRandomList[id];
            }
            return null;
        }

        /// <summary>
        /// 加载道具随机奖励静态模板
        /// </summary>
        /// <param name="filePath">文件名</param>
        public void LoadItemRandomTable(string filePath)
        {
            // Walks the records like the other loaders. Each ItemIDn text is split on commas, and
            // its second and third fields become the award id and count. For "x,3001,5" the award
            // gets id 3001 and count 5. Text containing '|' is skipped and leaves the award as it
            // was. Each TypeN number is cast to AwardType.
            XmlNode root = ReadXml(filePath);
            while (root != null)
            {
                XmlNode node = root.FirstChild;
                ItemRandomInfo item = new ItemRandomInfo();
                while (node != null)
                {
                    switch (node.Name)
                    {
                        case "ID":
                            item.ID = Convert.ToInt32(node.InnerText);
                            break;
                        case "Name":
                            item.Name = node.InnerText;
                            break;
                        case "IsIndependence":
                            int i = Convert.ToInt32(node.InnerText);
                            // Only the value 1 means independent; any other number gives false.
                            item.IsIndependence = i == 1 ? true : false;
                            break;
                        case "ItemID1":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo1.mID = long.Parse(str[1]);
                                item.awardInfo1.mCount = long.Parse(str[2]);
                            }

                            break;
                        case "Type1":
                            int t = Convert.ToInt32(node.InnerText);
                            AwardType type = (AwardType)t;
                            item.awardInfo1.mType = type;
                            break;
                        case "ItemID2":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo2.mID = long.Parse(str[1]);
                                item.awardInfo2.mCount = long.Parse(str[2]);
                            }
                            break;
                        case "Type2":
                            int t2 = Convert.ToInt32(node.InnerText);
                            AwardType type2 = (AwardType)t2;
                            item.awardInfo2.mType = type2;
                            break;
                        case "ItemID3":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo3.mID = long.Parse(str[1]);
                                item.awardInfo3.mCount = long.Parse(str[2]);
                            }

                            break;
                        case "Type3":

                            int t3 = Convert.ToInt32(node.InnerText);
                            AwardType type3 = (AwardType)t3;
                            item.awardInfo3.mType = type3;
                            break;
                        case "ItemID4":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo4.mID = long.Parse(str[1]);
                                item.awardInfo4.mCount = long.Parse(str[2]);
                            }
                            break;
                        case "Type4":
                            int t4 = Convert.ToInt32(node.InnerText);
                            AwardType type4 = (AwardType)t4;
                            item.awardInfo4.mType = type4;
                            break;
                        case "ItemID5":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo5.mID = long.Parse(str[1]);
                                item.awardInfo5.mCount = long.Parse(str[2]);
                            }
                            break;
                        case "Type5":
                            int t5 = Convert.ToInt32(node.InnerText);
                            AwardType type5 = (AwardType)t5;
                            item.awardInfo5.mType = type5;
                            break;
                        case "ItemID6":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo6.mID = long.Parse(str[1]);
                                item.awardInfo6.mCount = long.Parse(str[2]);
                            }
                            break;
                        case "Type6":
                            int t6 = Convert.ToInt32(node.InnerText);
                            AwardType type6 = (AwardType)t6;
                            item.awardInfo6.mType = type6;
                            break;
                        case "ItemID7":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo7.mID = long.Parse(str[1]);
                                item.awardInfo7.mCount = long.Parse(str[2]);
                            }
                            break;
                        case "Type7":
                            int t7 = Convert.ToInt32(node.InnerText);
                            AwardType type7 = (AwardType)t7;
                            item.awardInfo7.mType = type7;
                            break;
                        case "ItemID8":
                            if (!node.InnerText.Contains('|'))
                            {
                                string[] str = node.InnerText.Split(',');
                                item.awardInfo8.mID = long.Parse(str[1]);
                                item.awardInfo8.mCount = long.Parse(str[2]);
                            }
                            break;
                        case "Type8":
                            int t8 = Convert.ToInt32(node.InnerText);
                            AwardType type8 = (AwardType)t8;
                            item.awardInfo8.mType = type8;
                            break;
                    }

                    node = node.NextSibling;

                }
                // A repeated ID keeps the first record and drops the later one.
                if (!itemRandomList.ContainsKey(item.ID))
                {
                    itemRandomList.Add(item.ID, item);
                }

                root = root.NextSibling;
            }
        }
    }
}
