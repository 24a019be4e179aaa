public class KGFLoginNetSanguo
{
}
