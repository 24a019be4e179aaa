// Server stand-in, the login part: the project's own Bralalor framing (MessageBlock) carrying its
// MT* messages. It registers accounts, logs them in and returns the list of game servers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Bralalor.Net;
using Bralalor.Net.Tcp;

namespace Server
{
    public class GameServerEntry
    {
        public int Id;
        public string Name;
        public int State;
        public bool IsNew;
    }

    public class LoginPart
    {
        readonly LoopbackListener m_Listener;
        readonly Accounts m_Accounts;
        readonly Func<int> m_GamePort;
        readonly string m_GameIp;
        readonly List<GameServerEntry> m_Servers;

        public LoginPart(int port, Accounts accounts, List<GameServerEntry> servers, string gameIp, Func<int> gamePort)
        {
            m_GameIp = gameIp;
            m_Accounts = accounts;
            m_Servers = servers;
            m_GamePort = gamePort;
            m_Listener = new LoopbackListener(port, "Login", Serve);
        }

        public int Port { get { return m_Listener.Port; } }

        public void Stop() { m_Listener.Stop(); }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    MessageBlock block;
                    while ((block = MessageBlock.Read(stream)) != null)
                    {
                        if (block.Type == MessageBlockType.CloseNotify) break;
                        if (block.Type != MessageBlockType.AppData) continue;
                        MessageObject reply = Handle(block.DataBlock.ToArray());
                        if (reply == null) continue;
                        reply.DeconstructObj(new Message(null));
                        byte[] frame = new MessageBlock(MessageBlockType.AppData, new DataBlock(reply.ToArray())).ToArray();
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (IOException) { }
                catch (TcpException) { }
            }
        }

        /// <summary>Reads one MT* message and builds the reply the client's handler reads.</summary>
        public MessageObject Handle(byte[] content)
        {
            Message msg = new Message(null, content);
            msg.ParseMessage();
            Net.MessageType type = (Net.MessageType)msg.ReadInt32();
            switch (type)
            {
                case Net.MessageType.MT_Regieter: return Register((MTRegister)Parse(type, msg));
                case Net.MessageType.MT_Login: return Login((MTLogin)Parse(type, msg));
                // The list request (MTRequestServerList) carries no body.
                case Net.MessageType.MT_ServerInfo: return ServerList();
                default: return null;
            }
        }

        static MessageObject Parse(Net.MessageType type, Message msg)
        {
            MessageObject request = MessageFactory.CreateMessage(type);
            request.ParseObj(msg);
            return request;
        }

        MTRegisterReply Register(MTRegister request)
        {
            MTRegisterReply reply = new MTRegisterReply();
            reply.SetMsgType(Net.MessageType.MT_RegisterReply);
            reply.sUserName = request.sName;
            Account a = string.IsNullOrEmpty(request.sName) ? null : m_Accounts.Register(request.sName, request.sPassword);
            if (a == null)
            {
                reply.mLoginState = (int)(string.IsNullOrEmpty(request.sName) ? ErrCodeEnum.NoName : ErrCodeEnum.NameHas);
                reply.sKey = string.Empty;
                return reply;
            }
            reply.mLoginState = (int)ErrCodeEnum.Succeed;
            reply.nUserId = a.UserId;
            reply.sKey = a.Key;
            reply.sPassword = a.Password;
            reply.IsNewUser = (byte)(a.IsNewUser ? 1 : 0);
            return reply;
        }

        MTLoginReply Login(MTLogin request)
        {
            MTLoginReply reply = new MTLoginReply();
            reply.SetMsgType(Net.MessageType.MT_LoginReply);
            reply.sUserName = request.sName;
            reply.sKey = string.Empty;
            Account a = m_Accounts.Find(request.sName);
            if (a == null) reply.mLoginState = (int)ErrCodeEnum.NameNoMatch;
            else if (a.Password != request.sPassword) reply.mLoginState = (int)ErrCodeEnum.PassWordError;
            else
            {
                reply.mLoginState = 1;
                reply.nUserId = a.UserId;
                reply.sKey = a.Key;
                reply.IsNewUser = (byte)(a.IsNewUser ? 1 : 0);
            }
            return reply;
        }

        MTReplyServerInfo ServerList()
        {
            MTReplyServerInfo reply = new MTReplyServerInfo();
            reply.SetMsgType(Net.MessageType.MT_ServerInfo);
            foreach (GameServerEntry s in m_Servers)
                reply.mInfoList.Add(new MTReplyServerInfo.Info { nId = s.Id, sName = s.Name, sIp = m_GameIp, nPort = m_GamePort(), nState = s.State, bNewServer = s.IsNew });
            return reply;
        }
    }
}
