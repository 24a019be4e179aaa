public class MainPlayerInfoDetail
{
}
