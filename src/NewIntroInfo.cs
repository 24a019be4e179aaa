public class NewIntroInfo
{
}
