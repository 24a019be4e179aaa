/// <summary>
/// Parameter keys the normal attack gives its effects, mapped onto each effect's own keys:
/// the effect data and time of FightEffectBase, then the particle, scale, alpha and line-path keys.
/// </summary>
public enum FightEffectParam : byte
{
    FEParam_DestPos = (byte)FightEffectBase.FightEffectBaseParameters.EffectData,
    FEParam_Duration = (byte)FightEffectBase.FightEffectBaseParameters.EffectTime,

    FEParam_TargetName = (byte)ParticleEffect.ParticleEffectParameters.ParticleParent,
    FEParam_AssetPath = (byte)ParticleEffect.ParticleEffectParameters.ParticleName,
    FEParam_TextOffset = (byte)ParticleEffect.ParticleEffectParameters.ParticlePos,
    FEParam_OffsetLife = (byte)ParticleEffect.ParticleEffectParameters.ParticleTriggerTime,
    FEParam_InvertedEffect = (byte)ParticleEffect.ParticleEffectParameters.ParticleHorRever,

    FEParam_OriginScale = (byte)ScaleEffect.ScaleEffectParameters.StartScale,
    FEParam_TargetScale = (byte)ScaleEffect.ScaleEffectParameters.EndScale,
    FEParam_EaseIn = (byte)ScaleEffect.ScaleEffectParameters.ScaleType,
    FEParam_EaseOut = (byte)ScaleEffect.ScaleEffectParameters.ScaleSpeed,

    FEParam_OriginAlpha = (byte)AlphaTestEffect.AlphaTestEffectParameters.StartAlpha,
    FEParam_TargetAlpha = (byte)AlphaTestEffect.AlphaTestEffectParameters.StopAlpha,

    FEParam_MoveFrom = (byte)MoveEffect.MoveEffectParameters.StartPos,
    FEParam_MoveTo = (byte)MoveEffect.MoveEffectParameters.EndPos,
    FEParam_WaitToMove = (byte)LinePath.LinePathParameters.LerpMode,
    FEParam_Delay = (byte)LinePath.LinePathParameters.LineDuration,
    FEParam_CameraShake = (byte)LinePath.LinePathParameters.BezierMode,
}
