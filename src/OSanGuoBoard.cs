/*
 * Runs a scrolling broadcast banner: each message drops into a label, pauses, then slides left
 * before the next one is taken. Update calls InitCtrls, MoveStatic, MoveDown and MoveLeft in
 * order, and the mMoveDown and mMoveLeft flags make them one state machine of idle, dropping and
 * scrolling. Messages come from three queues (server entries, board-file notices, client
 * messages), served in that priority, with a random filler when server and client queues are
 * empty. PushMessage fills them from a server request, saving board entries to the XML file
 * OSanGuoBoardManager reads, or from in-game events built by GetMessageItem.
 */
using System;
using System.Collections.Generic;
using Board;
using System.IO;
using System.Xml;
using UnityEngine;

public class OSanGuoBoard : IgnoreTimeScale
{
    /// <summary>
    /// Seconds the message rests at mStartPos before scrolling; the check in MoveDown adds 0.1, so
    /// the pause is about 3.1 seconds.
    /// </summary>
    private float mWaitTime = 3.0f;

    /// <summary>
    /// NGUI colour codes: "[rrggbb]" starts a colour in label text and "[-]" ends it.
    /// </summary>
    private static String ColorWhite = "[ffffff]";
    private static String ColorGreen = "[00ff00]";
    private static String ColorBlue = "[0000ff]";
    private static String ColorViolet = "[ff00ff]";
    private static String ColorYellow = "[ffff00]";
    private static String ColorRed = "[ff0000]";
    private static String ColorOrange = "[ff9600]";
    private static String ColorBlueBaby = "[0096ff]";
    private static String ColorEnd = "[-]";

    private static String MsgColorEnd = ColorEnd;
    private static String MsgColorUrgency = ColorRed;
    private static String MsgColorNotice = ColorRed;
    private static String MsgColorName = ColorYellow;
    private static String MsgColorNumber = ColorYellow;
    private static String MsgColorQualityWhite = ColorWhite;
    private static String MsgColorQualityGreen = ColorGreen;
    private static String MsgColorQualityBlue = ColorBlue;
    private static String MsgColorQualityViolet = ColorViolet;
    /// <summary>
    /// Empty prefixes, so text built with these gets no colour of its own.
    /// </summary>
    private static String MsgColorAction = String.Empty;
    private static String MsgColorImportant = String.Empty;

    private String mLabelName_Text1 = "LabelSanGuoBoard_Main";
    private String mLabelName_Text2 = String.Empty;

    private UILabel mLabelText1;
    private UILabel mLabelText2;

    private bool mInitLabel = false;

    /// <summary>
    /// Server messages, shown first; each entry stays until its times count reaches zero.
    /// </summary>
    private List<MessageItem> mQueueServer = new List<MessageItem>();
    /// <summary>
    /// Client messages of type 0, shown once each and at lowest priority; the random filler also
    /// lands here.
    /// </summary>
    private List<MessageItem> mQueueClient = new List<MessageItem>();
    /// <summary>
    /// Notices from the local board file, repeated by their times count; they are only served while
    /// a client or server message is waiting.
    /// </summary>
    private List<MessageItem> mQueueClientGap = new List<MessageItem>();

    /// <summary>
    /// Drop-in start point, 50 units above the resting point mStartPos.
    /// </summary>
    private Vector3 mStartPos_MoveDown = new Vector3(-270, 50, -52);
    private Vector3 mStartPos = new Vector3(-270, 0, -52);

    /// <summary>
    /// Pool of board-file entries the filler picks from; Start copies the current table and
    /// PushMessage adds each reload.
    /// </summary>
    List<MessageItem> szTmp = new List<MessageItem>();
    void Start()
    {
        foreach (MessageItem mt in OSanGuoBoardManager.GetIns().allLocalBoards.Values)
        {
            szTmp.Add(mt);
        }
    }

    /// <summary>
    /// Order matters: the label has to be found before the move steps use mLabelText1, and
    /// MoveStatic only starts a message when neither move flag is set.
    /// </summary>
    void Update()
    {
        InitCtrls();

        MoveStatic();
        MoveDown();
        MoveLeft();
    }

    /// <summary>
    /// Looks up the labels by name once; a label not present on that first call isn't searched for
    /// again.
    /// </summary>
    void InitCtrls()
    {
        if (!mInitLabel)
        {
            UILabel[] labels = GetComponentsInChildren<UILabel>();
            foreach (UILabel l in labels)
            {
                if (l != null)
                {
                    if (l.name.CompareTo(mLabelName_Text1) == 0)
                    {
                        mLabelText1 = l;
                    }
                    if (l.name.CompareTo(mLabelName_Text2) == 0)
                    {
                        mLabelText2 = l;
                    }
                }
            }
            mInitLabel = true;
        }
    }

    bool mMoveLeft;
    bool mMoveDown;
    void MoveStatic()
    {
        if (!mMoveDown && !mMoveLeft)
        {
            // Starts the next message only when idle and something is queued; repeated items lose
            // one from times per showing, so an item with times 3 is shown three times before
            // removal.
            if (mQueueClient.Count > 0 || mQueueServer.Count > 0)
            {
                MessageItem msgPop;
                string msg = string.Empty;
                if (mQueueServer.Count > 0)
                {
                    msgPop = mQueueServer[0];
                    msg = msgPop.message;
                    msgPop.times -= 1;
                    if (msgPop.times == 0)
                    {
                        mQueueServer.RemoveAt(0);
                    }
                }
                else if (mQueueClientGap.Count > 0)
                {
                	// Gap notices come before client messages but only reach this branch when the
                	// client queue is non-empty, since the guard above checks client and server
                	// only.
                	msgPop = mQueueClientGap[0];
                    msg = msgPop.message;
                    msgPop.times -= 1;
                    if (msgPop.times == 0)
                    {
                        mQueueClientGap.RemoveAt(0);
                    }
                }
                else
                {
                    msgPop = mQueueClient[0];
                    mQueueClient.Remove(msgPop);
                    msg = msgPop.message;
                }
                mLabelText1.text = msg;
                // Placing the label at the raised point makes MoveDown animate it down to
                // mStartPos.
                mLabelText1.transform.localPosition = mStartPos_MoveDown;

                mMoveDown = true;
                mUpdateTimer = 0;
                // Resets the real-time delta so the frames spent idle are not counted by MoveDown.
                UpdateRealTimeDelta();
            }
        }

        // Runs after the step above, so an emptied queue is refilled in the same frame. The filler
        // is a new item of type 0 with times 1, so AddMessage puts it in the client queue.
        if (mQueueClient.Count == 0 && mQueueServer.Count == 0)
        {
            MessageItem showMsg = new MessageItem();
            if (szTmp.Count <= 0)
            {
                return;
            }
            // UnityEngine.Random.Range with ints excludes the upper bound, giving an index from 0
            // to Count - 1.
            var item = UnityEngine.Random.Range(0, szTmp.Count);
            showMsg.message = szTmp[item].message;
            showMsg.times = 1;
            AddMessage(showMsg);
        }
    }

    void MoveDown()
    {
        if (mMoveDown)
        {
            // Within 0.1 units of the resting point the label waits; farther away it springs
            // toward it.
            if (Vector3.Distance(mLabelText1.transform.localPosition, mStartPos) <= 0.1f)
            {
                mUpdateTimer += UpdateRealTimeDelta();
                // After the wait the label is snapped exactly onto mStartPos so MoveLeft starts
                // from there.
                if (mUpdateTimer - mWaitTime >= 0.1f)
                {
                    mUpdateTimer = 0;
                    mLabelText1.transform.localPosition = mStartPos;
                    mMoveDown = false;
                    mMoveLeft = true;
                }
            }
            else
            {
                mLabelText1.transform.localPosition = NGUIMath.SpringLerp(mLabelText1.transform.localPosition, mStartPos, 20f, UpdateRealTimeDelta());
            }
        }
    }

    void MoveLeft()
    {
        if (mMoveLeft)
        {
            float deltaTime = UpdateRealTimeDelta();
            mUpdateTimer += deltaTime;
            // Steps at most once per frame, and only when more than 0.011 seconds have built up,
            // so the speed is 0.8 units per qualifying frame and depends on frame rate.
            if (mUpdateTimer - mUpdateTime >= 0.01f)
            {
                mLabelText1.transform.localPosition += new Vector3(-0.8f, 0, 0);

                mMoveLength += 1;
                float dis = mLabelText1.text.Length * mLabelText1.relativeSize.x;
                int cw = mLabelText1.lineWidth;
                Vector3 vec = (mLabelText1.transform.localPosition - mStartPos);

                // Scrolling ends once the label is more than relativeSize.x times font size from
                // the resting point; for example 20 x 24 = 480 units, passed after about 601 steps
                // of 0.8.
                if (Vector3.Distance(mLabelText1.transform.localPosition, mStartPos) - mLabelText1.relativeSize.x * mLabelText1.font.size >= 0.01f)
                {
                    mMoveLeft = false;
                }
                mUpdateTimer = 0;
            }
        }
    }

    private float mUpdateTimer;
    /// <summary>
    /// Minimum seconds between scroll steps, checked with an extra 0.01 in MoveLeft.
    /// </summary>
    private float mUpdateTime = 0.001f;
    private float mMoveLength;

    /// <summary>
    /// Handles a server broadcast request whose arrays ID, Type, StartTime, EndTime, Gap, Content
    /// and UIPos run in parallel by index. If any entry has Type 2, every entry goes straight into
    /// the server queue; otherwise the Board entries are written to the XML file. Both paths then
    /// reload the file, extend the filler pool, queue notices and sort the queues by type.
    /// </summary>
    public void PushMessage(CardGame.Enums.BroadCastRequest info)
    {
        bool general = true;
        for (int i = 0; i < info.ID.Length; ++i)
        {
            if (info.Type[i] == 2)
            {
                general = false;
                break;
            }
        }
        if (!general)
        {
            for (int i = 0; i < info.ID.Length; ++i)
            {
                int times = 1;
                // StartTime and EndTime are tick counts for DateTime.
                DateTime start = new DateTime(info.StartTime[i]);
                DateTime end = new DateTime(info.EndTime[i]);
                // The whole span from start to end is used, dates included.
                // For example, 10:00 to 11:30 with a gap of 600 gives 5400 / 600 = 9 showings. A
                // zero gap throws and falls back to 1.
                TimeSpan span = end - start;
                // TotalHours carries whole days into the hour count, so a span of 1 day 2 hours
                // gives hour 26.
                int hour = (int)span.TotalHours;
                int minute = span.Minutes;
                int second = span.Seconds;
                try
                {
                    times = (hour * 60 * 60 + minute * 60 + second) / info.Gap[i];
                }
                catch
                {
                    times = 1;
                }
                // An end before the start, or a gap longer than the span, gives 0 or less, which
                // becomes one showing.
                if (times <= 0)
                {
                    times = 1;
                }

                MessageItem message = new MessageItem();
                message.message = info.Content[i];
                message.times = times;
                AddMessage(message, true);
            }
        }
        else
        {
            String filename = Application.persistentDataPath + "/SanGuoBoard.xml";
            // Creating and closing the stream truncates any earlier file before the writer opens
            // it.
            FileStream file = new FileStream(filename, FileMode.Create);
            file.Close();
            XmlTextWriter writer = new XmlTextWriter(filename, null);
            writer.WriteStartElement("items");
            for (int i = 0; i < info.ID.Length; ++i)
            {
                // Only entries for the Board position are saved; Type 2 can't occur in this branch
                // since it was checked above.
                if (info.UIPos[i] == (byte)PopInfoUIPos.Board)
                {
                    if (info.Type[i] != 2)
                    {
                        int times = 1;
                        DateTime start = new DateTime(info.StartTime[i]);
                        DateTime end = new DateTime(info.EndTime[i]);
                        TimeSpan span = end - start;
                        int hour = (int)span.TotalHours;
                        int minute = span.Minutes;
                        int second = span.Seconds;
                        try
                        {
                            times = (hour * 60 * 60 + minute * 60 + second) / info.Gap[i];
                        }
                        catch
                        {
                            times = 1;
                        }
                        if (times <= 0)
                        {
                            times = 1;
                        }
                        // Element names match the ones LoadBoardTabel reads under each child of
                        // the root.
                        writer.WriteStartElement("sanguoboard");
                        writer.WriteElementString("ID", info.ID[i].ToString());
                        writer.WriteElementString("Type", info.Type[i].ToString());
                        writer.WriteElementString("Times", times.ToString());
                        writer.WriteElementString("Message", info.Content[i]);
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
            writer.Close();
        }
        // In the server-queue branch no file is written, so this reloads whatever the last write
        // left.
        OSanGuoBoardManager.GetIns().LoadBoardTabel("Data/SanGuoBoard");

        #region bak
        foreach (MessageItem mt in OSanGuoBoardManager.GetIns().allLocalBoards.Values)
        {
            szTmp.Add(mt);
            // Notice entries are also queued in mQueueClientGap to be repeated by their times
            // count.
            if (mt.type == (byte)PopInfoType.Notice)
            {
                mQueueClientGap.Add(mt);
            }
        }

        // Sorts by ascending type; List.Sort is not stable, so items of the same type may change
        // order.
        mQueueServer.Sort(delegate(MessageItem a, MessageItem b)
        {
            return a.type.CompareTo(b.type);
        });

        mQueueClient.Sort(delegate(MessageItem a, MessageItem b)
        {
            return a.type.CompareTo(b.type);
        });
        #endregion
    }

    /// <summary>
    /// Builds an in-game event message and queues it as a client message, where AddMessage keeps it
    /// only when its type is 0, then re-sorts both queues by type.
    /// </summary>
    public void PushMessage(byte type, String player01, String player02, int data01, int data02)
    {
        MessageItem item = GetMessageItem(type, player01, player02, data01, data02);
        AddMessage(item);

        mQueueServer.Sort(delegate(MessageItem a, MessageItem b)
        {
            return a.type.CompareTo(b.type);
        });

        mQueueClient.Sort(delegate(MessageItem a, MessageItem b)
        {
            return a.type.CompareTo(b.type);
        });
    }

    /// <summary>
    /// Service items always join the server queue; other items join the client queue only with type
    /// 0 and are otherwise dropped.
    /// </summary>
    void AddMessage(MessageItem msgItem, bool isService = false)
    {
        if (isService)
        {
            mQueueServer.Add(msgItem);
        }
        else
        {
            if (msgItem.type == 0)
            {
                mQueueClient.Add(msgItem);
            }
        }
    }

    /// <summary>
    /// Builds display text from an event type: each type maps to a string id, and RandKey picks one
    /// of two neighbouring ids. For Debris the text is player01 in the urgency colour and data01
    /// becomes the repeat count; every other type looks the text up with the coloured arguments in
    /// txt. An unlisted type leaves strID 0 and txt null for that lookup.
    /// </summary>
    MessageItem GetMessageItem(byte type, String player01, String player02, int data01, int data02 = 0)
    {
        String strMessage = String.Empty;
        int strID = 0;
        String[] txt = null;
        System.Random ran = new System.Random();
        // Next(0, 2) returns 0 or 1, choosing between two text variants such as 68004 and 68005.
        int RandKey = ran.Next(0, 2);
        if (type == (int)AutoTypeEnum.Debris)
        {
            strMessage = MsgColorUrgency + player01 + MsgColorEnd;
        }
        else if (type == (int)AutoTypeEnum.GenealComponent)
        {
            txt = new String[] { PlayerNameAddColor(player01), CardNameAddColor(data01), data02.ToString() };
            // data02 picks the text tier: up to 50 gives 68000, 51-60 gives 68001, 61-70 gives
            // 68002 and above 70 gives 68003; for example 65 gives 68002.
            if (data02 <= 50)
            {
                strID = 68000;
            }
            else if (data02 <= 60)
            {
                strID = 68001;

            }
            else if (data02 <= 70)
            {
                strID = 68002;
            }
            else
            {
                strID = 68003;
            }
        }
        else if (type == (int)AutoTypeEnum.CatchHanLuo)
        {
            txt = new String[] { PlayerNameAddColor(player01), CardNameAddColor(data01) };
            strID = 68004 + RandKey;
        }
        else if (type == (int)AutoTypeEnum.CatchHuangZhong)
        {
            txt = new String[] { PlayerNameAddColor(player01), CardNameAddColor(data01), UIHelper.GetCardStar(data01, false).ToString() };
            strID = 68006 + RandKey;
        }
        else if (type == (int)AutoTypeEnum.JumpLevel)
        {
            txt = new String[] { PlayerNameAddColor(player01), CardNameAddColor(data01) };
            strID = 68008 + RandKey;
        }
        else if (type == (int)AutoTypeEnum.LuckyDraw)
        {
            txt = new String[] { PlayerNameAddColor(player01), MsgColorImportant + data01 + MsgColorEnd };
            strID = 68010 + RandKey;
        }
        else if (type == (int)AutoTypeEnum.PatrolRobberAppear)
        {
            txt = new String[] { PlayerNameAddColor(player01), SkillNameAddColor(data01) };
            strID = 68012 + RandKey;
        }
        MessageItem rtVal = new MessageItem();
        rtVal.type = type;
        if (type == (int)AutoTypeEnum.Debris)
        {
            rtVal.message = strMessage;
            rtVal.times = data01;
        }
        else
        {
            rtVal.message = UIHelper.GetString((ErrCodeEnum)strID, txt);
        }
        return rtVal;
    }

    private String PlayerNameAddColor(String playerName)
    {
        return MsgColorName + playerName + MsgColorEnd;
    }

    /// <summary>
    /// Wraps the card's name in the colour of its quality, derived from its star count; qualities
    /// other than the four listed use white.
    /// </summary>
    private String CardNameAddColor(int cardID)
    {
        NewCardInfo info = NewCardManager.GetInst().GetCard(cardID);
        CardQuality quality = UIHelper.GetQualityFromStar(UIHelper.GetCardStar(cardID, false));
        switch (quality)
        {
            case CardQuality.White:
                return ColorWhite + info.mCardName + MsgColorEnd;
            case CardQuality.Green:
                return ColorGreen + info.mCardName + MsgColorEnd;
            case CardQuality.Blue:
                return ColorBlue + info.mCardName + MsgColorEnd;
            case CardQuality.Violet:
                return ColorViolet + info.mCardName + MsgColorEnd;
            default:
                return ColorWhite + info.mCardName + MsgColorEnd;
        }
    }

    private String SkillNameAddColor(int skillID)
    {
        NewSkillInfo info = NewSkillManager.GetInst().GetSkill(skillID);
        // Unknown skill ids give an empty string instead of a name.
        if (info == null)
        {
            return String.Empty;
        }
        return info.GetSkillNameWithColor();
    }
}
