public class LineMoveParam
{
}
