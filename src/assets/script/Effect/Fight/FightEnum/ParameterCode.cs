/*
 * Gives fight effect parameters shared names whose byte values equal the keys of the move,
 * line-path and particle effects, so one code can be cast to whichever effect reads it.
 */
namespace Assets.Script.Effect.Fight.FightEnum
{
    /// <summary>
    /// Fight effect parameter keys by meaning, mapped onto the line-path and particle effects' own
    /// keys.
    /// </summary>
    public enum ParameterCode : byte
    {
        StartPos = (byte)MoveEffect.MoveEffectParameters.StartPos,
        EndPos = (byte)MoveEffect.MoveEffectParameters.EndPos,
        StartSale = (byte)LinePath.LinePathParameters.InitSpeed,
        EndSale = (byte)LinePath.LinePathParameters.SpeedAcc,
        bRealunching = (byte)LinePath.LinePathParameters.LerpMode,
        bAutoReverse = (byte)LinePath.LinePathParameters.BezierMode,
        fInterval = (byte)LinePath.LinePathParameters.BezierTime,
        fPX = (byte)LinePath.LinePathParameters.BezierControlPos_1,
        fPY = (byte)LinePath.LinePathParameters.BezierControlPos_2,

        /// <summary>
        /// Particle keys start a second group; their values come from another enum and so may equal
        /// values above.
        /// </summary>
        StartEffectPos = (byte)ParticleEffect.ParticleEffectParameters.ParticleParent,
        Effectname = (byte)ParticleEffect.ParticleEffectParameters.ParticleName,
        LiveTime = (byte)ParticleEffect.ParticleEffectParameters.ParticleTime,
    }
}
