/*
 * Exercises the mail screen against the test server: a system mail with an attachment, a friend
 * mail sent live by a second connection, replies and their refusals, and mail made by the GM
 * command. Server mail is seeded through Harness.Server.Rules.AddMail before entering. RawPlayer
 * is another connected player that sends requests and reads replies directly. OpenMail reaches the
 * screen through the main bar's menu, and Rows reads what the open tab's list shows.
 */
using System.Collections.Generic;
using CardGame.Enums;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class MailTests
{
    const string Views = "UIManager/m_gbAllUIParent/";
    const string MailView = Views + "Mail(Clone)/";

    static void OpenMail()
    {
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        // Mail is reached through the Menu screen, opened from the main bar's menu button.
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_Mail");
        Assert.Equal(GameUIType.Mail, UIManager.GetIns().CurShowUI);
        // The system mail's first page comes first.
        Assert.True(Harness.RunUntil(() => Harness.Label(MailView + "pageText") == "1/1"));
    }

    /// <summary>The shown mails of the open tab, in the list's order.</summary>
    static List<UIItemInfo> Rows()
    {
        List<UIItemInfo> rows = new List<UIItemInfo>();
        GameObject grid = GameObject.Find(MailView + "dragPanel/gridTrans");
        if (grid != null)
            foreach (UIItemInfo row in grid.GetComponentsInChildren<UIItemInfo>())
                if (row.gameObject.activeSelf) rows.Add(row);
        return rows;
    }

    /// <summary>
    /// Matches the row's name label, which holds the mail's name or, for a live friend mail, the
    /// sender's nick.
    /// </summary>
    static bool Shows(string title) { return Rows().Exists(r => r.labelName.text == title); }

    /// <summary>The other player's mail to the role: his own reply request (MailManager.ReplyFriend's).</summary>
    static void SendFrom(RawPlayer from, long roleId, string text)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        // The sender's user id as text, the receiving role id, the text, an empty string and the
        // sender's account key; ToDictionary fills d with the request's parameters.
        new MailSystemSendFriend(from.State.Account.UserId.ToString(), roleId, text, string.Empty, from.State.Account.Key).ToDictionary(ref d);
        from.Send(OperationCode.CSendMail, d);
    }

    [Fact]
    public void MailIsReadItsAttachmentTakenOnceAndANewMailShowsAtOnceAndIsDeleted()
    {
        PlayerState p = Harness.Returning("sunquan231", "Zhongmou");
        // Carries 500 and 3 in its attachment; the silver of 10500 and item count of 13 asserted
        // below hold only if these are added once.
        Harness.Server.Rules.AddMail(p, new Mail { Name = "Gift", Content = "For the new year", Attachment = "[{\"Id\":0,\"LevelPer\":0,\"Type\":7,\"Value\":500},{\"Id\":4200004,\"LevelPer\":0,\"Type\":4,\"Value\":3}]" });
        // Type 1 puts this mail on the friend tab, where it later shows as Zibu.
        Harness.Server.Rules.AddMail(p, new Mail { Type = 1, Name = "Zibu", Content = "Mind the north", FromId = 999998, Image = p.Cards[0].CardId });
        Harness.EnterGame("sunquan231");
        OpenMail();
        Assert.True(Harness.RunUntil(() => Shows("Gift")));
        UIItemInfo gift = Rows()[0];
        Assert.Equal("For the new year", gift.labelContent.text);
        // The first sprite name is the unread mark; reading the mail switches it to the other
        // sprite name.
        Assert.Equal("未读标签", gift.haveRead.spriteName);

        PlayerHost.Click(gift.gameObject);
        Assert.Equal("For the new year", Harness.Label(MailView + "panelLookObj/labContent"));
        Assert.True(Harness.RunUntil(() => gift.haveRead.spriteName == "未领取标签"));
        PlayerHost.Click(MailView + "panelLookObj/btnSysOK");
        Assert.True(Harness.RunUntil(() => GameObject.Find("UIPopupErrorManager/mDialogList3/mAwardRoot/DialogAwardList(Clone)/AwardItem(Clone)_1") != null));
        // Silver and the item count each rose once, by the attachment's 500 and 3.
        Assert.Equal(10500, p.Silver);
        Assert.Equal(13, p.Items[4200004]);
        Assert.True(Harness.RunUntil(() => Harness.Label("UIManager/m_gbMainInfoUI/Label_PlayerInfo_Money") == "10500"));
        PlayerHost.Click("UIPopupErrorManager/mDialogList3/mBtnEnter");
        // Taken once: the mail keeps an empty attachment and its button asks no more.
        PlayerHost.Click(gift.gameObject);
        PlayerHost.Click(MailView + "panelLookObj/btnSysOK");
        // Nothing is awaited after the second OK, so the fixed limit lets any request reach the
        // server before the checks.
        Harness.RunUntil(() => false, 0.5f);
        // The server keeps the mail, now with the empty JSON list as its attachment.
        Assert.Equal("[]", p.Mails.Find(m => m.Name == "Gift").Attachment);
        Assert.Equal(10500, p.Silver);

        // Another player's mail while the screen is open: the friend tab counts it at once, and
        // shows it before the one it held.
        RawPlayer lu = new RawPlayer("lukang232", "Youjie");
        SendFrom(lu, p.Account.UserId, "Come to Jiangling");
        Assert.True(Harness.RunUntil(() => GameObject.Find(MailView + "btnFriend/go") != null && Harness.Label(MailView + "btnFriend/go/Tips") == "1"));
        PlayerHost.Click(MailView + "btnFriend");
        Assert.True(Harness.RunUntil(() => Shows("Youjie")));
        // The new mail is listed before Zibu's older one.
        Assert.Equal(new List<string> { "Youjie", "Zibu" }, Rows().ConvertAll(r => r.labelName.text));
        UIItemInfo letter = Rows()[0];
        Assert.Equal("Come to Jiangling", letter.labelContent.text);
        PlayerHost.Click(letter.gameObject);
        // Opening the letter marks it as read on the server.
        Assert.True(Harness.RunUntil(() => p.Mails.Find(m => m.FromId == lu.Id).IsOpen == 1));
        Harness.RunUntil(() => false, 0.2f);
        PlayerHost.Click(letter.btnDel);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("The mail is deleted")));
        Assert.Equal(new List<string> { "Zibu" }, Rows().ConvertAll(r => r.labelName.text));
        // The server no longer holds any mail from lu.
        Assert.DoesNotContain(p.Mails, m => m.FromId == lu.Id);
        // Ends lu's connection so it does not outlive the test.
        lu.Leave();
    }

    /// <summary>Opens the first friend mail and its reply panel.</summary>
    static void ReplyToTheFirstFriendMail(string sender)
    {
        PlayerHost.Click(MailView + "btnFriend");
        Assert.True(Harness.RunUntil(() => Shows(sender)));
        PlayerHost.Click(Rows()[0].gameObject);
        PlayerHost.Click(MailView + "panelLookObj/objFriend/btnReply");
        // Finding the send button means the reply panel is shown.
        Assert.NotNull(GameObject.Find(MailView + "panelObjReply/btnSend"));
    }

    [Fact]
    public void AFriendsMailIsAnsweredIntoHisMailAndAnEmptyAnswerIsRefused()
    {
        PlayerState p = Harness.Returning("zhouyu233", "Gongjin");
        Harness.EnterGame("zhouyu233");
        // Lu Su makes him a friend (FriendMgr.RequestAddFriend's request): a friend mail tells him.
        RawPlayer lu = new RawPlayer("lusu234", "Zijing");
        // A friend request keyed by FriendOnePageResult: lu's user name, do type 0 and the
        // receiver's user id.
        lu.Send(OperationCode.RequestFriends, new Dictionary<byte, object> { { (byte)FriendOnePageResult.UserName, "lusu234" }, { (byte)FriendOnePageResult.DoType, (byte)0 }, { (byte)FriendOnePageResult.FriendId, p.Account.UserId } });
        // Takes lu's answer to the friend request before the mail screen is opened.
        Assert.NotNull(lu.Next(OperationCode.RequestFriends));
        OpenMail();
        ReplyToTheFirstFriendMail("Zijing");
        // Adding a friend produces a friend mail with this text.
        Assert.Equal("Zijing added you as a friend.", Rows()[0].labelContent.text);

        PlayerHost.Click(MailView + "panelObjReply/btnSend");
        // An empty reply is refused before anything is sent.
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("Write something first")));
        // The reply panel is opened again from the friend mail before the reply is typed.
        ReplyToTheFirstFriendMail("Zijing");
        PlayerHost.Type(MailView + "panelObjReply/input", "Let us ally with Liu Bei");
        PlayerHost.Click(MailView + "panelObjReply/btnSend");
        // The reply reaches lu as an SSendMail message, read back into a MailSystemSend.
        MailSystemSend mail = new MailSystemSend(lu.Next(OperationCode.SSendMail));
        Assert.Equal(MailSystemSend.OpType.OpType_AddNew, mail.mOpType);
        Assert.Equal((byte)1, mail.byMailType);
        Assert.Equal("Gongjin", mail.sName);
        Assert.Equal("Let us ally with Liu Bei", mail.sContent);
        // The reply comes from Gongjin's user id, and lu's server state holds exactly this one
        // mail.
        Assert.Equal(p.Account.UserId, mail.nFromId);
        Assert.Single(lu.State.Mails);
        lu.Leave();
    }

    [Fact]
    public void AMailToAPlayerWhoDoesNotExistIsRefused()
    {
        PlayerState p = Harness.Returning("huanggai235", "Gongfu");
        // A friend mail from an id that no account holds, so a reply to it has no recipient.
        Harness.Server.Rules.AddMail(p, new Mail { Type = 1, Name = "Nobody", Content = "Guess who", FromId = 999999, Image = p.Cards[0].CardId });
        Harness.EnterGame("huanggai235");
        OpenMail();
        ReplyToTheFirstFriendMail("Nobody");
        PlayerHost.Type(MailView + "panelObjReply/input", "Who are you?");
        PlayerHost.Click(MailView + "panelObjReply/btnSend");
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("No player has that ID")));
    }

    [Fact]
    public void TheGmMailCommandSendsASystemMailWithItsAward()
    {
        Harness.Returning("lvmeng236", "Ziming");
        Harness.EnterGame("lvmeng236");
        // The GM panel is opened through GmTests' helper.
        GmTests.OpenTheGmPanel();
        PlayerHost.Type("SuperGMUI(Clone)/scrInputGM", "mail 2 4 4200004 potions drink");
        PlayerHost.Click("SuperGMUI(Clone)/btnGMSubmit");
        // The GM command makes exactly one system mail on the client.
        Assert.True(Harness.RunUntil(() => MailManager.GetInstance().mailsListSystem.Count == 1));
        MailInfo mail = MailManager.GetInstance().mailsListSystem[0];
        Assert.Equal("potions", mail.SName);
        Assert.Equal("drink", mail.SContent);
        DialogAwardInfo award = UIHelper.GetRewardInfo(mail.SAttment)[0];
        // The award read from the mail's attachment is 2 of item 4200004.
        Assert.Equal(new long[] { (long)AwardType.Item, 4200004, 2 }, new[] { (long)award.mType, award.mID, award.mCount });
    }
}
