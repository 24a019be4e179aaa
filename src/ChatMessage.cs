public class ChatMessage
{
}
