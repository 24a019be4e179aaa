// Server stand-in: starts the login part, the game part and the notice web server on loopback. The
// login port, the game port, the list of game servers and the notice port come from
// src/Resources/Data/LoginConfig.xml, the file the client reads its login and notice addresses from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Server
{
    public class StandInServer
    {
        public readonly Accounts Accounts = new Accounts();
        public LoginPart Login { get; private set; }
        public GamePart Game { get; private set; }
        public GameRules Rules { get; private set; }
        public NoticePart Notice { get; private set; }

        /// <summary>Starts the parts; a port of 0 takes a free one, null takes the settings'.</summary>
        public static StandInServer Start(int? loginPort = null, int? gamePort = null, int? noticePort = null)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(EnginePaths.ResourcesPath, "Data", "LoginConfig.xml"));
            XmlElement root = doc.DocumentElement;
            List<GameServerEntry> servers = new List<GameServerEntry>();
            foreach (XmlElement e in root.GetElementsByTagName("GameServer"))
                servers.Add(new GameServerEntry { Id = int.Parse(e.GetAttribute("Id")), Name = e.GetAttribute("Name"), State = int.Parse(e.GetAttribute("State")), IsNew = e.GetAttribute("New") == "1" });
            StandInServer server = new StandInServer();
            server.Game = new GamePart(gamePort ?? int.Parse(root["GamePort"].InnerText), server.Accounts);
            server.Rules = new GameRules(server.Game);
            server.Login = new LoginPart(loginPort ?? int.Parse(root["GameIP"]["Port"].InnerText), server.Accounts, servers, root["GameIP"]["Ip"].InnerText, () => server.Game.Port);
            server.Notice = new NoticePart(noticePort ?? int.Parse(root["NoticeIP"]["Port"].InnerText));
            return server;
        }

        public void Stop()
        {
            Login.Stop();
            Game.Stop();
            Notice.Stop();
        }
    }
}
