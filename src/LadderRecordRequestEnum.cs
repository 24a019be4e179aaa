public class LadderRecordRequestEnum
{
}
