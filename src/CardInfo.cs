public class CardInfo
{
}
