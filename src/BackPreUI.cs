public class BackPreUI
{
}
