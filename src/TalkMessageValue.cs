public class TalkMessageValue
{
}
