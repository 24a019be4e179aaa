public class BIFriendAttackInfo
{
}
