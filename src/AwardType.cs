public class AwardType
{
}
