/// <summary>
/// Parameter keys of a timed straight move (LinePath).
/// </summary>
public enum LineMoveParam : byte
{
    start = (byte)MoveEffect.MoveEffectParameters.StartPos,
    end = (byte)MoveEffect.MoveEffectParameters.EndPos,
    style = (byte)LinePath.LinePathParameters.LerpMode,
    time = (byte)LinePath.LinePathParameters.LineDuration,
}
