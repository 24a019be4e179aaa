public class FIGHT_EFFECT_BASE_TYPE
{
}
