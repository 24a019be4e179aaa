public class E_TeamType
{
}
