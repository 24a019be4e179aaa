public class BIRankInfo
{
}
