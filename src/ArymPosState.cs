public class ArymPosState
{
}
