namespace Assets.Script.Effect.Fight.FightEvent
{
    /// <summary>
    /// Effect event codes used to chain one effect to the end of another: a line path raises
    /// EE_StopMove when it arrives, waits and scales raise their first event (3) when done.
    /// </summary>
    public enum EventType : byte
    {
        ET_Update = (byte)WaitEffect.EffectEvent.EE_TimeOut,
        ET_OnBegin = (byte)MoveEffect.EffectEvent.EE_StopMove,
    }
}
