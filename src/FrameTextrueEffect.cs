public class FrameTextrueEffect
{
}
