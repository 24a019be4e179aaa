public class FightEffectParamPDF
{
}
