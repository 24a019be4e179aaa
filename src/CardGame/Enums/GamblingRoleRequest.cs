namespace CardGame.Enums
{
    public class GamblingRoleRequest
    {
    }
}
