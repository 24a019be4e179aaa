/*
 * Drives the chat window end to end. The test client clicks through the UI, while each RawPlayer
 * acts as another player by sending raw operation dictionaries to the server and reading the
 * replies it gets. Lines typed in the UI or sent by a RawPlayer are checked in two places: in the
 * window's world or private lists, found by their text, and in what the other players receive. The
 * first test covers world broadcast, private targeting and the 30-line world cap. The second
 * covers the info panel, adding a friend, private chat and the fight-helper list.
 */
using System.Collections.Generic;
using Assets.Script.Friend;
using CardGame.Enums;
using Player;
using SanGuo.Common;
using Server;
using UnityEngine;
using Xunit;

public class ChatTests
{
    /// <summary>
    /// Chat panels sit under this parent, but the player info panel (Info) hangs directly under
    /// UIManager, so it has its own root path.
    /// </summary>
    const string Views = "UIManager/m_gbAllUIParent/";
    const string Chat = Views + "chat_system(Clone)/";
    const string Info = "UIManager/chat_friend(Clone)/";

    static void OpenChat()
    {
        PlayerHost.Click("UIManager/m_gbMainBtnBar/Btn_Menu");
        PlayerHost.Click(Views + "Menu(Clone)/m_Table/Btn_Chat");
        // Checking that ChatManager's uiWindow is the shown instance ensures pushed lines are
        // drawn in the window this test inspects.
        Assert.Equal(GameUIType.ChatWindow, UIManager.GetIns().CurShowUI);
        Assert.Same(ChatWindow.Instance, ChatManager.instance.uiWindow);
    }

    /// <summary>The line of that text in the world list (or the private list) of the chat window.</summary>
    static UIChatSentence Line(string content, bool world = true)
    {
        // Returning null while the window is closed lets RunUntil predicates poll before the
        // window exists.
        if (ChatWindow.Instance == null) return null;
        GameObject list = world ? ChatWindow.Instance.worldListRoot : ChatWindow.Instance.privateListRoot;
        // Passing true to GetComponentsInChildren includes inactive lines; Find gives the first
        // line with that text, or null.
        return new List<UIChatSentence>(list.GetComponentsInChildren<UIChatSentence>(true)).Find(l => l.content.text == content);
    }

    static void Say(string text)
    {
        // The text must be typed before the click, because the send button reads the input field.
        PlayerHost.Type(Chat + "input", text);
        PlayerHost.Click(Chat + "sendButton");
    }

    /// <summary>The other player's chat line (ChatManager.SendChat's request).</summary>
    static void SayFrom(RawPlayer from, ChatChannel channel, long targetId, string text)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        // The request carries the sender's own user id and key, so the server handles it as coming
        // from that RawPlayer.
        new TalkMessage(from.State.Account.UserId.ToString(), (int)channel, (int)targetId, string.Empty, text, from.State.Account.Key).ToDictionary(ref d);
        from.Send(OperationCode.SendTalkMessage, d);
    }

    /// <summary>The world lines the other player's chat window gets when it asks (ChatManager.RequestReceiveWorldChat's request).</summary>
    static List<string> WorldLinesOf(RawPlayer player)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        new ChatMessage(player.State.Account.UserId.ToString(), 0, player.State.Account.Key).ToDictionary(ref d);
        player.Send(OperationCode.ChatMessage, d);
        // The method waits up to one second for the reply; with no reply it returns an empty list,
        // so callers can compare whole lists.
        Dictionary<byte, object> lines = player.Next(OperationCode.TalkWorldMessage, 1f);
        return lines == null ? new List<string>() : new List<string>(new ChatMessageList(lines).sContent);
    }

    [Fact]
    public void WorldLinesReachEveryPlayerAndAPrivateLineOnlyItsTarget()
    {
        PlayerState p = Harness.Returning("liubei241", "Xuande");
        Harness.EnterGame("liubei241");
        RawPlayer guan = new RawPlayer("guanyu242", "Yunchang");
        RawPlayer zhang = new RawPlayer("zhangfei243", "Yide");
        // The results are thrown away; each player just asks for world lines once before any line
        // is sent.
        WorldLinesOf(guan);
        WorldLinesOf(zhang);
        OpenChat();

        // An empty line is not sent; a line goes to the world list of the sender and of the others.
        PlayerHost.Click(Chat + "sendButton");
        Say("We swear brotherhood");
        Assert.True(Harness.RunUntil(() => Line("We swear brotherhood") != null));
        Assert.Equal(new List<string> { "We swear brotherhood" }, WorldLinesOf(guan));
        SayFrom(guan, ChatChannel.World, 0, "In the peach garden");
        // The longer wait covers the line's round trip from another player through the server.
        Assert.True(Harness.RunUntil(() => Line("In the peach garden") != null, 5f));
        Assert.Equal("Yunchang", Line("In the peach garden").name.text);
        // Zhang gets both world lines, in the order they were sent.
        Assert.Equal(new List<string> { "We swear brotherhood", "In the peach garden" }, WorldLinesOf(zhang));

        // A private line reaches its target alone; the private tab's dot tells of it.
        SayFrom(guan, ChatChannel.Self, p.Account.UserId, "Elder brother");
        Assert.True(Harness.RunUntil(() => Line("Elder brother", false) != null));
        Assert.NotNull(GameObject.Find(Chat + "PrivateChannelButton/redPointPrivateChannel"));
        // The sender gets its own private line back, naming the target.
        ChatMessageList own = new ChatMessageList(guan.Next(OperationCode.TalkprivateMessage));
        Assert.Equal("Xuande", own.targetName[0]);
        // Zhang is not the target, so nothing should arrive within half a second.
        Assert.Null(zhang.Next(OperationCode.TalkprivateMessage, 0.5f));

        // The world list keeps its last 30 lines; the oldest one dropped moves up the world lines alone.
        float privateY = Line("Elder brother", false).transform.localPosition.y;
        // These are 29 more world lines, 31 in all. With a cap of 30 only the first line drops,
        // and "In the peach garden" stays.
        for (int i = 3; i <= 31; i++) SayFrom(guan, ChatChannel.World, 0, "Line " + i);
        Assert.True(Harness.RunUntil(() => Line("Line 31") != null, 10f));
        Assert.Null(Line("We swear brotherhood"));
        // The private list must not move when the world list drops a line.
        Assert.Equal(privateY, Line("Elder brother", false).transform.localPosition.y);
        guan.Leave();
        zhang.Leave();
    }

    /// <summary>
    /// Sums the table fight value of each lineup card at its level. A rid of 0 matches no card, and
    /// unknown rids add nothing. For example, cards worth 100 and 80 plus an empty slot give 180.
    /// </summary>
    static int FightOf(PlayerState p)
    {
        int fight = 0;
        foreach (long rid in p.Lineup)
        {
            OwnedCard c = p.Cards.Find(x => rid != 0 && x.Rid == rid);
            if (c != null) fight += NewCardManager.GetInst().GetNewCardFight(c.CardId, c.Level);
        }
        return fight;
    }

    [Fact]
    public void APlayerSeenInTheChatIsAddedAsAFriendTalkedToAndOfferedAsAFightHelper()
    {
        PlayerState p = Harness.Returning("caocao244", "Mengde");
        Harness.EnterGame("caocao244");
        RawPlayer xu = new RawPlayer("xuchu245", "Zhongkang");
        SayFrom(xu, ChatChannel.World, 0, "Who will ride with me?");
        OpenChat();
        Assert.True(Harness.RunUntil(() => Line("Who will ride with me?") != null));

        // His head shows his info, with the add-friend button live for one who is no friend.
        PlayerHost.Click(Line("Who will ride with me?").headIcon.gameObject);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Info + "name") != null));
        Assert.Equal("Zhongkang", Harness.Label(Info + "name"));
        Assert.Equal("1", Harness.Label(Info + "level"));
        Assert.Equal(FightOf(xu.State).ToString(), Harness.Label(Info + "fightValue"));
        // A predicate that is never true just runs 0.1 seconds of frames, so the button colour can
        // settle before it is read.
        Harness.RunUntil(() => false, 0.1f);
        Assert.NotEqual(Color.gray, GameObject.Find(Info + "addFriendButton/addFrientButtonBG").GetComponent<UISprite>().color);
        PlayerHost.Click(Info + "addFriendButton");
        // Clicking add closes the info panel.
        Assert.Null(GameObject.Find(Info + "name"));
        Assert.True(Harness.RunUntil(() => FriendMgr.GetInst().IsFriend(xu.Id)));
        Dictionary<byte, object> told = xu.Next(OperationCode.RequestFriends);
        // Xu is told of the request through a RequestFriends push whose ID array holds only the
        // adder.
        Assert.Equal(new[] { p.Account.UserId }, (long[])told[(byte)FriendOnePageResult.ID]);
        Assert.Contains(xu.State.Mails, m => m.Type == 1 && m.FromId == p.Account.UserId);

        // Now a friend: the button is grey; private chat goes to him alone.
        PlayerHost.Click(Line("Who will ride with me?").headIcon.gameObject);
        Assert.True(Harness.RunUntil(() => GameObject.Find(Info + "name") != null));
        Harness.RunUntil(() => false, 0.1f);
        Assert.Equal(Color.gray, GameObject.Find(Info + "addFriendButton/addFrientButtonBG").GetComponent<UISprite>().color);
        // The private chat button sets the chat's target, which shows in the label as "对" plus the
        // name plus "说：".
        PlayerHost.Click(Info + "addPrivateChat");
        Assert.Equal("对Zhongkang说：", Harness.Label(Chat + "targetNameLabel"));
        Say("Guard my tent tonight");
        Assert.Equal("Guard my tent tonight", new ChatMessageList(xu.Next(OperationCode.TalkprivateMessage)).sContent[0]);
        Assert.True(Harness.RunUntil(() => Line("Guard my tent tonight", false) != null));
        Assert.Equal("对Zhongkang说", Line("Guard my tent tonight", false).name.text);

        // His own head is not looked at.
        PlayerHost.Click(Chat + "WorldChannelButton");
        Say("Bring wine");
        Assert.True(Harness.RunUntil(() => Line("Bring wine") != null));
        PlayerHost.Click(Line("Bring wine").headIcon.gameObject);
        Assert.True(Harness.RunUntil(() => Harness.ErrorShown("You cannot look at yourself")));

        // The friend list and the fight's helpers hold him.
        FriendMgr.GetInst().FirendDictionary.Clear();
        FriendMgr.GetInst().RequestFrendList();
        Assert.True(Harness.RunUntil(() => FriendMgr.GetInst().IsFriend(xu.Id)));
        Assert.Equal("Zhongkang", FriendMgr.GetInst().GetFriendInfoByID(xu.Id).PlayerName);
        FriendMgr.GetInst().RequestFightFrendList(0);
        Assert.True(Harness.RunUntil(() => FriendMgr.GetInst().FightFriendList.Count == 1));
        Assert.Equal(xu.Id, FriendMgr.GetInst().FightFriendList[0].PlayerId);
        // LeadId is the card id of the first card in Xu's lineup.
        Assert.Equal(xu.State.Cards.Find(c => c.Rid == xu.State.Lineup[0]).CardId, FriendMgr.GetInst().FightFriendList[0].LeadId);
        xu.Leave();
    }
}
