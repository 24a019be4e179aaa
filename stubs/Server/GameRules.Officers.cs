// Server stand-in, the officers screen: exploring with a hero (SearchCard) finds one of the pieces
// that OfficersExplore lists for him; a hero's heaven, earth and man pieces (items cardID*10 + 0, 1,
// 2, OfficersManger) combine into the card (CombinePiecesCard), and pieces of one kind change for one
// of another kind of the same hero (ChangePiecesCard). Pieces are items, the new card a card of the bag.
using System.Collections.Generic;
using CardGame.Enums;

namespace Server
{
    public partial class GameRules
    {
        /// <summary>Pieces of one kind a change takes for one of another: the fewest the piece tab lets a change start with (UIOfficersPieceGridItem.BoolIsCanClickButtonChange).</summary>
        const int PieceChangeCost = 4;

        static readonly ErrCodeEnum[] LackPiece = { ErrCodeEnum.LackPieceSky, ErrCodeEnum.LackPieceLand, ErrCodeEnum.LackPiecePerson };

        /// <summary>
        /// Explores with one of the player's heroes: one of the pieces OfficersExplore lists for his
        /// hero (heroID, any star) is drawn and given. A card not his, or a hero without rows, is
        /// refused (SearchCardTableError). The client names no cost, and none is taken.
        /// </summary>
        [Op(OperationCode.SearchCard)]
        void SearchCard(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            SearchCardRequestInfo req = new SearchCardRequestInfo(d);
            Gains gains = new Gains();
            lock (p)
            {
                OwnedCard card = p.Cards.Find(c => c.Rid == req.rid);
                List<Dictionary<string, string>> finds = Tables.Rows("OfficersExplore").FindAll(r => card != null && (long)Tables.Num(r, "heroID") / 10 == card.CardId / 10);
                if (finds.Count == 0)
                {
                    SendError(s, ErrCodeEnum.SearchCardTableError);
                    return;
                }
                Dictionary<string, string> find;
                lock (m_Random) find = finds[m_Random.Next(finds.Count)];
                Give(p, AwardType.CardChip, (long)Tables.Num(find, "chipID"), 1, gains);
            }
            SendGains(s, p, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            new SearchCardRequestInfo(req.userName, req.rid, s.Account.Key).ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.SearchCard, r);
        }

        /// <summary>
        /// Combines one heaven, one earth and one man piece of the card into the card. The first
        /// kind missing refuses it with its error (LackPieceSky, LackPieceLand, LackPiecePerson), as
        /// the piece tab checks them; a full hero bag with BagMaxFull. The new card reaches the bag
        /// before the answer, which the tab's show of the new card reads it by.
        /// </summary>
        [Op(OperationCode.CombinePiecesCard)]
        void CombinePiecesCard(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            CombinePiecesCardRequestInfo req = new CombinePiecesCardRequestInfo(d);
            CombinePiecesCardRequestInfo reply = new CombinePiecesCardRequestInfo(req.cardID, req.userName, s.Account.Key);
            Gains gains = new Gains();
            lock (p)
            {
                for (int k = 0; k < LackPiece.Length && reply.errorCode == 0; k++)
                    if (ItemCount(p, req.cardID * 10 + k) <= 0) reply.errorCode = (int)LackPiece[k];
                if (reply.errorCode == 0 && HeroCount(p) >= HeroBagMax(p)) reply.errorCode = (int)ErrCodeEnum.BagMaxFull;
                if (reply.errorCode == 0)
                {
                    for (int k = 0; k < LackPiece.Length; k++)
                    {
                        p.Items[req.cardID * 10 + k]--;
                        gains.Items.Add(req.cardID * 10 + k);
                    }
                    Give(p, AwardType.Card, req.cardID, 1, gains);
                    CountDone(p, RewardTypeByProperties.EAwd_Combine, 1);
                }
            }
            SendGains(s, p, gains);
            if (reply.errorCode == 0) SendRewardTimes(s, p);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.CombinePiecesCard, r);
        }

        /// <summary>
        /// Changes PieceChangeCost pieces of one kind for one of another kind of the same hero. Two
        /// ids that are not different pieces of one hero are refused (PieceNoFind), too few pieces
        /// with HaveNoEnoughConvert.
        /// </summary>
        [Op(OperationCode.ChangePiecesCard)]
        void ChangePiecesCard(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            ChangePiecesCardRequestInfo req = new ChangePiecesCardRequestInfo(d);
            ChangePiecesCardRequestInfo reply = new ChangePiecesCardRequestInfo(req.delPieceTID, req.getPieceTID, req.userName, s.Account.Key);
            Gains gains = new Gains();
            lock (p)
            {
                if (req.delPieceTID / 10 != req.getPieceTID / 10 || req.delPieceTID == req.getPieceTID || !IsHeroPiece(req.delPieceTID) || !IsHeroPiece(req.getPieceTID))
                    reply.errorCode = (int)ErrCodeEnum.PieceNoFind;
                else if (ItemCount(p, req.delPieceTID) < PieceChangeCost)
                    reply.errorCode = (int)ErrCodeEnum.HaveNoEnoughConvert;
                else
                {
                    p.Items[req.delPieceTID] -= PieceChangeCost;
                    gains.Items.Add(req.delPieceTID);
                    Give(p, AwardType.CardChip, req.getPieceTID, 1, gains);
                }
            }
            SendGains(s, p, gains);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            reply.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.ChangePiecesCard, r);
        }

        /// <summary>A hero's piece: an item of LikeItem of the kind ItemType_RolePiece.</summary>
        static bool IsHeroPiece(int id)
        {
            return ItemKind(id) == (int)Assets.Script.Item.ItemType.ItemType_RolePiece;
        }
    }
}
