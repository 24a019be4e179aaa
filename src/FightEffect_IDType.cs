public class FightEffect_IDType
{
}
