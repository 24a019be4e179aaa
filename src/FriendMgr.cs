public class FriendMgr
{
}
