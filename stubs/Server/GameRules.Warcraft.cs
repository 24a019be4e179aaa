// Server stand-in, the war arts: the lineup's three war-art places (WarCardTroopInfo, read by
// TeamConfigManager.RefreshWarcraftInfo: each place's war art and how many the player holds), a war
// art made of its pieces (warCardComInfo: Data/LikeItem's NeedNum pieces make the war art their Man
// names) and war arts bought at UIBuyWarcraft's price of 10 gold each (BuyInfo).
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Item;
using CardGame.Enums;

namespace Server
{
    public partial class PlayerState
    {
        /// <summary>The war art (LikeItem id) in each of the lineup's three war-art places, 0 for none.</summary>
        public readonly int[] WarArts = new int[3];
    }

    public partial class GameRules
    {
        /// <summary>The gold one war art costs (UIBuyWarcraft's price).</summary>
        const int WarArtPrice = 10;

        static bool IsWarArt(int id)
        {
            return ItemKind(id) == (int)ItemType.ItemType_War;
        }

        /// <summary>The war arts of the places with the player's count of each.</summary>
        public void SendWarArts(GameSession s, PlayerState p)
        {
            List<IDNum> places = new List<IDNum>();
            lock (p) foreach (int id in p.WarArts) places.Add(new IDNum(id, id == 0 ? 0 : ItemCount(p, id)));
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new TroopWarCard(places, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.WarCardTroopInfo, r);
        }

        /// <summary>
        /// Puts a war art the player holds into a place (nWarcraftGridIdx); where it stood already,
        /// the two places change; an id below the places' count names a place, whose war art
        /// changes places with the target's (the fight start screens' drags). A request with no
        /// place (RequestWarcraftSwip's) gets the places as they are. An unknown war art or place:
        /// WarCardNoFind.
        /// </summary>
        [Op(OperationCode.WarCardTroopInfo)]
        void EquipWarArt(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            WarCardInfoRequest req = new WarCardInfoRequest(d);
            if (d.ContainsKey(2))
            {
                lock (p)
                {
                    int to = req.nWarcraftGridIdx, id = req.nWarcraftCardId;
                    bool place = id >= 0 && id < p.WarArts.Length;
                    if (to < 0 || to >= p.WarArts.Length || (!place && (!IsWarArt(id) || ItemCount(p, id) <= 0)))
                    {
                        SendError(s, ErrCodeEnum.WarCardNoFind);
                        return;
                    }
                    int from = place ? id : Array.IndexOf(p.WarArts, id), moving = place ? p.WarArts[id] : id;
                    if (from >= 0) p.WarArts[from] = p.WarArts[to];
                    p.WarArts[to] = moving;
                }
            }
            SendWarArts(s, p);
        }

        /// <summary>A war art made of its pieces: the piece's NeedNum of them (ItemNoFull with fewer); the answer tells the client it may combine again.</summary>
        [Op(OperationCode.warCardComInfo)]
        void ComposeWarArt(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            warCardComInfRequest req = new warCardComInfRequest(d);
            Dictionary<string, string> piece = Tables.Row("LikeItem", "ID", req.warCardPiece);
            int need = Int(piece, "NeedNum"), art = Int(piece, "Man");
            bool made = false;
            lock (p)
            {
                if (ItemKind(req.warCardPiece) == (int)ItemType.ItemType_WarcraftPiece && need > 0 && ItemCount(p, req.warCardPiece) >= need)
                {
                    p.Items[req.warCardPiece] -= need;
                    p.Items[art] = ItemCount(p, art) + 1;
                    made = true;
                }
            }
            if (made) SendItems(s, p, new[] { req.warCardPiece, art });
            else SendError(s, ErrCodeEnum.ItemNoFull);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new warCardComInfRequest(req.warCardPiece, req.flag, req.userName, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.warCardComInfo, r);
        }

        /// <summary>War arts bought (nBuyId, nCount) for WarArtPrice gold each: GoldLow without the gold, WarCardNoFind for what is no war art.</summary>
        [Op(OperationCode.BuyInfo)]
        void BuyWarArt(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            BuyRequestInfo req = new BuyRequestInfo(d);
            lock (p)
            {
                ErrCodeEnum refusal = ErrCodeEnum.NULL;
                if (!IsWarArt(req.nBuyId) || req.nCount < 1) refusal = ErrCodeEnum.WarCardNoFind;
                else if (p.Gold < (long)WarArtPrice * req.nCount) refusal = ErrCodeEnum.GoldLow;
                if (refusal != ErrCodeEnum.NULL)
                {
                    SendError(s, refusal);
                    return;
                }
                p.Gold -= (long)WarArtPrice * req.nCount;
                p.Items[req.nBuyId] = ItemCount(p, req.nBuyId) + req.nCount;
            }
            SendItems(s, p, new[] { req.nBuyId });
            SendProfile(s, p);
        }
    }
}
