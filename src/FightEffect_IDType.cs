/// <summary>
/// Parameter keys of the shake effect (ShakeEffect.ShakeEffectParameters).
/// </summary>
public enum FightEffect_IDType : byte
{
    AMPLITUDE = (byte)ShakeEffect.ShakeEffectParameters.ShakeSize,
    TIME = (byte)ShakeEffect.ShakeEffectParameters.ShakeTime,
    SHAKETYPE = (byte)ShakeEffect.ShakeEffectParameters.ShakeType,
}
