public class FightEffectParam
{
}
