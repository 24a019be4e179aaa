public class CardCampType
{
}
