public class ChipUI
{
}
