public class GameUIAppendSet
{
}
