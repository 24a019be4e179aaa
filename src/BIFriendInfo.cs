public class BIFriendInfo
{
}
