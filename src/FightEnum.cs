public class FightEnum
{
    public enum EffectType { }
    public enum BufferAction { }
}
