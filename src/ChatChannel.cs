/// <summary>
/// 聊天频道; the value is the message type a TalkMessage carries (0 world, 1 private, as chatType).
/// </summary>
public enum ChatChannel
{
    // 世界
    World = 0,
    // 私聊
    Self = 1,
}
