public class Profession
{
}
