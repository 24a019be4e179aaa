// Server stand-in, the GM tools: on entering the game the player gets the GM and log switches
// (GMLogOpen; the stand-in is a development server, so the GM tools are open to every player), and
// each GM command (GMCommand, GmCommandInfo: int slot 0 the command in GMEnum's order, then its
// arguments) is applied to the player, whose profile, bag or notices show the change.
using System.Collections.Generic;
using CardGame.Enums;

namespace Server
{
    public partial class GameRules
    {
        void SendGmSwitches(GameSession s)
        {
            Dictionary<byte, object> d = new Dictionary<byte, object>();
            new GMLogOpenRequest(1, 1).ToDictionary(ref d);
            s.SendEvent((byte)OperationCode.GMLogOpen, d);
        }

        [Op(OperationCode.GMCommand)]
        void GmCommand(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            GmCommandInfo cmd = new GmCommandInfo(d);
            int a1 = cmd.intParams[1], a2 = cmd.intParams[2];
            Gains gains = new Gains();
            switch (cmd.intParams[0])
            {
                case 0: // Card: a card or a piece of equipment of the tables
                    if (Tables.Row("NewCardInfo", "cardid", a1) != null || Tables.Row("EquipInfo", "ID", a1) != null) Give(p, IsEquipment(a1) ? AwardType.Equip : AwardType.Card, a1, 1, gains);
                    break;
                case 12: // Role: that many hero cards
                    if (Tables.Row("NewCardInfo", "cardid", a1) != null) Give(p, AwardType.Card, a1, a2, gains);
                    break;
                case 6: // LikeProp: that many of an item of the item table
                    if ((Tables.Row("LikeItem", "ID", a1) != null || Tables.Row("ItemTable", "goodsID", a1) != null) && a2 > 0) Give(p, AwardType.Item, a1, a2, gains);
                    break;
                case 4: // Money: silver
                    p.Silver = System.Math.Max(0, p.Silver + a1);
                    break;
                case 19: // Gold
                    p.Gold = System.Math.Max(0, p.Gold + a1);
                    break;
                case 9: // Exp, levelling up by Data/PlayerInfo's experience per level; the level gifts' progress follows
                    lock (p) GainExp(p, a1);
                    SendProfile(s, p);
                    SendRewardTimes(s, p);
                    return;
                case 10: // SchoolPt (jg): military merit for the school field
                    lock (p) p.SchoolPoint = System.Math.Max(0, p.SchoolPoint + a1);
                    SendSchool(s, p);
                    return;
                case 13: // Mail: a system mail to the player
                    GmMail(p, cmd);
                    return;
                case 22: // BroadCast: a notice to every player
                    BroadcastNotice(cmd.strParams[0]);
                    return;
                default:
                    return;
            }
            SendGains(s, p, gains);
            SendProfile(s, p);
        }
    }
}
