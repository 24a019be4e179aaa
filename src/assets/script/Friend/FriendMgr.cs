namespace Assets.Script.Friend
{
    public class FriendMgr
    {
    }
}
