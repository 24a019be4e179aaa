public class ChatMessageListEnum
{
}
