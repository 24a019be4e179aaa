public class Signal
{
}
