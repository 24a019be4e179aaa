public class HeroBean
{
}
