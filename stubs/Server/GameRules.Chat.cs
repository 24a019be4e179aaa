// Server stand-in, the chat and the friends. A player's role id is his account's id. World lines
// (SendTalkMessage, channel 0) are kept (the last ChatManager.WorldSentenceCount) and each
// connection gets those it has not had yet when its chat window asks (ChatMessage, answered as
// TalkWorldMessage); a private line (channel 1) goes at once to its target's and its sender's
// connections (TalkprivateMessage). A player's info for the chat (TalkRoleResult, answered as
// TalkRoleMessage). Friends (keys of FriendOnePageResult): the list (GetRoleFriendInfo), adding one
// (RequestFriends: both become friends at once, since the client has no screen that accepts a
// request; the other one is told by his friend list and a friend mail he can answer), and the friends
// who can help in a fight (FightFriends).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using CardGame.Enums;

namespace Server
{
    public partial class PlayerState
    {
        /// <summary>Role ids of the player's friends, in the order they became friends.</summary>
        public readonly List<long> Friends = new List<long>();
    }

    public partial class GameRules
    {
        class ChatLine
        {
            public int Id, SenderId, Head, TargetId;
            public string Name, TargetName = string.Empty, Content;
        }

        readonly List<ChatLine> m_WorldChat = new List<ChatLine>();
        /// <summary>The last world line each connection has had.</summary>
        readonly ConditionalWeakTable<GameSession, StrongBox<int>> m_WorldSeen = new ConditionalWeakTable<GameSession, StrongBox<int>>();
        int m_NextChatLine;

        /// <summary>The player of a role id who has made his role; null for none.</summary>
        PlayerState Role(long roleId)
        {
            Account a = m_Game.Accounts.FindById(roleId);
            PlayerState p = a == null ? null : m_Players.Get(a);
            return p != null && p.Nick.Length > 0 ? p : null;
        }

        /// <summary>The player's connections in the game scene.</summary>
        List<GameSession> Online(PlayerState p)
        {
            lock (m_Game.Sessions) return m_Game.Sessions.FindAll(o => o.Entered && o.Account == p.Account);
        }

        /// <summary>The card that stands for the player (his head): the lineup's leader, else its first card; 0 for none.</summary>
        static int HeadCard(PlayerState p)
        {
            OwnedCard c = LeaderCard(p);
            return c == null ? 0 : c.CardId;
        }

        static OwnedCard LeaderCard(PlayerState p)
        {
            lock (p)
            {
                long rid = p.Lineup[2] != 0 ? p.Lineup[2] : Array.Find(p.Lineup, r => r != 0);
                return p.Cards.Find(c => c.Rid == rid);
            }
        }

        /// <summary>The lineup's fighting power, each card's as NewCardManager.GetNewCardFight counts it: a quarter of its hp, its attack and its speed.</summary>
        static int Fight(PlayerState p)
        {
            int fight = 0;
            lock (p)
                foreach (long rid in p.Lineup)
                {
                    OwnedCard c = rid == 0 ? null : p.Cards.Find(x => x.Rid == rid);
                    Dictionary<string, string> r = c == null ? null : Tables.Row("NewCardInfo", "cardid", c.CardId);
                    if (r != null) fight += (int)(Grow(r, "minHP", "hpScale", c.Level) / 4 + Grow(r, "minAtk", "atkScale", c.Level) + Grow(r, "minSpeed", "speedScale", c.Level));
                }
            return fight;
        }

        [Op(OperationCode.ChatMessage)]
        void WorldChat(GameSession s, Dictionary<byte, object> d)
        {
            if (Player(s) != null) SendWorldLines(s);
        }

        /// <summary>The world lines this connection has not had yet, if any.</summary>
        void SendWorldLines(GameSession s)
        {
            StrongBox<int> seen = m_WorldSeen.GetValue(s, _ => new StrongBox<int>());
            List<ChatLine> lines;
            lock (m_WorldChat)
            {
                lines = m_WorldChat.FindAll(l => l.Id > seen.Value);
                if (lines.Count == 0) return;
                seen.Value = lines[lines.Count - 1].Id;
            }
            s.SendEvent((byte)OperationCode.TalkWorldMessage, ChatLines(lines, s.Account.Key));
        }

        /// <summary>A chat line: to the world (kept for every connection, the sender's at once), or to one player, who must exist (FriendIdIsError).</summary>
        [Op(OperationCode.SendTalkMessage)]
        void Talk(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            TalkMessage req = new TalkMessage(d);
            if (p == null) return;
            ChatLine line = new ChatLine { Id = Interlocked.Increment(ref m_NextChatLine), SenderId = (int)p.Account.UserId, Name = p.Nick, Head = HeadCard(p), Content = req.Content };
            if (req.MessageType == (int)ChatChannel.World)
            {
                lock (m_WorldChat)
                {
                    m_WorldChat.Add(line);
                    if (m_WorldChat.Count > ChatManager.WorldSentenceCount) m_WorldChat.RemoveAt(0);
                }
                SendWorldLines(s);
                return;
            }
            PlayerState to = Role(req.TargetID);
            if (to == null)
            {
                SendError(s, ErrCodeEnum.FriendIdIsError);
                return;
            }
            line.TargetId = req.TargetID;
            line.TargetName = to.Nick;
            List<GameSession> sessions = Online(to);
            if (to != p) sessions.AddRange(Online(p));
            foreach (GameSession o in sessions) o.SendEvent((byte)OperationCode.TalkprivateMessage, ChatLines(new List<ChatLine> { line }, o.Account.Key));
        }

        static Dictionary<byte, object> ChatLines(List<ChatLine> lines, string key)
        {
            ChatMessageList list = new ChatMessageList
            {
                nId = lines.ConvertAll(l => l.Id).ToArray(), roleId = lines.ConvertAll(l => l.SenderId).ToArray(),
                targetId = lines.ConvertAll(l => l.TargetId).ToArray(), targetName = lines.ConvertAll(l => l.TargetName).ToArray(),
                roleHeadID = lines.ConvertAll(l => l.Head).ToArray(), sName = lines.ConvertAll(l => l.Name).ToArray(),
                roleType = lines.ConvertAll(l => (int)RoleType.RoleType_general).ToArray(), roleVipLev = new int[lines.Count],
                sContent = lines.ConvertAll(l => l.Content).ToArray(), secretKey = key
            };
            Dictionary<byte, object> d = new Dictionary<byte, object>();
            list.ToDictionary(ref d);
            return d;
        }

        /// <summary>Another player's name, head, level and fighting power; one's own is refused (ChatClickSelf), as is an unknown one (FriendIdIsError).</summary>
        [Op(OperationCode.TalkRoleResult)]
        void TalkRole(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            TalkRoleResult req = new TalkRoleResult(d);
            PlayerState role = Role(req.TargetID);
            if (req.TargetID == p.Account.UserId) SendError(s, ErrCodeEnum.ChatClickSelf);
            else if (role == null) SendError(s, ErrCodeEnum.FriendIdIsError);
            else
            {
                TalkRoleMessage info = new TalkRoleMessage { RoleID = req.TargetID.ToString(), Username = role.Nick, RoleHeadID = HeadCard(role), Fight = Fight(role), Leve = role.Level, secretKey = s.Account.Key };
                Dictionary<byte, object> r = new Dictionary<byte, object>();
                info.ToDictionary(ref r);
                s.SendEvent((byte)OperationCode.TalkRoleMessage, r);
            }
        }

        /// <summary>How many friends the player may have: FrindMax of his level in PlayerInfo.</summary>
        static int FriendMax(PlayerState p)
        {
            return (int)Tables.Num(Tables.Row("PlayerInfo", "level", p.Level), "FrindMax");
        }

        [Op(OperationCode.GetRoleFriendInfo)]
        void FriendList(GameSession s, Dictionary<byte, object> d)
        {
            SendFriends(s, OperationCode.GetRoleFriendInfo);
        }

        void SendFriends(GameSession s, OperationCode code)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            List<long> ids;
            lock (p) ids = new List<long>(p.Friends);
            s.SendEvent((byte)code, Friends(p, ids.ConvertAll(Role)));
        }

        /// <summary>
        /// Makes the player and the role friends: not himself (CantAddSelfFriend), a role that
        /// exists (FriendIdIsError), not a friend already (PlayerIsYourFriend), with room in both
        /// friend lists (YourFriendCountIsMax, OtherPlayerFriendsIsMax). Each gets the other's row.
        /// </summary>
        [Op(OperationCode.RequestFriends)]
        void AddFriend(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            long id = Convert.ToInt64(d[(byte)FriendOnePageResult.FriendId]);
            PlayerState other = Role(id);
            ErrCodeEnum refusal = ErrCodeEnum.NULL;
            lock (m_Players)
            {
                if (id == p.Account.UserId) refusal = ErrCodeEnum.CantAddSelfFriend;
                else if (other == null) refusal = ErrCodeEnum.FriendIdIsError;
                else if (p.Friends.Contains(id)) refusal = ErrCodeEnum.PlayerIsYourFriend;
                else if (p.Friends.Count >= FriendMax(p)) refusal = ErrCodeEnum.YourFriendCountIsMax;
                else if (other.Friends.Count >= FriendMax(other)) refusal = ErrCodeEnum.OtherPlayerFriendsIsMax;
                else
                {
                    lock (p) p.Friends.Add(id);
                    lock (other) other.Friends.Add(p.Account.UserId);
                }
            }
            if (refusal != ErrCodeEnum.NULL)
            {
                SendError(s, refusal);
                return;
            }
            s.SendEvent((byte)OperationCode.RequestFriends, Friends(p, new List<PlayerState> { other }));
            foreach (GameSession o in Online(other)) o.SendEvent((byte)OperationCode.RequestFriends, Friends(other, new List<PlayerState> { p }));
            AddMail(other, FriendMail(p, p.Nick + " added you as a friend."));
        }

        /// <summary>The friends who can help in a fight: every friend, in the order of the list.</summary>
        [Op(OperationCode.FightFriends)]
        void FightFriends(GameSession s, Dictionary<byte, object> d)
        {
            SendFriends(s, OperationCode.FightFriends);
        }

        /// <summary>Friend rows for the player: id, name, level, and the leader card's id, instance and level.</summary>
        Dictionary<byte, object> Friends(PlayerState p, List<PlayerState> friends)
        {
            friends.RemoveAll(f => f == null);
            List<OwnedCard> leaders = friends.ConvertAll(LeaderCard);
            return new Dictionary<byte, object>
            {
                { (byte)FriendOnePageResult.DoType, (byte)0 },
                { (byte)FriendOnePageResult.FriendNum, friends.Count },
                { (byte)FriendOnePageResult.FriendMax, FriendMax(p) },
                { (byte)FriendOnePageResult.ID, friends.ConvertAll(f => f.Account.UserId).ToArray() },
                { (byte)FriendOnePageResult.Name, friends.ConvertAll(f => f.Nick).ToArray() },
                { (byte)FriendOnePageResult.Level, friends.ConvertAll(f => f.Level).ToArray() },
                { (byte)FriendOnePageResult.ChiefID, leaders.ConvertAll(c => c == null ? 0 : c.CardId).ToArray() },
                { (byte)FriendOnePageResult.LeaderRID, leaders.ConvertAll(c => c == null ? 0L : c.Rid).ToArray() },
                { (byte)FriendOnePageResult.LeaderLevel, leaders.ConvertAll(c => c == null ? 0 : c.Level).ToArray() },
            };
        }
    }
}
