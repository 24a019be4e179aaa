public class BtnState
{
}
