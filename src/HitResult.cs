public class HitResult
{
}
