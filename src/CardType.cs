public class CardType
{
}
