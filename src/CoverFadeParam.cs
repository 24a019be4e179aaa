/// <summary>
/// Timing keys of a scale or fade: how it runs and for how long (ScaleEffect.ScaleEffectParameters).
/// </summary>
public enum CoverFadeParam : byte
{
    style = (byte)ScaleEffect.ScaleEffectParameters.ScaleType,
    time = (byte)ScaleEffect.ScaleEffectParameters.ScaleTime,
}
