/*
 * SentenceDate is the read-only data of one chat message. UIChatSentence.ShowUI loads a prefab
 * from Resources and parents it, then picks a name part based on the sentence type. It fills in
 * the head icon, name and content, and places the line at the given y. Setting the content also
 * recolours and resizes the background and stores the line's height in height for whatever stacks
 * the lines. The order in ShowUI matters: date must be set and part chosen before
 * SetNameAndChannel, because the part reads the sender or receiver name from date.
 */
using UnityEngine;
using CardGame.Enums;
//聊天显示的一句话
public class SentenceDate
{
    /// <summary>
    /// chatId is stored as sentenceId, and receiverName as recerverName.
    /// </summary>
    public SentenceDate(int chatId, ChatChannel channel, string content, int senderId, string senderName, int headId, RoleType roleType, int receiverId, string receiverName)
    {
        this.sentenceId = chatId;
        this.channel = channel;
        this.content = content;
        this.senderId = senderId;
        this.senderName = senderName;
        this.headID = headId;
        this.roleType = roleType;
        this.receiverId = receiverId;
        this.recerverName = receiverName;
    }
    public int sentenceId { get; private set; }
    public int senderId { get; private set; }//人物id
    public string senderName { get; private set; }//人物名称
    public int headID { get; private set; }//人物头像id
    public RoleType roleType { get; private set; }//人物身份  gm  普通人物   vip
    public int receiverId { get; private set; }//接收人的id
    public string recerverName { get; private set; }//接受人的名称
    public string content { get; private set; }//聊天内容
    public ChatChannel channel { get; private set; }//频道类型
    public override string ToString()
    {
        return "发送者名称：" + senderName + ",内容" + content;
    }
}
public class UIChatSentence : MonoBehaviour 
{
    public UILabel content;
    public UILabel name;
    public Assets.Script.Controls.NewUICode.Head.UIHead headIcon;
    public GameObject bg;
    public ChatChannel channel;

    public UIDragPanelContents dragPanelContents;
    public SentenceDate date { get; private set; }
    private UIChatSentencePart part;

    /// <summary>
    /// Set by SetHeight during SetContent: the label's line-based height plus 85 padding.
    /// </summary>
    public int height;
    void Start()
    {
        // A click on the head forwards this line's data to ChatManager through ClickHeadIcon.
        UIEventListener.Get(headIcon.gameObject).onClick = ClickHeadIcon;
    }
    public static UIChatSentence ShowUI(string path, Transform parent , int y , SentenceDate date ,ChatSentenceType type , UIDraggablePanel panel)
    {
        UIChatSentence ui = GetUI(path , parent);
        // Must be set before the part is used, since both part types read date.
        ui.date = date;
        switch (type)
        {
            case ChatSentenceType.PrivateSelf://私聊自己
                ui.part = new UIChatSentencePartSelfPrivate(ui);
                break;
            case ChatSentenceType.PrivateOther://私聊其它
            case ChatSentenceType.WorldSelf://世界自己
            case ChatSentenceType.WorldOther://世界其它
                ui.part = new UICatSentencePartOther(ui);
                break;
            // An unknown type leaves part null, and SetNameAndChannel below then throws
            // NullReferenceException.
            default:
                Debug.LogError("error  ChatSentenceType");
                break;
   
        }
        ui.SetHeadIcon(date.headID);
        // The name shown comes from the part reading date; strName itself is not used by
        // SetNameAndChannel.
        ui.SetNameAndChannel(date.senderName , date.channel);
        ui.SetContent(date.content, date.roleType);
        ui.dragPanelContents.draggablePanel = panel;
        Vector3 p = ui.transform.localPosition;
        p.y = y;
        ui.transform.localPosition = p;
        return ui;
    }
    public static UIChatSentence GetUI(string path, Transform parent)
    {
        Object resouce = Resources.Load(path);
        GameObject obj = Object.Instantiate(resouce) as GameObject;
        // The position is read before reparenting and written back afterwards, so the prefab's own
        // x and y become offsets under the new parent, with z forced to -50.
        Vector3 p = obj.transform.localPosition;
        obj.transform.parent = parent;
        obj.transform.localScale = Vector3.one;
        p.z = -50;
        obj.transform.localPosition = p;
        UIChatSentence chat = obj.GetComponent<UIChatSentence>();
        return chat;
    }
    //设置说的内容
    public void SetContent(string str, RoleType bgType)
    {
        content.text = str;
        // SetHeight and SetBgSize measure the label, so they must run after the text is set;
        // SetHeight comes last, as SetBgSize may wrap the text onto more lines.
        SetBgColor(bgType);
        SetBgSize();
        SetHeight();
    }
    //设置说话的人的名称
    public void SetNameAndChannel(string strName , ChatChannel channel)
    {
        part.SetName();
        this.channel = channel;
    }
    //设置人物头像
    public void SetHeadIcon(int id)
    {
        NewCardInfo info = NewCardManager.GetInst().GetCard(id);
        if (info != null)
        {
            headIcon.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(info));
        }
    }
    //设置高度
    void SetHeight()
    {
        Vector2 contenSize = this.content.relativeSize;
        // relativeSize.y is scaled by the font size. For 2 lines at font size 20: (2 + 1) * 20 +
        // 85 = 145.
        this.height = (int)((contenSize.y + 1) * content.mFontSize) + 85;
    }
    //设置背景颜色
    void SetBgColor(RoleType type)
    {
        UISlicedSprite sprite = bg.GetComponent<UISlicedSprite>();
        // Roles other than these three keep the prefab's current sprite.
        switch (type)
        {
            case RoleType.RoleType_GM:
                sprite.spriteName = "bgPerple";
                break;
            case RoleType.RoleType_Rmb:
                sprite.spriteName = "bgOrange";
                break;
            case RoleType.RoleType_general:
                sprite.spriteName = "bgGreen";
                break;
        }
    }
    //设置大小
    void SetBgSize()
    {
        Vector3 value = bg.transform.localScale;
        int width = 395;
        int contentXSize = (int)(content.relativeSize.x * content.transform.localScale.x);
        // Text wider than 395 is wrapped by setting lineWidth. For example, a measured width of
        // 500 is capped to 395, and the background becomes 445 wide after the 50 padding.
        if (contentXSize > width)
        {
            content.lineWidth = width;
            contentXSize = width;
        }
        contentXSize += 50;
        Vector2 contenSize = this.content.relativeSize;
        // Same line measure as SetHeight, but with 40 padding. The background is then moved down
        // by half its height, so its top stays near the line's origin.
        int contentYSize = (int)((contenSize.y + 1) * content.mFontSize) + 40;
        value.x = contentXSize;
        value.y = contentYSize;
        Vector3 p = bg.transform.localPosition;
        p.y = (0-contentYSize/2);
        bg.transform.localScale = value;
        bg.transform.localPosition = p;
    }
    public void ClickHeadIcon(GameObject sender)
    {
        ChatManager.instance.ClickSentenceHead(date);
    }
}
