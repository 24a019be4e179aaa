/// <summary>
/// Parameter keys of the scale effect (ScaleEffect.ScaleEffectParameters).
/// </summary>
public enum ScaleParam : byte
{
    scaleBase = (byte)FightEffectBase.FightEffectBaseParameters.EffectData,
    fromScale = (byte)ScaleEffect.ScaleEffectParameters.StartScale,
    toScale = (byte)ScaleEffect.ScaleEffectParameters.EndScale,
    tweenTimes = (byte)ScaleEffect.ScaleEffectParameters.ScaleSpeed,
}
