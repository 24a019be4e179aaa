// Server stand-in, the notices: on entering the game the player gets the notice broadcast
// (BroadCast, as NoticeManager.receiveBagMsg reads it): the notices the game ships in
// Data/Notice.xml, then those that GMs have broadcast since the server started.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CardGame.Enums;
using UnityEngine;

namespace Server
{
    public partial class GameRules
    {
        /// <summary>The notices of GM broadcasts, as Data/Notice.xml's fields: title, date, reward, content, button.</summary>
        readonly List<string[]> m_GmNotices = new List<string[]>();

        static readonly string[] NoticeFields = { "title", "date", "reward", "content", "button" };

        /// <summary>Every notice in one broadcast, each for the notice screen (UIPos 1, Type 1: a notice).</summary>
        void SendNotices(GameSession s)
        {
            List<string[]> notices = new List<string[]>();
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(EnginePaths.ResourcesPath, "Data", "Notice.xml"));
            foreach (XmlNode task in doc.DocumentElement.ChildNodes)
            {
                if (!(task is XmlElement)) continue;
                string[] notice = new string[NoticeFields.Length];
                for (int i = 0; i < NoticeFields.Length; i++)
                    notice[i] = task[NoticeFields[i]] == null ? string.Empty : task[NoticeFields[i]].InnerText;
                notices.Add(notice);
            }
            lock (m_GmNotices) notices.AddRange(m_GmNotices);

            int n = notices.Count;
            BroadCastRequest b = new BroadCastRequest
            {
                ID = new int[n], UIPos = new byte[n], Type = new byte[n], Title = new string[n], Time = new string[n], Intro = new string[n],
                Content = new string[n], Button = new string[n], StartTime = new long[n], Gap = new int[n], EndTime = new long[n],
                secretKey = s.Account.Key
            };
            for (int i = 0; i < n; i++)
            {
                b.ID[i] = i + 1;
                b.UIPos[i] = 1;
                b.Type[i] = (byte)PopInfoType.Notice;
                b.Title[i] = notices[i][0];
                b.Time[i] = notices[i][1];
                b.Intro[i] = notices[i][2];
                b.Content[i] = notices[i][3];
                b.Button[i] = notices[i][4];
                b.StartTime[i] = b.EndTime[i] = DateTime.Now.Ticks;
            }
            Dictionary<byte, object> d = new Dictionary<byte, object>();
            b.ToDictionary(ref d);
            s.SendEvent((byte)OperationCode.BroadCast, d);
        }

        /// <summary>A GM broadcast: a notice of that text, sent at once to every player in the game and on entering to later ones.</summary>
        void BroadcastNotice(string text)
        {
            lock (m_GmNotices) m_GmNotices.Add(new[] { text, DateTime.Now.ToString("yyyy-MM-dd"), string.Empty, text, string.Empty });
            List<GameSession> sessions;
            lock (m_Game.Sessions) sessions = new List<GameSession>(m_Game.Sessions);
            foreach (GameSession s in sessions)
            {
                if (!s.Entered) continue;
                try { SendNotices(s); }
                catch (Exception) { }
            }
        }
    }
}
