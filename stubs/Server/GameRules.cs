// Server stand-in, the game part's answers: each operation the client sends is answered, as an
// event with the operation's code, with the fields the client's handler reads (UIPopupLogin.OnEvent
// in the login scene, SanGuoClient's dispatch in the game scene), computed from the request and the
// player. The answers of each area of the game live in their own part of this class (GameRules.*.cs),
// each method marked with the operation it answers ([Op]).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using CardGame.Enums;

namespace Server
{
    /// <summary>Marks a GameRules method (GameSession, Dictionary&lt;byte, object&gt;) as the answer to an operation.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OpAttribute : Attribute
    {
        public readonly OperationCode Code;
        public OpAttribute(OperationCode code) { Code = code; }
    }

    public partial class GameRules
    {
        readonly GamePart m_Game;
        readonly Players m_Players = new Players();
        readonly Random m_Random = new Random();
        static readonly string[] NameFirst = { "Li", "Wang", "Zhao", "Chen", "Sun", "Ma", "Huang", "Zhou" };
        static readonly string[] NameLast = { "Feng", "Yun", "Shan", "Long", "Hu", "Jian", "Ming", "Tao" };
        readonly Timer m_RecoverTimer;

        /// <summary>Seconds in which one point of stamina (Ap) and of force (Hp) comes back.</summary>
        public int RecoverSeconds = 300;

        public GameRules(GamePart game)
        {
            m_Game = game;
            m_RecoverTimer = new Timer(_ => RecoverOnline(), null, 1000, 1000);
            foreach (MethodInfo m in typeof(GameRules).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                OpAttribute op = m.GetCustomAttribute<OpAttribute>();
                if (op == null) continue;
                Action<GameSession, Dictionary<byte, object>> handler = (Action<GameSession, Dictionary<byte, object>>)m.CreateDelegate(typeof(Action<GameSession, Dictionary<byte, object>>), this);
                lock (m_Game.Handlers) m_Game.Handlers[(byte)op.Code] = handler;
            }
        }

        public Players Players { get { return m_Players; } }

        PlayerState Player(GameSession s) { return s.Account == null ? null : m_Players.Get(s.Account); }

        /// <summary>Login check: the key from the login server must match. Keys as PlayerLoginP.</summary>
        [Op(OperationCode.PlayerLogin)]
        void PlayerLogin(GameSession s, Dictionary<byte, object> d)
        {
            PlayerLoginRequestInfo req = new PlayerLoginRequestInfo(d);
            Account a = m_Game.Accounts.FindById(req.userId);
            Dictionary<byte, object> reply = new Dictionary<byte, object>();
            if (a == null || a.Key != req.secretKey)
            {
                reply[0] = 0;
                reply[2] = (long)(a == null ? ErrCodeEnum.NameNoMatch : ErrCodeEnum.PassWordError);
                reply[7] = false;
                reply[8] = false;
            }
            else
            {
                s.Account = a;
                PlayerState p = m_Players.Get(a);
                bool isNew = p.Nick.Length == 0;
                reply[0] = 1;
                reply[2] = a.UserId;
                reply[5] = RandomNames(5);
                reply[6] = m_Random.Next(1, 100);
                reply[7] = isNew;
                reply[8] = isNew;
            }
            s.SendEvent((byte)OperationCode.PlayerLogin, reply);
        }

        string[] RandomNames(int count)
        {
            List<string> names = new List<string>();
            for (int guard = 0; names.Count < count && guard < 200; guard++)
            {
                string name = NameFirst[m_Random.Next(NameFirst.Length)] + NameLast[m_Random.Next(NameLast.Length)];
                if (!names.Contains(name) && !m_Players.NickTaken(name)) names.Add(name);
            }
            return names.ToArray();
        }

        /// <summary>Keys 0 user id, 1 user name, 2 nickname, 3 country, 4 hero, 5 name table.</summary>
        [Op(OperationCode.SetNickInfo)]
        void SetNickInfo(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            string nick = d.ContainsKey(2) ? (string)d[2] : string.Empty;
            int result;
            if (p == null) result = (int)ErrCodeEnum.NameNoMatch;
            else if (string.IsNullOrEmpty(nick)) result = (int)ErrCodeEnum.NameLength;
            else if (m_Players.NickTaken(nick)) result = (int)ErrCodeEnum.NickHaveExist;
            else
            {
                p.Nick = nick;
                p.Country = Convert.ToInt32(d[3]);
                p.Icon = Convert.ToInt32(d[4]);
                p.Account.IsNewUser = false;
                p.LeadStep = 0;
                if (p.Country >= 1 && p.Country <= Players.ChiefCards.Length)
                    p.Lineup[2] = m_Players.AddCard(p, Players.ChiefCards[p.Country - 1]).Rid;
                result = 1;
            }
            s.SendEvent((byte)OperationCode.SetNickInfo, new Dictionary<byte, object> { { 0, result }, { 1, s.Account == null ? 0L : s.Account.UserId } });
        }

        [Op(OperationCode.GetNickInfo)]
        void GetNickInfo(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            s.SendEvent((byte)OperationCode.GetNickInfo, new Dictionary<byte, object> { { 0, p.Account.UserId }, { 2, p.Nick }, { 3, p.Country }, { 4, p.Icon } });
        }

        [Op(OperationCode.VerifyNickName)]
        void VerifyNick(GameSession s, Dictionary<byte, object> d)
        {
            string nick = d.ContainsKey(2) ? (string)d[2] : string.Empty;
            int result = string.IsNullOrEmpty(nick) ? (int)ErrCodeEnum.NameLength : (m_Players.NickTaken(nick) ? (int)ErrCodeEnum.NickHaveExist : 1);
            s.SendEvent((byte)OperationCode.VerifyNickName, new Dictionary<byte, object> { { 0, result } });
        }

        /// <summary>
        /// The profile; the first time a connection asks (the game scene entering), also the
        /// recovery timers, the server time, the day's role data, the VIP and the new-hand lead step.
        /// </summary>
        [Op(OperationCode.PlayerInfo)]
        void PlayerInfo(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            Recover(p);
            SendProfile(s, p);
            if (s.Entered) return;
            s.Entered = true;
            SendTimers(s, p);
            SendTaskStars(s, p);
            s.SendEvent((byte)OperationCode.TimeCheck, new Dictionary<byte, object> { { (byte)PARMS.ATTRIBUTE_TYPE, Now.Ticks } });
            SendDay(s, p);
            SendVip(s, p);
            SendGmSwitches(s);
            SendNotices(s);
            SendBags(s, p);
            SendWarArts(s, p);
            SendBossInvade(s, p);
            SendRewards(s, p);
            s.SendEvent((byte)OperationCode.NEWBIE_STEP, new Dictionary<byte, object> { { 0, p.LeadStep }, { 1, 0 } });
        }

        /// <summary>The profile, keyed by ParameterSubCode, with the types UpdateCharacterInfo reads.</summary>
        public void SendProfile(GameSession s, PlayerState p)
        {
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            r[(byte)ParameterSubCode.UserName] = p.Nick;
            r[(byte)ParameterSubCode.UserID] = p.Account.UserId;
            r[(byte)ParameterSubCode.TotalGoldnum] = p.Gold;
            r[(byte)ParameterSubCode.TotalSilvernum] = p.Silver;
            r[(byte)ParameterSubCode.Exp] = p.Exp;
            r[(byte)ParameterSubCode.MaxExp] = p.MaxExp;
            r[(byte)ParameterSubCode.SingleHealthpoint] = p.MaxHp;
            r[(byte)ParameterSubCode.CurrentHealthpoint] = p.Hp;
            r[(byte)ParameterSubCode.CurrentPower] = p.Ap;
            r[(byte)ParameterSubCode.SinglePower] = p.MaxAp;
            r[(byte)ParameterSubCode.Level] = p.Level;
            r[(byte)ParameterSubCode.TaskProgress1] = p.TaskProgress1;
            r[(byte)ParameterSubCode.TaskProgress2] = p.TaskProgress2;
            r[(byte)ParameterSubCode.NewIntro] = 0;
            r[(byte)ParameterSubCode.Protect] = 0;
            r[(byte)ParameterSubCode.MaxRolePack] = HeroBagMax(p);
            r[(byte)ParameterSubCode.MaxEquipPack] = 50;
            r[(byte)ParameterSubCode.BossPai] = p.BossPai;
            AddPvpProfile(p, r);
            s.SendEvent((byte)OperationCode.PlayerInfo, r);
        }

        /// <summary>Seconds to the next point of stamina (nAP) and of force (nHP), as GlobalUI counts them down.</summary>
        void SendTimers(GameSession s, PlayerState p)
        {
            TimeToEndInfo t = new TimeToEndInfo();
            int left = RecoverSeconds - (int)(DateTime.UtcNow - p.RecoverSince).TotalSeconds;
            t.AddOneTime(ETimeToEnd.ETE_AP, left);
            t.AddOneTime(ETimeToEnd.ETE_HP, left);
            t.AddOneTime(ETimeToEnd.ETE_WD, 0);
            Dictionary<byte, object> r = new Dictionary<byte, object>();
            t.ToDictionary(ref r);
            s.SendEvent((byte)OperationCode.TimeToEnd, r);
        }

        /// <summary>Gives back the points of stamina and force due since the last recovery; true if any came back.</summary>
        bool Recover(PlayerState p)
        {
            lock (p)
            {
                DateTime now = DateTime.UtcNow;
                bool full = p.Ap >= p.MaxAp && p.Hp >= p.MaxHp;
                int points = (int)((now - p.RecoverSince).TotalSeconds / RecoverSeconds);
                if (full || points <= 0)
                {
                    if (full) p.RecoverSince = now;
                    return false;
                }
                if (p.Ap < p.MaxAp) p.Ap = Math.Min(p.MaxAp, p.Ap + points);
                if (p.Hp < p.MaxHp) p.Hp = Math.Min(p.MaxHp, p.Hp + points);
                p.RecoverSince = p.RecoverSince.AddSeconds(points * RecoverSeconds);
                return true;
            }
        }

        /// <summary>Each second: the players in the game whose stamina or force came back get their profile and timers.</summary>
        void RecoverOnline()
        {
            List<GameSession> sessions;
            lock (m_Game.Sessions) sessions = new List<GameSession>(m_Game.Sessions);
            foreach (GameSession s in sessions)
            {
                PlayerState p = s.Entered ? Player(s) : null;
                if (p == null || !Recover(p)) continue;
                try
                {
                    SendProfile(s, p);
                    SendTimers(s, p);
                }
                catch (Exception) { }
            }
        }
    }
}
