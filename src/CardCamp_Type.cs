public class CardCamp_Type
{
}
