public class CardRace
{
}
