public class PopInfoUIPos
{
}
