public class ChatSentenceType
{
}
