/// <summary>
/// Camera shake parameters by their position in the effect's parameter list (the sixth is key 5).
/// </summary>
public enum PraseParamIndex : byte
{
    Param6CameraOffsetMax = (byte)ShakeEffect.ShakeEffectParameters.ShakeSize,
    Param7CameraOffsetMinP = (byte)ShakeEffect.ShakeEffectParameters.ShakeTime,
    Param8ShakeType = (byte)ShakeEffect.ShakeEffectParameters.ShakeType,
}
