public class CardQuality
{
}
