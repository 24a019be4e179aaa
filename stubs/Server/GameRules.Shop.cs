// Server stand-in, the shop: hero draws (GamblingRole) at the draw table's prices (gacha), one card
// a draw from the pool's ItemOdds row; the gold shop (GoldShop): stamina and force refilled, bag and
// friend space, the month card; the prop shop (CPropShopBuy) by YanbaoShop and RoundPay, as many a
// day as the VIP level allows; the VIP gifts (VIPGiftBuy) by VIP; recharges (RMBtoGold) by
// RechargeInfo, credited only for a payment the billing stand-in holds. The player's VIP (gold
// recharged in all, gifts bought) goes out as VIPGetInfo, the day's counts as RoleDataDay.
using System;
using System.Collections.Generic;
using CardGame.Enums;

namespace Server
{
    public partial class PlayerState
    {
        /// <summary>The gold bought by recharges in all (the VIP level's measure) and the VIP gifts bought, bit n for VIP level n.</summary>
        public long GoldAll, VipRecord;
        /// <summary>Bag and friend space bought (five places each), the month card.</summary>
        public int BagBought, FriendBought;
        public bool MonthCard;
        /// <summary>The day of the counts below: stamina and force bought, prop shop goods bought by GoodsNumber.</summary>
        public DateTime ShopDay = DateTime.Today;
        public int ApBought, HpBought;
        public readonly Dictionary<int, int> PropBought = new Dictionary<int, int>();
    }

    public partial class GameRules
    {
        /// <summary>Bag and friend space is bought at most this many times (CharacterInfo.BuyBagMaxCount, BuyFriendMaxCount).</summary>
        const int SpaceBuyMax = 20;

        public readonly Billing Billing = new Billing();

        /// <summary>A new day clears the day's counts.</summary>
        static void NewDay(PlayerState p)
        {
            if (p.ShopDay == DateTime.Today) return;
            p.ShopDay = DateTime.Today;
            p.ApBought = p.HpBought = 0;
            p.PropBought.Clear();
        }

        /// <summary>The VIP level of the gold recharged: the highest level of VIP whose NeedYanbao it reaches, as VipManager.VipLevel.</summary>
        public static int VipLevel(PlayerState p)
        {
            int level = 0;
            foreach (Dictionary<string, string> row in Tables.Rows("VIP"))
                if (p.GoldAll >= Tables.Num(row, "NeedYanbao")) level = Math.Max(level, (int)Tables.Num(row, "VIPLV"));
            return level;
        }

        /// <summary>The day's role data: the prop shop goods bought ("number,count|..."), the stamina bought.</summary>
        public void SendDay(GameSession s, PlayerState p)
        {
            RoleDataDay day = new RoleDataDay();
            lock (p)
            {
                NewDay(p);
                day.buyAPNum = p.ApBought;
                List<string> record = new List<string>();
                foreach (KeyValuePair<int, int> bought in p.PropBought) record.Add(bought.Key + "," + bought.Value);
                day.propShopRecord = string.Join("|", record);
                day.ladderShopRecord = LadderRecord(p);
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            day.ToDictionary(new List<byte> { (byte)ERoleDataDayType.EReplyType_PropShop, (byte)ERoleDataDayType.EReplyType_BuyAPNum, (byte)ERoleDataDayType.EReplyType_LadderShop }, ref r);
            s.SendEvent((byte)OperationCode.RoleDataDay, r);
        }

        /// <summary>The player's VIP, keyed as the client's dispatch reads it: 0 the gold recharged in all, 1 the gifts bought.</summary>
        public void SendVip(GameSession s, PlayerState p)
        {
            lock (p) s.SendEvent((byte)OperationCode.VIPGetInfo, new Dictionary<byte, object> { { 0, p.GoldAll }, { 1, p.VipRecord } });
        }

        /// <summary>
        /// A draw of one or ten heroes (draw id 10001 or 10002) for the gold of gacha's row of that
        /// many, each card drawn from the pool's ItemOdds row (10001). The cards go to the bag before
        /// the reply names them. Friend and soul draws are refused: the stand-in keeps no such points.
        /// </summary>
        [Op(OperationCode.GamblingRole)]
        void GamblingRole(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            GamblingRoleRequest req = new GamblingRoleRequest(d);
            int times = req.nGambleId % 10 == 2 ? 10 : 1;
            long pool = req.nGambleId - req.nGambleId % 10 + 1;
            Dictionary<string, string> price = Tables.Rows("gacha").Find(r => Tables.Num(r, "Paytype") == (int)RewardManager.EJiangType.TypeGold && Tables.Num(r, "Times") == times);
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            Gains gains = new Gains { Profile = true };
            lock (p)
            {
                if (req.nGambleId / 10000 == 2) refusal = ErrCodeEnum.FriendPointLow;
                else if (req.nGambleId / 10000 == 3) refusal = ErrCodeEnum.BossSoulLow;
                else if (req.nGambleId / 10000 != 1 || price == null || OddsAwards(pool).Count == 0) refusal = ErrCodeEnum.GamblingRoleTableError;
                else if (p.Gold < Tables.Num(price, "PayNum")) refusal = ErrCodeEnum.HaveNoEnoughYuanBao;
                else if (HeroCount(p) + times > HeroBagMax(p)) refusal = ErrCodeEnum.BagMaxFull;
                else
                {
                    p.Gold -= (long)Tables.Num(price, "PayNum");
                    for (int i = 0; i < times; i++)
                        foreach (long[] a in OddsAwards(pool)) Give(p, (AwardType)a[0], a[1], a[2], gains);
                }
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                SendError(s, refusal);
                return;
            }
            SendGains(s, p, gains);
            GamblingRoleRequest reply = new GamblingRoleRequest(req.nGambleId, req.userName, s.Account.Key);
            reply.vCardRid = gains.Cards.ConvertAll(c => c.Rid).ToArray();
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.GamblingRole, r);
        }

        /// <summary>
        /// The gold shop, by kind (GoldShopRequestInfo): 1 stamina refilled, at BuyConductPrice's
        /// price of the day's next buy (task 3) and as many times a day as the VIP level's power 2
        /// (VIPPower); 2 force refilled, at CharacterInfo.BuyHPNeedMoney's price; 3 bag space, 4
        /// friend space and 5 the month card at UIShop's price; 6 a task level's tries
        /// (GameRules.Task.cs). The reply comes before the profile, as the client counts the buy
        /// before the refresh shows it.
        /// </summary>
        [Op(OperationCode.GoldShop)]
        void GoldShop(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            GoldShopRequestInfo req = new GoldShopRequestInfo(d);
            if (req.nBuyType < 1 || req.nBuyType > 6) return;
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (p)
            {
                NewDay(p);
                long price = UIShop.GetBuyCost(UIShop.Prompt.Prompt_BagLimit);
                switch (req.nBuyType)
                {
                    case 1:
                        price = (long)Tables.Num(Tables.Row("BuyConductPrice", "TaskID", (long)CardTask.ENUM_CARD_TASK_TYPE.ENUM_CARD_TASK_TYPE_BUYAP), "BuyTime" + (p.ApBought + 1));
                        if (p.Ap >= p.MaxAp) refusal = ErrCodeEnum.PowerEnoughDontBuy;
                        else if (p.ApBought >= VipPowerNum(p, E_PowerType.BuyPhysicalPower)) refusal = ErrCodeEnum.BuyCountUseUp;
                        break;
                    case 2:
                        price = Math.Max(50, (p.HpBought + 1) / 2 * 50);
                        if (p.Hp >= p.MaxHp) refusal = ErrCodeEnum.EnergyEnoughDOntBuy;
                        break;
                    case 3:
                        if (p.BagBought >= SpaceBuyMax) refusal = ErrCodeEnum.YourBagIsMax;
                        break;
                    case 4:
                        if (p.FriendBought >= SpaceBuyMax) refusal = ErrCodeEnum.YourBuyFriendBagCapacityIsMax;
                        break;
                    case 5:
                        if (p.MonthCard) refusal = ErrCodeEnum.MonthCardFull;
                        break;
                    case 6:
                        price = TaskTriesPrice(p, req.nTaskId, ref refusal);
                        break;
                }
                if (refusal == ErrCodeEnum.NULL && p.Gold < price) refusal = ErrCodeEnum.HaveNoEnoughYuanBao;
                if (refusal == ErrCodeEnum.NULL)
                {
                    p.Gold -= price;
                    switch (req.nBuyType)
                    {
                        case 1: p.Ap = p.MaxAp; p.ApBought++; break;
                        case 2: p.Hp = p.MaxHp; p.HpBought++; break;
                        case 3: p.BagBought++; break;
                        case 4: p.FriendBought++; break;
                        case 5: p.MonthCard = true; break;
                        case 6: BuyTaskTries(p, req.nTaskId); break;
                    }
                }
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                SendError(s, refusal);
                return;
            }
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new GoldShopRequestInfo(req.userName, req.nBuyType, req.nTaskId, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.GoldShop, r);
            if (req.nBuyType == 1) SendDay(s, p);
            SendProfile(s, p);
        }

        /// <summary>How many times a day the player's VIP level lets him use a power (buy stamina, side-story tries): PowerNum1 of its VIPPower row of that power.</summary>
        static int VipPowerNum(PlayerState p, E_PowerType type)
        {
            int vip = VipLevel(p);
            Dictionary<string, string> power = Tables.Rows("VIPPower").Find(r => Tables.Num(r, "VIPLevel") == vip && Tables.Num(r, "PowerType") == (int)type);
            return (int)Tables.Num(power, "PowerNum1");
        }

        /// <summary>
        /// Buys itemCount of a prop shop row (YanbaoShop GoodsNumber itemIdx): SellNum each of its
        /// goods, at PropPrice, no more a day than VIPBuyTime gives the VIP level. The day's record
        /// and the goods go out before the reply, which the client shows in its award dialog.
        /// </summary>
        [Op(OperationCode.CPropShopBuy)]
        void PropShopBuy(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            PropShopBuyRequest req = new PropShopBuyRequest(d);
            Dictionary<string, string> row = Tables.Row("YanbaoShop", "GoodsNumber", req.itemIdx);
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            Gains gains = new Gains { Profile = true };
            lock (p)
            {
                NewDay(p);
                int bought;
                p.PropBought.TryGetValue(req.itemIdx, out bought);
                string[] limits = Tables.Text(row, "VIPBuyTime").Split('|');
                int vip = VipLevel(p);
                int limit = 0;
                if (vip < limits.Length) int.TryParse(limits[vip], out limit);
                long price = row == null ? 0 : PropPrice(row, bought, req.itemCount);
                if (row == null || req.itemCount <= 0) refusal = ErrCodeEnum.SelectLeastOne;
                else if (bought + req.itemCount > limit) refusal = ErrCodeEnum.HaveNoEnoughCount;
                else if (p.Gold < price) refusal = ErrCodeEnum.HaveNoEnoughYuanBao;
                else
                {
                    p.Gold -= price;
                    p.PropBought[req.itemIdx] = bought + req.itemCount;
                    Give(p, (AwardType)Tables.Num(row, "GoodsType"), (long)Tables.Num(row, "GoodsID"), (long)Tables.Num(row, "SellNum") * req.itemCount, gains);
                }
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                SendError(s, refusal);
                return;
            }
            SendDay(s, p);
            SendGains(s, p, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new PropShopBuyRequest(req.userName, req.itemIdx, req.itemCount, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.CPropShopBuy, r);
        }

        /// <summary>
        /// The gold of count more goods after the bought ones: RoundPay's price of each next buy (its
        /// last past its end), as CShopPriceInfo.GetPrice; without a RoundPay row, Price rising by
        /// PriceUp a buy, as UIItemShopProp counts it.
        /// </summary>
        static long PropPrice(Dictionary<string, string> row, int bought, int count)
        {
            Dictionary<string, string> round = Tables.Row("RoundPay", "ID", (long)Tables.Num(row, "GoodsNumber"));
            long price = 0;
            for (int i = 0; i < count; i++)
            {
                if (round == null) price += (long)(Tables.Num(row, "Price") + (bought + i) * Tables.Num(row, "PriceUp"));
                else price += (long)Tables.Num(round, round.ContainsKey("Price" + (bought + 1 + i)) ? "Price" + (bought + 1 + i) : "Price" + (round.Count - 1));
            }
            return price;
        }

        /// <summary>
        /// Buys the VIP gift of a level (resId): the level must be reached and the gift not bought
        /// before; its box (VIPBoxID) for VIPBoxPriceNow. The VIP record and the box go out before
        /// the reply.
        /// </summary>
        [Op(OperationCode.VIPGiftBuy)]
        void VipGiftBuy(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            VIPGiftBuyRequest req = new VIPGiftBuyRequest(d);
            Dictionary<string, string> row = Tables.Row("VIP", "VIPLV", req.resId);
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            Gains gains = new Gains { Profile = true };
            lock (p)
            {
                if (row == null || req.resId < 0 || req.resId > VipLevel(p)) refusal = ErrCodeEnum.VIPLow;
                else if ((p.VipRecord >> req.resId & 1) != 0) refusal = ErrCodeEnum.Buyed;
                else if (p.Gold < Tables.Num(row, "VIPBoxPriceNow")) refusal = ErrCodeEnum.HaveNoEnoughYuanBao;
                else
                {
                    p.Gold -= (long)Tables.Num(row, "VIPBoxPriceNow");
                    p.VipRecord |= 1L << req.resId;
                    Give(p, AwardType.UsedProp, (long)Tables.Num(row, "VIPBoxID"), 1, gains);
                }
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                SendError(s, refusal);
                return;
            }
            SendVip(s, p);
            SendGains(s, p, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new VIPGiftBuyRequest(req.userName, req.resId, 0, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.VIPGiftBuy, r);
        }

        /// <summary>
        /// A recharge of a RechargeInfo offer: credited only when the billing stand-in holds a
        /// payment of it (else HaveNoRecharge), with the offer's Gold and Give in gold and its Gold
        /// in VIP measure. The VIP and the profile go out before the reply.
        /// </summary>
        [Op(OperationCode.RMBtoGold)]
        void Recharge(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            RMBRequestInfo req = new RMBRequestInfo(d);
            Dictionary<string, string> row = Tables.Row("RechargeInfo", "ID", req.nId);
            if (row == null || !Billing.TakePayment(p.Account, req.nId))
            {
                SendError(s, row == null ? ErrCodeEnum.RMBTableError : ErrCodeEnum.HaveNoRecharge);
                return;
            }
            lock (p)
            {
                p.Gold += (long)(Tables.Num(row, "Gold") + Tables.Num(row, "Give"));
                p.GoldAll += (long)Tables.Num(row, "Gold");
            }
            SendVip(s, p);
            SendProfile(s, p);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new RMBRequestInfo(req.userName, req.nId, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.RMBtoGold, r);
        }
    }
}
