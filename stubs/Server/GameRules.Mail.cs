// Server stand-in, the mail: each player's system mail (from the server and the GM tools) and
// friend mail (from other players), paged as MailManager.RefSeachMailList reads it (MailPage), opened,
// its attachment taken and deleted (COpMail, each change pushed back as the one mail that
// MailManager.RefSeachMail reads, SSendMail), and mail sent to another player (CSendMail), which
// reaches him at once when he is online. Attachments are the client's award list
// ([{"Id","LevelPer","Type","Value"}], UIHelper.GetRewardInfo), "[]" once taken.
using System;
using System.Collections.Generic;
using CardGame.Enums;
using SanGuo.Common;

namespace Server
{
    public class Mail
    {
        public string Id;
        /// <summary>0 system mail, 1 friend mail (FromId the sender's role id).</summary>
        public byte Type;
        public string Name = string.Empty, Content = string.Empty, Attachment = string.Empty;
        public byte IsOpen;
        public int Image, Level;
        public long FromId, CreateTime = DateTime.Now.Ticks;
    }

    public partial class PlayerState
    {
        public readonly List<Mail> Mails = new List<Mail>();
    }

    public partial class GameRules
    {
        int m_NextMail;

        /// <summary>A page (from 1, GameCommonData.ITEMCOUNT_PERPAGE mails, newest first) of the player's mail of one type, with the type's count.</summary>
        [Op(OperationCode.MailPage)]
        void MailPage(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            MailSystemRequest req = new MailSystemRequest(d);
            List<Mail> all;
            lock (p) all = p.Mails.FindAll(m => m.Type == req.byMailType);
            all.Sort((a, b) => b.CreateTime.CompareTo(a.CreateTime));
            int per = GameCommonData.ITEMCOUNT_PERPAGE, start = Math.Max(0, (req.nPage - 1) * per);
            List<Mail> page = all.GetRange(Math.Min(start, all.Count), Math.Max(0, Math.Min(per, all.Count - start)));
            MailSystemReply r = new MailSystemReply
            {
                byMailType = req.byMailType, nPage = req.nPage, nFriendCount = all.Count,
                sId = page.ConvertAll(m => m.Id).ToArray(), sName = page.ConvertAll(m => m.Name).ToArray(),
                sContent = page.ConvertAll(m => m.Content).ToArray(), byIsOpen = page.ConvertAll(m => m.IsOpen).ToArray(),
                sAttment = page.ConvertAll(m => m.Attachment).ToArray(), nImage = page.ConvertAll(m => m.Image).ToArray(),
                nFromId = page.ConvertAll(m => m.FromId).ToArray(), nLevel = page.ConvertAll(m => m.Level).ToArray(),
                mCreateTime = page.ConvertAll(m => m.CreateTime).ToArray(), secretKey = s.Account.Key
            };
            Dictionary<byte, object> reply = new Dictionary<byte, object>();
            r.ToDictionary(ref reply);
            s.SendEvent((byte)OperationCode.MailPage, reply);
        }

        /// <summary>
        /// Opens, deletes or takes the attachment of one of the player's mails: an attachment is
        /// given once (Give), then the mail holds "[]" and image 2 (taken, as UIItemInfo reads it). The
        /// changed mail goes back as SSendMail.
        /// </summary>
        [Op(OperationCode.COpMail)]
        void OpMail(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            MailSystemOp req = new MailSystemOp(d);
            Gains gains = new Gains();
            MailSystemSend.OpType op = MailSystemSend.OpType.OpType_Update;
            Mail mail;
            lock (p)
            {
                mail = p.Mails.Find(m => m.Id == req.sId && m.Type == req.byMailType);
                if (mail == null) return;
                if (req.mOpType == MailSystemOp.OpType.OpType_Del)
                {
                    p.Mails.Remove(mail);
                    op = MailSystemSend.OpType.OpType_Del;
                }
                else if (req.mOpType == MailSystemOp.OpType.OpType_Attment)
                {
                    if (mail.Attachment.Length == 0 || mail.Attachment == "[]") return;
                    foreach (DialogAwardInfo a in UIHelper.GetRewardInfo(mail.Attachment)) Give(p, a.mType, a.mID, a.mCount, gains);
                    mail.Attachment = "[]";
                    mail.IsOpen = 1;
                    mail.Image = 2;
                }
                else mail.IsOpen = 1;
            }
            SendGains(s, p, gains);
            s.SendEvent((byte)OperationCode.SSendMail, MailPush(mail, op, s.Account.Key));
        }

        /// <summary>A player's mail to another (the reply of friend mail): an empty text (PleaseInputMail) or a role that does not exist (FriendIdIsError) is refused.</summary>
        [Op(OperationCode.CSendMail)]
        void SendMail(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            MailSystemSendFriend req = new MailSystemSendFriend(d);
            PlayerState to = Role(req.nRoleId);
            if (string.IsNullOrEmpty(req.sContent)) SendError(s, ErrCodeEnum.PleaseInputMail);
            else if (to == null) SendError(s, ErrCodeEnum.FriendIdIsError);
            else AddMail(to, FriendMail(p, req.sContent));
        }

        /// <summary>Friend mail from a player: his nickname, level and head card (the picture of friend mail), his role id.</summary>
        static Mail FriendMail(PlayerState from, string content)
        {
            return new Mail { Type = 1, Name = from.Nick, Content = content, Image = HeadCard(from), Level = from.Level, FromId = from.Account.UserId };
        }

        /// <summary>
        /// The GM mail command (GMEnum.Mail: "mail n type id title text" on the super GM panel, "mail n"
        /// on the GM bar): a system mail to the player, carrying n of the award (AwardType type, id)
        /// when a type is given.
        /// </summary>
        void GmMail(PlayerState p, GmCommandInfo cmd)
        {
            int n = cmd.intParams[1], type = cmd.intParams[2], id = cmd.intParams[3];
            Mail mail = new Mail { Name = string.IsNullOrEmpty(cmd.strParams[0]) ? "GM" : cmd.strParams[0], Content = cmd.strParams[1] ?? string.Empty };
            if (type > 0 && n > 0) mail.Attachment = "[{\"Id\":" + id + ",\"LevelPer\":0,\"Type\":" + type + ",\"Value\":" + n + "}]";
            AddMail(p, mail);
        }

        /// <summary>Puts a mail into the player's box and shows it to him at once where he is online.</summary>
        public void AddMail(PlayerState p, Mail mail)
        {
            lock (p)
            {
                mail.Id = "m" + System.Threading.Interlocked.Increment(ref m_NextMail);
                p.Mails.Add(mail);
            }
            foreach (GameSession o in Online(p)) o.SendEvent((byte)OperationCode.SSendMail, MailPush(mail, MailSystemSend.OpType.OpType_AddNew, o.Account.Key));
        }

        static Dictionary<byte, object> MailPush(Mail m, MailSystemSend.OpType op, string key)
        {
            MailSystemSend push = new MailSystemSend
            {
                byMailType = m.Type, mOpType = op, sId = m.Id, sName = m.Name, sContent = m.Content, byIsOpen = m.IsOpen,
                sAttment = m.Attachment, nImage = m.Image, nFromId = m.FromId, nLevel = m.Level, nCreateTime = m.CreateTime, secretKey = key
            };
            Dictionary<byte, object> d = new Dictionary<byte, object>();
            push.ToDictionary(ref d);
            return d;
        }
    }
}
