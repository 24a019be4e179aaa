public class AnimPlayType
{
}
