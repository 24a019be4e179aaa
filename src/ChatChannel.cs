public class ChatChannel
{
}
