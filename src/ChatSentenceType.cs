/// <summary>
/// Row kind of a chat line: channel and whether the player sent it.
/// </summary>
public enum ChatSentenceType
{
    None = 0,
    PrivateSelf,//私聊自己
    PrivateOther,//私聊其它
    WorldSelf,//世界自己
    WorldOther,//世界其它
}
