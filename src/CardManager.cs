public class CardManager
{
}
