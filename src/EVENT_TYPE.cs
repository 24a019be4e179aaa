public class EVENT_TYPE
{
}
