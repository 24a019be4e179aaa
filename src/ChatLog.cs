/*
 * Keeps a player's in-game chat in two channels, private (ChatChannel.Self) and world, and shows
 * it in a popup window. ChatManager is a single shared instance: it holds both line lists, limits
 * how often the player may send, builds server requests, and saves the private list to a per-user
 * XML file through ChatXML. Lines from the server pass through ParseChatMessage into AddSentence,
 * which trims the list, stores the line and, when the window is open, has ChatWindow place a row
 * for it. OpenWindow must show the window first, so that ChatWindow.Instance is set before the
 * saved lines are added. ChatTargetInfoWindow is the popup for a player whose head was clicked,
 * and it hands a chosen target back to the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CardGame.Enums;
using System.Xml;
using System;
using System.IO;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Friend;
using SanGuo.Common;


/// <summary>
/// 1.每次发送一条世界聊天消息时候，控制器会查看客户端这边的时间戳，判断比上一条消息是否小于3秒，如果小于3秒就强制更新时间戳
///（保证一个人发话时间不少于设计的最小间隔）
///
///2.如果小于3秒，先判断超过3S的有几条，清除超过3秒的，然后判断小于3S的数量，是否小于5条，如果小于5条，那么可以发言，
///如果大于5条清除最前面的，强制更新时间戳，直到小于5条（这样客户端那边看到的消息更新速度是符合玩家的等待时间的）
/// </summary>
public class ChatManager
{
    /// <summary>
    /// Limit on the private list: AddSentence removes the oldest private lines until fewer than
    /// this many remain, then adds the new one, so the list holds at most 30.
    /// </summary>
    public const int PrivateSentenceCount = 30;
    /// <summary>
    /// Besides its name, this value is the longest message ContentCondition accepts: 50 characters,
    /// so 51 is refused and 50 passes.
    /// </summary>
    public const int WorldSentenceCount = 50;
    /// <summary>
    /// ParseChatMessage compares the private list length with this value when it picks which lines
    /// to write to the XML file.
    /// </summary>
    public const int PrivateCacheCount = 30;
    /// <summary>
    /// Limit on the world list, used by AddSentence in place of WorldSentenceCount: with 30 lines
    /// stored, the oldest is removed before the 31st is added.
    /// </summary>
    public const int WorldCacheCount = 30;

    const string ChatViewPath = "NewUIPrefab/chat_system";

    public const string OtherSentencePath = "NewUIPrefab/chat_unit";
    public const string MySentencePath = "NewUIPrefab/chat_unit2";
    /// <summary>
    /// Prefab loaded by ChatTargetInfoWindow.ShowUI the first time the player popup is needed.
    /// </summary>
    public const string ChatFriend = "NewUIPrefab/chat_friend";

    ///两次请求世界聊天的时间间隔
    public const int WorldChatRequestInterval = 3;

    /// <summary>
    /// Current private-chat target. SetPrivateTarget writes it, and ChatWindow reads it when the
    /// send button is pressed and when the window starts.
    /// </summary>
    public int targetId = 0;
    public string targetName = string.Empty;
    /// <summary>
    /// Channel the window is showing. ClickSentenceHead uses it to decide what a head click does,
    /// and ChatWindow.ClickSendButton uses it to pick the send path.
    /// </summary>
    public ChatChannel curChannel = ChatChannel.World;
    /// <summary>
    /// Null while the window is closed. Every method that would touch rows checks this first, so
    /// lines received while it is null are only stored, not shown.
    /// </summary>
    public ChatWindow uiWindow;
    public ChatTargetInfoWindow uiTargetInfo;

    /// <summary>
    /// 聊天功能计时用
    /// </summary>
    List<SendMessageInfo> sendMessages = new List<SendMessageInfo>();

    private class SendMessageInfo
    {
        public SendMessageInfo(ChatChannel channel, float time, string content)
        {
            this.channel = channel;
            this.realtimeSinceStartup = time;
            this.content = content;
        }

        /// <summary>
        /// 渠道
        /// </summary>
        public ChatChannel channel { get; private set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// 发送的内容
        /// </summary>
        public string content { get; private set; }
    }

    /// <summary>
    /// 私聊记录
    /// 
    /// </summary>
    List<SentenceDate> sentenceList = new List<SentenceDate>();
    /// <summary>
    /// World lines received from the server. Only this list feeds GetLasetWorldChatId. It is never
    /// written to the XML file, because ReceiveChatMessage and ParseChatMessage save only
    /// sentenceList or a selection of it.
    /// </summary>
    List<SentenceDate> worldSentenceList = new List<SentenceDate>();

    /// <summary>
    /// Highest sentenceId in worldSentenceList, or -1 when that list is empty. It is recomputed
    /// after each parse and when the window opens.
    /// </summary>
    int lastWorldChatId = -1;

    private ChatManager()
    {
        sentenceList = new List<SentenceDate>();
        worldSentenceList = new List<SentenceDate>();
    }

    /// <summary>
    /// Created by the static initializer, so instance is never null. Only LeaveGame replaces it,
    /// with a fresh object that has empty lists and no target.
    /// </summary>
    static ChatManager _instance = new ChatManager();
    public static ChatManager instance
    {
        get
        {
            return _instance;
        }
        private set
        {
            _instance = value;
        }
    }

    /// <summary>离开游戏: the next player's chat starts from his own log, with no target.</summary>
    public static void LeaveGame()
    {
        instance = new ChatManager();
    }

    /// <summary>
    /// 收到新的 私聊 消息时候，如果窗口没打开，就调用此方法，
    /// 窗口打开后，再设置为null
    /// </summary>
    public System.Action HaveNewPrivateChat;

    /// <summary>
    /// Shows the window through UIManager and takes the instance that ChatWindow.Awake registered.
    /// It loads saved private lines only while the in-memory list is empty, so a second opening
    /// does not read the file again or duplicate lines. It then adds a row for each stored private
    /// line, scrolls the private panel and asks for world chat once. ChatWindow.Start starts its
    /// own repeating request after this.
    /// </summary>
    public void OpenWindow()
    {
        UIManager.GetIns().ShowUI(GameUIType.ChatWindow, null);
        instance.uiWindow = ChatWindow.Instance;

        //初始化聊天记录

        //从XML读取私聊记录条数 

        if (sentenceList.Count == 0)
        {
            // ReadXML clears the list before filling it. It reads whatever channels were saved, so
            // world entries are removed from the end backwards, which keeps the indexes still to
            // be visited valid after each RemoveAt.
            ChatXML.ReadXML(sentenceList);

            //去除世界聊天的记录 
            for (int i = sentenceList.Count - 1; i >= 0; i--)
            {
                if (sentenceList[i].channel == ChatChannel.World)
                {
                    sentenceList.RemoveAt(i);
                }
            }
        }

        // Only private lines get rows here. World rows appear as the server answers the request
        // below, because worldSentenceList is left untouched.
        foreach (SentenceDate date in sentenceList)
        {
            AddUISentence(date);
        }


        //赋值最后一个世界聊天记录Id
        lastWorldChatId = GetLasetWorldChatId();
        //打开界面后直接打开私聊频道
        uiWindow.ShowLastChat(ChatChannel.Self);

        //请求服务器发送新世界聊天数据
        this.RequestReceiveWorldChat();
    }

    /// <summary>
    /// Takes a GameObject so it can be used directly as the close button's click handler, which
    /// ChatWindow.Start sets up. It closes the player popup first, then the window. Setting
    /// uiWindow to null afterwards makes later arrivals skip the UI.
    /// </summary>
    public void CloseWindow(GameObject sender)
    {
        if (uiTargetInfo != null)
        {
            uiTargetInfo.CloseWindow();
        }
        uiWindow.CloseUI(null);
        uiWindow = null;
    }

    /// <summary>
    /// On the world channel a head click asks the server about that player, and the answer opens
    /// ChatTargetInfoWindow. On the private channel it makes the sender the target at once. Any
    /// other channel does nothing.
    /// </summary>
    public void ClickSentenceHead(SentenceDate date)
    {
        switch (instance.curChannel)
        {
            case ChatChannel.World:
                {
                    instance.SendRequestChatTargetInfo(date.senderName, date.senderId);
                }
                break;
            case ChatChannel.Self:
                {
                    instance.SetPrivateTarget(date.senderName, date.senderId);
                }
                break;
        }

    }

    /// <summary>
    /// 加入一条，私聊 或是世界聊天， 超过数量时， 先删除最早的一条。
    /// </summary>
    /// <param name="date"></param>
    void AddSentence(SentenceDate date)
    {
        // The oldest lines are removed before the add, and their rows are removed too, so the list
        // and the window never hold more than the limit. The while loop also brings an over-full
        // list back within the limit in one call.
        switch (date.channel)
        {
            case ChatChannel.Self:
                {
                    while (sentenceList.Count >= PrivateSentenceCount)
                    {
                        SentenceDate dd = sentenceList[0];
                        if (uiWindow != null)
                        {
                            // DeleteSentence finds the row by reference to the same SentenceDate
                            // object, so the row is found only if it was built from this exact
                            // instance.
                            uiWindow.DeleteSentence(dd);
                        }

                        sentenceList.RemoveAt(0);
                    }
                } break;
            case ChatChannel.World:
                {
                    while (worldSentenceList.Count >= WorldCacheCount)
                    {
                        SentenceDate dd = worldSentenceList[0];
                        if (uiWindow != null)
                        {
                            uiWindow.DeleteSentence(dd);
                        }

                        worldSentenceList.RemoveAt(0);
                    }
                } break;
            default:
                break;
        }

        // Lines on any channel other than Self or World are neither trimmed nor stored. They are
        // still passed to the window below.
        switch (date.channel)
        {
            case ChatChannel.Self:
                {
                    sentenceList.Add(date);
                } break;
            case ChatChannel.World:
                {
                    worldSentenceList.Add(date);
                } break;
            default:
                break;
        }

        AddUISentence(date);
    }

    /// <summary>
    /// Adds a row only when the window exists. The stored lists stay the source of truth, and
    /// OpenWindow replays them.
    /// </summary>
    void AddUISentence(SentenceDate date)
    {
        if (uiWindow != null)
        {
            uiWindow.AddSentence(date);
        }
    }

    /// <summary>
    /// Stores one line and then rewrites the whole private log file, whatever channel the line is
    /// on.
    /// </summary>
    public void ReceiveChatMessage(SentenceDate date)
    {
        AddSentence(date);
        ChatXML.WriteXML(sentenceList);
    }

    /// <summary>
    /// Sends request code 201 carrying the user name and secret key. The answer arrives later
    /// through ReceiveWorldChatMessage. ChatWindow.GetWorldChat calls this every
    /// WorldChatRequestInterval seconds while the window is open.
    /// </summary>
    public void RequestReceiveWorldChat()
    {
        Debug.LogWarning(" 请求一次 世界聊天消息， lastWorldChatId=" + lastWorldChatId);

        Dictionary<byte, object> resDatas = new Dictionary<byte, object>();
        ChatMessage msg = new ChatMessage(SanGuoLogin.UserName, 0, SanGuoLogin.SSECRET_KEY);
        msg.ToDictionary(ref resDatas);
        bool bRet = SanGuoClient.GetActiveInst().Request(201, resDatas, true, 0, false, false);
    }

    /// <summary>
    /// After the new lines are stored, the world panel is scrolled to the bottom. ShowLastChat
    /// skips this if the player dragged that panel within the last 3 seconds.
    /// </summary>
    public void ReceiveWorldChatMessage(ChatMessageList list)
    {
        ParseChatMessage(list, ChatChannel.World);
        if (uiWindow != null)
        {
            uiWindow.ShowLastChat(ChatChannel.World);
        }
    }

    /// <summary>
    /// With the window open, the private panel scrolls down. If the player is viewing the world
    /// channel, the red dot on the private tab is lit. With the window closed, the
    /// HaveNewPrivateChat callback is invoked instead, if one is set.
    /// </summary>
    public void ReceivePrivateChatMessage(ChatMessageList list)
    {
        ParseChatMessage(list, ChatChannel.Self);
        if (uiWindow != null)
        {
            uiWindow.ShowLastChat(ChatChannel.Self);
            if (curChannel == ChatChannel.World)
            {
                uiWindow.SetPrivateChanelFlag(true);
            }
        }
        else
        {
            if (HaveNewPrivateChat != null)
            {
                HaveNewPrivateChat();
            }
        }
    }

    /// <summary>
    /// Builds one SentenceDate for each index of the message list. Every array (nId, sContent,
    /// roleId, sName, roleHeadID, roleType, and targetId and targetName for private lines) is read
    /// at the same index, so each must be at least as long as nId. Each line goes through
    /// AddSentence, so trimming and row creation happen one line at a time in arrival order.
    /// </summary>
    void ParseChatMessage(ChatMessageList list, ChatChannel channel)
    {
        Debug.Log("解析接收消息， count=" + list.nId.Length + " , 渠道为 ：" + channel);

        for (int i = 0; i < list.nId.Length; i++)
        {
            Debug.LogWarning("消息 i=" + i + " , content=" + list.sContent[i]);

            int nId = list.nId[i];
            string content = list.sContent[i];
            int roleId = list.roleId[i];
            string name = list.sName[i];
            int headId = list.roleHeadID[i];
            RoleType roleType = (RoleType)list.roleType[i];

            int targetId = 0;
            string targetName = string.Empty;
            // Target fields are read only for private lines. World lines keep targetId 0 and an
            // empty targetName.
            if (channel == ChatChannel.Self)
            {
                targetId = list.targetId[i];
                targetName = list.targetName[i];
            }
            UIDebug.Log("targetID =" + targetId, UIDebugLogType.Debug);
            UIDebug.Log("targetName=" + targetName, UIDebugLogType.Debug);

            SentenceDate date = new SentenceDate(nId, channel, content, roleId, name, headId, roleType, targetId, targetName);

            AddSentence(date);
        }



        ///确保拿到发给自己的聊天纪录
        List<SentenceDate> sends = new List<SentenceDate>();
        if (sentenceList.Count > PrivateCacheCount)
        {
            for (int i = sentenceList.Count - PrivateCacheCount; i >= 0; i--)
            {
                sends.Add(sentenceList[i]);
            }
        }
        else
        {
            foreach (SentenceDate date in sentenceList)
            {
                sends.Add(date);
            }
        }
        ChatXML.WriteXML(sends);
        sends.Clear();
        sends = null;

        // Recomputed after every batch. For stored world ids 7, 12 and 9 this gives 12.
        lastWorldChatId = GetLasetWorldChatId();
    }

    public void SendWorldChat(string content)
    {
        SendChat(content, ChatChannel.World, string.Empty, 0);
    }

    public void SendPrivateChat(string content, string targetName, int targetId)
    {
        SendChat(content, ChatChannel.Self, targetName, targetId);
    }

    /// <summary>
    /// Each attempt is stamped with Time.realtimeSinceStartup, which keeps running while the game
    /// is paused or time-scaled. An attempt is recorded in sendMessages only when CanSendMessage
    /// allows it, so refused attempts do not count against later ones. The send limit is shared by
    /// both channels.
    /// </summary>
    public void SendChat(string content, ChatChannel channel, string targetName, int targetId)
    {
        SendMessageInfo info = new SendMessageInfo(channel, Time.realtimeSinceStartup, content);


        if (CanSendMessage(info))
        {
            Debug.Log(" 可以发送！！！ channel=" + (int)channel + ",内容为=" + content);
            sendMessages.Add(info);

            Dictionary<byte, object> resDatas = new Dictionary<byte, object>();
            TalkMessage msg = new TalkMessage(SanGuoLogin.UserName, (int)channel,
                                              targetId, targetName, content, SanGuoLogin.SSECRET_KEY);
            msg.ToDictionary(ref resDatas);
            // Request code 203 carries the user name, channel number, target id and name (0 and
            // empty for world chat), the text and the secret key. The sent line is not added
            // locally here.
            bool bRet = SanGuoClient.GetActiveInst().Request(203, resDatas, true, 0, false, false);
        }
    }

    /// <summary>
    /// Request code 205 sends only the id. The name appears only in the log line. The answer comes
    /// back through ReceiveTargetPlayerInfo.
    /// </summary>
    public void SendRequestChatTargetInfo(string name, int id)
    {
        Debug.LogWarning("发送获取对话玩家请求 name=" + name + ",id=" + id);
        var res = new Dictionary<byte, object>();
        TalkRoleResult msg = new TalkRoleResult(SanGuoLogin.UserName, id, SanGuoLogin.SSECRET_KEY);
        msg.ToDictionary(ref res);
        bool ret = SanGuoClient.GetActiveInst().Request(205, res, true, 0, false, false);
    }

    /// <summary>
    /// 收到了对话玩家的信息
    /// </summary>
    /// <param name="info"></param>
    public void ReceiveTargetPlayerInfo(TalkRoleMessage info)
    {
        // The returned window is kept so that CloseWindow and ChatWindow.ChangeChannel can close
        // it.
        Debug.LogWarning(" 收到对话玩家信息 名字=" + info.Username + ",战斗力=" + info.Fight);

        //显示窗口， 
        uiTargetInfo = ChatTargetInfoWindow.ShowUI(info);
    }

    /// <summary>
    /// The &amp;&amp; stops at the first false result, so when the time check fails,
    /// ContentCondition is not run and no length error is shown.
    /// </summary>
    private bool CanSendMessage(SendMessageInfo info)
    {
        if (TimeCondition(info) && ContentCondition(info))
        {
            return true;
        }
        else
            return false;
    }


    /// <summary>
    /// Drops from sendMessages every send that is more than T1 seconds older than this attempt and
    /// counts the rest. If T2 or more remain, the attempt is refused. Example with sends at 0, 1, 2
    /// and 2.5 s: an attempt at 2.8 s finds all four within 3 s and is refused, while one at 3.5 s
    /// drops the send at 0 and is allowed with three remaining.
    /// </summary>
    private bool TimeCondition(SendMessageInfo info)
    {
        float T1 = 3f;
        float T2 = 4f;
        int count = 0;
        // The loop goes from the end of the list backwards, so RemoveAt does not shift the entries
        // still to be visited.
        for (int i = sendMessages.Count - 1; i >= 0; i--)
        {
            float dTime = info.realtimeSinceStartup - sendMessages[i].realtimeSinceStartup;
            if (dTime > T1)
            {
                sendMessages.RemoveAt(i);
            }
            else
            {
                count++;
            }
        }
        if (count >= T2)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Refuses empty text, and refuses text longer than WorldSentenceCount characters. Only the
    /// length case shows the ChatOverLength error popup.
    /// </summary>
    private bool ContentCondition(SendMessageInfo info)
    {
        bool bRet = true;
        if (string.IsNullOrEmpty(info.content))
        {
            bRet = false;
        }

        int contMax = ChatManager.WorldSentenceCount;
        if (info.content.Length > contMax)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.ChatOverLength, DialogType.Error, null, ErrCodeEnum.NULL, null);
            bRet = false;
            Debug.LogWarning("聊天单句不能超过 50字," + info.content.Length);
        }
        return bRet;
    }

    /// <summary>
    /// Also updates the window label, so it expects uiWindow to be set. Its callers, the head click
    /// and the popup's private-chat button, run only while the window is open.
    /// </summary>
    public void SetPrivateTarget(string name, int id)
    {
        instance.targetName = name;
        instance.targetId = id;
        uiWindow.SetPrivateTarget(name, id);

    }

    /// <summary>
    /// Linear maximum of sentenceId over the world list, starting from -1, so an empty list returns
    /// -1.
    /// </summary>
    int GetLasetWorldChatId()
    {
        int id = -1;
        foreach (SentenceDate date in worldSentenceList)
        {
            if (date.sentenceId > id)
                id = date.sentenceId;
        }
        return id;
    }
}

/// <summary>
/// 世界聊天中， 点击玩家头像，弹出的界面
/// </summary>
public class ChatTargetInfoWindow : MonoBehaviour
{
    /// <summary>
    /// One popup at a time. ShowUI reuses this object, and CloseWindow clears it so the next ShowUI
    /// loads a new prefab.
    /// </summary>
    static ChatTargetInfoWindow instance;
    public GameObject closeButton;
    public GameObject addFriendButton;
    public GameObject addPrivateChat;

    public int roleId;
    public int headId;
    public UILabel name;
    public UILabel fightValue;
    public UILabel level;
    public UIHead headIcon;

    public UISprite addFrientButtonBG;

    /// <summary>
    /// Loads the prefab only when no popup exists, then fills in the fields from the server answer.
    /// RoleID arrives as a string and int.Parse throws if it is not numeric. The head icon is set
    /// only when NewCardManager knows the head id, otherwise the previous icon stays.
    /// </summary>
    public static ChatTargetInfoWindow ShowUI(TalkRoleMessage info)
    {
        if (instance == null)
        {
            instance = LoadChatTargetInfoWindow(ChatManager.ChatFriend);
        }

        instance.roleId = int.Parse(info.RoleID);
        instance.name.text = info.Username;
        instance.level.text = info.Leve.ToString();
        instance.fightValue.text = info.Fight.ToString();
        instance.headId = info.RoleHeadID;

        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(instance.headId);

        if (cardInfo != null)
        {
            instance.headIcon.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(cardInfo));
        }
        return instance;
    }

    /// <summary>
    /// Parents the instance under the object tagged SuperPanel with unit scale. It keeps the
    /// prefab's x and y and sets z to -1200, next to the -1000 that the chat window uses.
    /// </summary>
    static ChatTargetInfoWindow LoadChatTargetInfoWindow(string path)
    {
        UnityEngine.Object res = Resources.Load(path);
        GameObject gg = Instantiate(res) as GameObject;
        Vector3 ppp = gg.transform.localPosition;
        gg.transform.parent = GameObject.FindWithTag("SuperPanel").transform;
        gg.transform.localScale = Vector3.one;
        ppp.z = -1200f;
        gg.transform.localPosition = ppp;
        return gg.GetComponent<ChatTargetInfoWindow>();
    }

    /// <summary>
    /// Start runs once for this component, so the friend check uses the roleId written by the first
    /// ShowUI. If the player is already a friend, the button is greyed and gets no click handler.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(closeButton).onClick = ClickCloseButton;


        UIEventListener.Get(addPrivateChat).onClick = ClickAddPrivateChatButton;

        if (!FriendMgr.GetInst().IsFriend(roleId))
        {
            UIDebug.LogWarning("roleId==" + roleId);
            UIEventListener.Get(addFriendButton).onClick = ClickAddFriendButton;
        }
        else
        {
            addFrientButtonBG.color = Color.gray;
        }
    }

    public void ClickCloseButton(GameObject sender)
    {
        CloseWindow();
    }

    public void ClickAddFriendButton(GameObject sender)
    {
        FriendMgr.GetInst().RequestAddFriend(roleId);
        CloseWindow();
        Debug.Log(" add friend ");
    }

    /// <summary>
    /// Sets the target and switches the channel in the manager and the window. ChangeChannel also
    /// closes this popup through uiTargetInfo before CloseWindow below is reached.
    /// </summary>
    public void ClickAddPrivateChatButton(GameObject sender)
    {
        Debug.Log(" add private chat");
        ChatManager.instance.SetPrivateTarget(name.text, roleId);
        ChatManager.instance.curChannel = ChatChannel.Self;
        ChatManager.instance.uiWindow.ChangeChannel(ChatChannel.Self);
        CloseWindow();

    }

    /// <summary>
    /// Clears both the static reference and the manager's reference, so nothing keeps pointing at
    /// the destroyed object.
    /// </summary>
    public void CloseWindow()
    {
        Destroy(gameObject);
        instance = null;
        ChatManager.instance.uiTargetInfo = null;
    }
}

/// <summary>
/// The chat popup. World and private rows live in one list, each tagged with its channel. Each
/// channel sits in its own draggable panel with automatic scrolling to the newest line, which
/// pauses for 3 seconds after the player drags. While open, it asks the manager for world chat
/// every WorldChatRequestInterval seconds.
/// </summary>
public class ChatWindow : UIPopupBase
{

    public GameObject closeButton;
    public GameObject sendButton;

    public GameObject WorldChannelButton;
    public GameObject PrivateChannelButton;

    public GameObject WorldChannel;
    UIDraggablePanel worldDragPanel;
    public GameObject worldListRoot;

    public GameObject privateChannel;
    UIDraggablePanel privateDragPanel;
    public GameObject privateListRoot;
    public GameObject redPointPrivateChannel;

    public UILabel sendLabel;
    public UILabel targetNameLabel;

    /// <summary>
    /// 将持续不断的，收到服务器发送的信息
    /// </summary>
    public bool bDuritionGetWorldChat;
    /// <summary>
    /// Every row in both channels, in the order they were added. Positions, scroll heights and
    /// deletion all depend on this order.
    /// </summary>
    List<UIChatSentence> sententces;

    public UISprite worldButtonBottomPic;
    public UISprite privateButtonBottomPic;

    public static ChatWindow Instance
    {
        get;
        private set;
    }


    /// <summary>
    /// Instance and the list of lines are set in Awake, so OpenWindow can read the one and add to
    /// the other right after ShowUI has instantiated the prefab.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        sententces = new List<UIChatSentence>();
    }

    /// <summary>
    /// Wires the buttons to this window and to ChatManager, starts the world-chat polling, and
    /// subscribes to drag events so a drag pauses auto-scroll. It then scrolls both panels and
    /// applies the manager's current channel and target, so the window matches state set before it
    /// opened.
    /// </summary>
    void Start()
    {
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0, 0, -1000);

        worldDragPanel = WorldChannel.transform.GetComponentInChildren<UIDraggablePanel>();
        privateDragPanel = privateChannel.transform.GetComponentInChildren<UIDraggablePanel>();
        if (worldDragPanel == null || privateDragPanel == null)
        {
            if (worldDragPanel == null)
                UIDebug.LogError(" error , worldDragPanel is null ");
            if (privateDragPanel == null)
                UIDebug.LogError(" error , privateChannel is null ");
        }

        UIEventListener.Get(closeButton).onClick = ChatManager.instance.CloseWindow;
        UIEventListener.Get(sendButton).onClick = ClickSendButton;

        UIEventListener.Get(WorldChannelButton).onClick = ClickWorldChannelButton;
        UIEventListener.Get(PrivateChannelButton).onClick = ClickPrivateChannelButton;

        StartGetWorldChat();

        // The scroll panel is taken to be the direct parent of each list root. ShowLastChat uses
        // the same lookup.
        UIDraggablePanel worldPanel = worldListRoot.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
        worldPanel.onDraging += ForbidAutoScrollWorld;

        UIDraggablePanel privatePanel = privateListRoot.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
        privatePanel.onDraging += ForbidAutoScrollPrivate;
        bAutoScrollWorld = true;
        bAutoScrollPrivate = true;

        ShowLastChat(ChatChannel.World);
        ShowLastChat(ChatChannel.Self);

        ChangeChannel(ChatManager.instance.curChannel);

        SetPrivateTarget(ChatManager.instance.targetName, ChatManager.instance.targetId);
    }


    /// <summary>
    /// 拖拽界面后，不在自动滚动下拉
    /// </summary>
    public float timeToLastDragWorld = 99999f;
    /// <summary>
    /// Auto-scroll flags. A drag clears one and resets its timer, and Update sets it again once 3
    /// seconds pass without a drag.
    /// </summary>
    public bool bAutoScrollWorld = true;
    public float timeToLastDragPrivate = 99999f;
    public bool bAutoScrollPrivate = true;

    /// <summary>
    /// The %= keeps each timer below 99999 so it never grows without bound. The starting value of
    /// 99999 makes the first check pass even before any drag.
    /// </summary>
    void Update()
    {
        //wolrd
        timeToLastDragWorld = timeToLastDragWorld + Time.deltaTime;
        timeToLastDragWorld %= 99999f;
        if (!bAutoScrollWorld && timeToLastDragWorld > 3f)
        {
            bAutoScrollWorld = true;
        }

        //private
        timeToLastDragPrivate = timeToLastDragPrivate + Time.deltaTime;
        timeToLastDragPrivate %= 99999f;
        if (!bAutoScrollPrivate && timeToLastDragPrivate > 3f)
        {
            bAutoScrollPrivate = true;
        }
    }



    /// <summary>
    /// Loads a prefab by path, parents it under SuperPanel at z -1000 and gives it an empty row
    /// list. Instance is set by Awake during Instantiate.
    /// </summary>
    public static ChatWindow ShowUI(string path)
    {
        UnityEngine.Object res = Resources.Load(path);
        GameObject gg = Instantiate(res) as GameObject;
        gg.transform.parent = GameObject.FindWithTag("SuperPanel").transform;
        gg.transform.localScale = Vector3.one;
        gg.transform.localPosition = new Vector3(0, 0, -1000);
        ChatWindow ww = gg.GetComponent<ChatWindow>();
        ww.sententces = new List<UIChatSentence>();
        return ww;
    }


    /// <summary>
    /// Clearing the flag ends the polling loop at its next check. DestoryUI then destroys the
    /// object, which also stops its coroutines.
    /// </summary>
    public void CloseUI(GameObject sender)
    {
        bDuritionGetWorldChat = false;
        DestoryUI();
    }

    /// <summary>
    /// The send box is cleared after the call whether or not the manager's checks let the message
    /// go out.
    /// </summary>
    public void ClickSendButton(GameObject sender)
    {
        switch (ChatManager.instance.curChannel)
        {
            case ChatChannel.World:
                {
                    ChatManager.instance.SendWorldChat(sendLabel.text);
                    break;
                }
            case ChatChannel.Self:
                {
                    ChatManager.instance.SendPrivateChat(sendLabel.text, ChatManager.instance.targetName,
                        ChatManager.instance.targetId);
                    break;
                }
            default:
                {
                    break;
                }
        }
        ClearSendBox();
    }

    public void ClickWorldChannelButton(GameObject sender)
    {
        ChatManager.instance.curChannel = ChatChannel.World;
        ChangeChannel(ChatChannel.World);
    }

    public void ClickPrivateChannelButton(GameObject Sender)
    {
        ChatManager.instance.curChannel = ChatChannel.Self;
        ChangeChannel(ChatChannel.Self);
    }

    /// <summary>
    /// Clears Instance so that a later OpenWindow picks up the next window's instance.
    /// </summary>
    public void DestoryUI()
    {
        sententces.Clear();
        sententces = null;
        Destroy(gameObject);
        Instance = null;
    }

    /// <summary>
    /// Places the row for one line below the existing rows of its channel. The y offset is minus
    /// the sum of their heights: with rows of 40 and 60 already in the world channel, a new world
    /// row goes at -100. The sender id is compared with the local character's id to choose between
    /// the own-line and other-line prefabs and the sentence type.
    /// </summary>
    public void AddSentence(SentenceDate date)
    {
        int addHeight = 0;
        UIChatSentence sentence = null;
        Transform root = null;


        switch (date.channel)
        {
            case ChatChannel.World:
                { //累计所有的句子高度
                    foreach (UIChatSentence ss in sententces)
                    {
                        if (ss.channel == ChatChannel.World)
                        {
                            addHeight -= ss.height;
                        }
                    }
                    root = worldListRoot.transform;
                }
                break;
            case ChatChannel.Self:
                {
                    foreach (UIChatSentence ss in sententces)
                    {
                        if (ss.channel == ChatChannel.Self)
                        {
                            addHeight -= ss.height;
                        }
                    }
                    root = privateListRoot.transform;
                }
                break;
            default:
                Debug.LogError(" chat channel type error");
                break;
        }

        string sentencePath = string.Empty;
        ChatSentenceType senType = ChatSentenceType.None;
        UIDraggablePanel tarDragPanel = null;
        // Only Self counts as private here. Any other channel takes the world type and the world
        // panel.
        if (date.senderId == CharacterManager.GetInst().GetCharacterInfo().mId)
        {
            sentencePath = ChatManager.MySentencePath;
            if (date.channel == ChatChannel.Self)
            {
                senType = ChatSentenceType.PrivateSelf;
                tarDragPanel = privateDragPanel;
            }
            else
            {
                senType = ChatSentenceType.WorldSelf;
                tarDragPanel = worldDragPanel;
            }
        }
        else
        {
            sentencePath = ChatManager.OtherSentencePath;
            if (date.channel == ChatChannel.Self)
            {
                senType = ChatSentenceType.PrivateOther;
                tarDragPanel = privateDragPanel;
            }
            else
            {
                senType = ChatSentenceType.WorldOther;
                tarDragPanel = worldDragPanel;
            }
        }

        sentence = UIChatSentence.ShowUI(sentencePath, root, addHeight, date, senType, tarDragPanel);
        sententces.Add(sentence);
    }

    /// <summary>
    /// Shows one channel panel, hides the other, and tints the selected tab white and the other
    /// grey. Choosing private clears its red dot. In every case the player popup is closed.
    /// </summary>
    public void ChangeChannel(ChatChannel channel)
    {
        switch (channel)
        {
            case ChatChannel.World:
                {
                    WorldChannel.SetActive(true);
                    privateChannel.SetActive(false);

                    worldButtonBottomPic.color = Color.white;
                    privateButtonBottomPic.color = Color.gray;

                }
                break;
            case ChatChannel.Self:
                {
                    WorldChannel.SetActive(false);
                    privateChannel.SetActive(true);

                    worldButtonBottomPic.color = Color.gray;
                    privateButtonBottomPic.color = Color.white;

                    SetPrivateChanelFlag(false);
                }
                break;
            default:
                Debug.LogError("chat channel error");
                break;
        }
        if (ChatManager.instance.uiTargetInfo != null)
        {
            ChatManager.instance.uiTargetInfo.CloseWindow();
        }
    }

    public void StartGetWorldChat()
    {
        bDuritionGetWorldChat = true;
        this.StartCoroutine(GetWorldChat());
    }

    /// <summary>
    /// The flag is checked at the top of each pass, so after CloseUI at most one wait runs before
    /// the loop ends. A request is sent immediately on start and then every 3 seconds.
    /// </summary>
    public IEnumerator GetWorldChat()
    {
        while (true)
        {
            if (!bDuritionGetWorldChat)
            {
                Debug.LogWarning("终止 向服务器请求 世界聊天消息");
                break;
            }
            ChatManager.instance.RequestReceiveWorldChat();
            yield return new WaitForSeconds(ChatManager.WorldChatRequestInterval);
        }
    }

    /// <summary>
    /// 自动下拉
    /// </summary>
    /// <param name="channel"></param>
    public void ShowLastChat(ChatChannel channel)
    {
        // Returns at once when the player dragged this channel within the last 3 seconds.
        UIDraggablePanel ppp = null;
        switch (channel)
        {
            case ChatChannel.World:
                {
                    if (!bAutoScrollWorld)
                        return;
                    ppp = worldListRoot.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
                }
                break;
            case ChatChannel.Self:
                {
                    if (!bAutoScrollPrivate)
                        return;
                    ppp = privateListRoot.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
                }
                break;
            default:
                Debug.LogError(" error channel");
                break;
        }

        // Total height of the channel: a 30 margin plus each row's height. With rows of 40, 60 and
        // 80 the total is 210, which scrolls only when the clip rect's w is below 210.
        float sHeight = 30f;

        foreach (UIChatSentence sentence in sententces)
        {
            if (sentence.channel == channel)
            {
                sHeight += sentence.height;
            }
        }



        if (sHeight > ppp.GetClipRect().w)
        {
            ppp.ShowLastChat(sHeight);
        }
    }

    /// <summary>
    /// An empty or null name leaves the label as it was. The id is not used here.
    /// </summary>
    public void SetPrivateTarget(string name, int id)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        targetNameLabel.text = "对" + name + "说：";
    }

    public void ForbidAutoScrollWorld(UIDraggablePanel.DragonMode dragonMode)
    {
        bAutoScrollWorld = false;
        timeToLastDragWorld = 0f;
    }

    public void ForbidAutoScrollPrivate(UIDraggablePanel.DragonMode dragonMode)
    {
        bAutoScrollPrivate = false;
        timeToLastDragPrivate = 0f;
    }




    /// <summary>
    /// Matches by reference to the SentenceDate and returns null if no row uses it.
    /// </summary>
    public UIChatSentence GetSentence(SentenceDate date)
    {
        foreach (UIChatSentence sen in sententces)
        {
            if (sen.date == date)
            {
                return sen;
            }
        }
        return null;
    }

    /// <summary>
    /// Rows are matched by reference to their SentenceDate. Every row of the same channel after the
    /// removed one moves up by the removed row's height.
    /// </summary>
    public void DeleteSentence(SentenceDate date)
    {
        // When no row uses the date, nothing changes.
        int index = -1;
        for (int i = 0; i < sententces.Count; i++)
        {
            if (sententces[i].date == date)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            UIChatSentence sentence = sententces[index];
            int delHeight = sentence.height;
            Destroy(sentence.gameObject);
            sententces.Remove(sentence);
            // Only rows after the removed one move. Rows before it, and rows of the other channel,
            // keep their positions.
            for (int i = index; i < sententces.Count; i++)
            {
                if (sententces[i].channel != sentence.channel) continue;
                Vector3 nPos = sententces[i].transform.localPosition;
                nPos.y = nPos.y + delHeight;
                sententces[i].transform.localPosition = nPos;
            }
        }
    }

    private void ClearSendBox()
    {
        sendLabel.text = string.Empty;
    }

    public void SetPrivateChanelFlag(bool lit)
    {
        redPointPrivateChannel.SetActive(lit);
    }
}

/// <summary>
/// Saves and loads a list of SentenceDate as XML in a file named after the logged-in user. Each
/// line becomes one Sentence element whose child element names are shared by the reader and the
/// writer.
/// </summary>
public class ChatXML
{
    private static Dictionary<string, int> ju;

    static string xmlPath = null;

    /// <summary>
    /// Replaces the contents of dates with the saved lines, and leaves it empty when no file
    /// exists. A malformed number or enum name makes Convert, int.Parse or Enum.Parse throw.
    /// </summary>
    public static void ReadXML(List<SentenceDate> dates)
    {
        dates.Clear();
        if (File.Exists(GetXmlPath()))
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(GetXmlPath());
            // CreateXML writes no XML declaration, so the first node of the file is the rootNode
            // element.
            XmlNode root = doc.FirstChild;
            for (XmlNode node = root.FirstChild; node != null; node = node.NextSibling)
            {
                int sentenceId = 0;
                int senderId = 0;
                int receiverId = 0;
                int senderHeadId = 0;
                string senderName = string.Empty;
                string receiverName = string.Empty;
                RoleType senderType = RoleType.RoleType_general;
                string content = string.Empty;
                ChatChannel channel = ChatChannel.World;

                // Elements may appear in any order, and a missing one keeps the default above.
                // Unknown names are ignored.
                for (XmlNode sentenceInfo = node.FirstChild; sentenceInfo != null; sentenceInfo = sentenceInfo.NextSibling)
                {
                    switch (sentenceInfo.Name)
                    {
                        case "sentenceId":
                            {
                                sentenceId = Convert.ToInt32(sentenceInfo.InnerText);
                                break;
                            }
                        case "senderId":
                            {
                                senderId = int.Parse(sentenceInfo.InnerText);
                                break;
                            }
                        // The spelling must match the element name that CreateXML writes, or
                        // receiver ids would read back as 0.
                        case "recerverId":
                            {
                                receiverId = int.Parse(sentenceInfo.InnerText);
                                break;
                            }
                        case "receiverName":
                            {
                                receiverName = sentenceInfo.InnerText;
                                break;
                            }
                        case "senderHeadId":
                            {
                                senderHeadId = int.Parse(sentenceInfo.InnerText);
                                break;
                            }
                        case "senderName":
                            {
                                senderName = sentenceInfo.InnerText;
                                break;
                            }
                        case "senderType":
                            {
                                senderType = (RoleType)Enum.Parse(typeof(RoleType), sentenceInfo.InnerText);
                                break;
                            }

                        // vipLevel is written empty and skipped on reading.
                        case "vipLevel":
                            {
                                break;
                            }

                        case "content":
                            {
                                content = sentenceInfo.InnerText;
                                break;
                            }
                        case "channel":
                            {
                                channel = (ChatChannel)Enum.Parse(typeof(ChatChannel), sentenceInfo.InnerText);
                                break;
                            }

                    }
                }
                SentenceDate date = new SentenceDate(sentenceId, channel, content, senderId,
                                                   senderName, senderHeadId, senderType, receiverId, receiverName);
                dates.Add(date);

            }
        }
    }

    public static void WriteXML(List<SentenceDate> date)
    {
        CreateXML(date);
    }

    /// <summary>
    /// Builds the whole document from the list each time and saves over any previous file. Enums
    /// are written by name, which ReadXML turns back with Enum.Parse.
    /// </summary>
    private static void CreateXML(List<SentenceDate> date)
    {
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("rootNode");
        doc.AppendChild(root);
        foreach (SentenceDate sentence in date)
        {
            XmlElement sentenceEle = doc.CreateElement("Sentence");
            root.AppendChild(sentenceEle);

            XmlElement sentenceId = doc.CreateElement("sentenceId");
            sentenceId.InnerText = sentence.sentenceId.ToString();
            sentenceEle.AppendChild(sentenceId);

            XmlElement senderId = doc.CreateElement("senderId");
            senderId.InnerText = sentence.senderId.ToString();
            sentenceEle.AppendChild(senderId);

            XmlElement recerverID = doc.CreateElement("recerverId");
            recerverID.InnerText = sentence.receiverId.ToString();
            sentenceEle.AppendChild(recerverID);

            XmlElement receiverName = doc.CreateElement("receiverName");
            receiverName.InnerText = sentence.recerverName;
            sentenceEle.AppendChild(receiverName);


            XmlElement senderHeadId = doc.CreateElement("senderHeadId");
            senderHeadId.InnerText = sentence.headID.ToString();
            sentenceEle.AppendChild(senderHeadId);

            XmlElement senderName = doc.CreateElement("senderName");
            senderName.InnerText = sentence.senderName;
            sentenceEle.AppendChild(senderName);

            XmlElement senderType = doc.CreateElement("senderType");
            senderType.InnerText = sentence.roleType.ToString();
            sentenceEle.AppendChild(senderType);

            XmlElement vipLevel = doc.CreateElement("vipLevel");
            sentenceEle.AppendChild(vipLevel);

            XmlElement content = doc.CreateElement("content");
            content.InnerText = sentence.content;
            sentenceEle.AppendChild(content);

            XmlElement channel = doc.CreateElement("channel");
            channel.InnerText = sentence.channel.ToString();
            sentenceEle.AppendChild(channel);


        }
        doc.Save(GetXmlPath());
    }

    private static string GetXmlPath()
    {
        // Recomputed on every call, so reads and writes follow the current SanGuoLogin.UserName,
        // one file per user under Application.dataPath.
        xmlPath = Application.dataPath + "/" + SanGuoLogin.UserName + "_" + "ChatLog.xml";
        return xmlPath;
    }
}
