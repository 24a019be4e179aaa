public class FightComponentNew
{
}
