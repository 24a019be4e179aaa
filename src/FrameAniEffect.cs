public class FrameAniEffect
{
}
