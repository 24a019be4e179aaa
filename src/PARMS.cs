public class PARMS
{
}
