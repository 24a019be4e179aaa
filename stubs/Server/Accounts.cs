// Server stand-in: the accounts the login part registers and logs in, kept in memory.
using System;
using System.Collections.Generic;

namespace Server
{
    public class Account
    {
        public long UserId;
        public string Password;
        public string Key;
        /// <summary>True until the player has made a role on a game server.</summary>
        public bool IsNewUser = true;
    }

    public class Accounts
    {
        readonly Dictionary<string, Account> m_ByName = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        long m_NextId = 10001;

        public Account Register(string name, string password)
        {
            lock (m_ByName)
            {
                if (m_ByName.ContainsKey(name)) return null;
                Account a = new Account { UserId = m_NextId++, Password = password, Key = Guid.NewGuid().ToString("N") };
                m_ByName[name] = a;
                return a;
            }
        }

        public Account Find(string name)
        {
            lock (m_ByName)
            {
                Account a;
                return name != null && m_ByName.TryGetValue(name, out a) ? a : null;
            }
        }

        public Account FindById(long userId)
        {
            lock (m_ByName)
            {
                foreach (Account a in m_ByName.Values) if (a.UserId == userId) return a;
                return null;
            }
        }
    }
}
