/// <summary>
/// Parameter keys of the wait and animation effects used by the lead and strategist skills and the
/// normal attack (FightEffectParam holds those of its other effects).
/// </summary>
public enum FightEffectParamPDF : byte
{
    paramWaitTime = (byte)WaitEffect.WaitEffectParameters.WaitTime,
    paramRes = (byte)AnimationEffect.AnimationParameters.AnimationName,
    paramFather = (byte)AnimationEffect.AnimationParameters.TargetParent,
}
