public class GmCommandInfo
{
}
