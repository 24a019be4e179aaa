namespace CardGame.Enums
{
    public class ChiefSkillRandomRequest
    {
    }
}
