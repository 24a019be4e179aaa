namespace CardGame.Enums
{
    /// <summary>
    /// Keys of a TalkMessage, numbered as TalkMessageEnum.
    /// </summary>
    public enum TalkMessageValue : byte
    {
        Username = 0,
        // 聊天类型
        MessageType,
        // 内容
        Content,
        // 目标id
        TargetID,
        // 目标名称
        TargetName,
    };
}
