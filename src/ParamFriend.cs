/// <summary>
/// Pairs a long role id with an int card id, both defaulting to zero.
/// </summary>
public class ParamFriend
{
    public long nRoleId = 0;
    public int nCardId = 0;

    public ParamFriend()
    {
    }
    public ParamFriend(long nRoleId,int nCardId)
    {
        this.nRoleId = nRoleId;
        this.nCardId = nCardId;
    }
}
