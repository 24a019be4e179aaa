/// <summary>
/// Parameter keys of the wait and animation effects used by the lead and strategist skills.
/// </summary>
public enum FightEffectParamPDF : byte
{
    paramWaitTime = (byte)WaitEffect.WaitEffectParameters.WaitTime,
    paramRes = (byte)AnimationEffect.AnimationParameters.AnimationName,
    paramFather = (byte)AnimationEffect.AnimationParameters.TargetParent,
}
