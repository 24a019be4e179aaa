/// <summary>
/// Creates the playback step for a handle type; null for a number that names no step.
/// </summary>
public class HandleFactory
{
    /// <summary>
    /// Maps each HanldeType member to a new instance of its playback class. Every call returns a
    /// fresh object, so callers can keep per-step state in it without sharing.
    /// </summary>
    public static PlayBase CreatePlayObject(HanldeType type)
    {
        switch (type)
        {
            // Every case returns directly, so there is no fall-through and the order of the cases
            // does not matter.
            case HanldeType.HT_MoveObject: return new PlayMoveObject();
            case HanldeType.HT_ChangeMoveObject: return new PlayChangeMoveObject();
            case HanldeType.HT_ScaleObject: return new PlayScaleObject();
            case HanldeType.HT_BeginNormalAttack: return new PlayNormalAttackBegin();
            case HanldeType.HT_BeginSkillAttack: return new PlaySkillAttackBegin();
            case HanldeType.HT_AttackProcess: return new PlayAttackProcess();
            case HanldeType.HT_OnlyEffect: return new PlayOnlyEffect();
            case HanldeType.HT_JumpWord: return new PlayJumpWord();
            case HanldeType.HT_WaitTime: return new PlayWait();
            case HanldeType.HT_ColorChange: return new PlayColorChange();
            case HanldeType.HT_FanJi: return new PlayFanJi();
            case HanldeType.HT_FanTan: return new PlayFanTan();
            case HanldeType.HT_FanShang: return new PlayFanShang();
            case HanldeType.HT_AttackEnd: return new PlayAttackEnd();
            case HanldeType.HT_SpeedPosToZero: return new PlaySpeedPosToZero();
            case HanldeType.HT_AlphaObject: return new PlayAlphaObject();
            case HanldeType.HT_RotateObject: return new PlayRotateObject();
            case HanldeType.HT_AddBuffEffect: return new PlayAddBuffEffect();
            case HanldeType.HT_UpdateBuffEffect: return new PlayUpdateBuffEffect();
            case HanldeType.HT_DelBuffEffect: return new PlayDelBuffEffect();
            case HanldeType.HT_CheckBuff: return new PlayCheckBuff();
            case HanldeType.HT_Needle: return new PlayNeedle();
            case HanldeType.HT_ShakeEffect: return new PlayShakeEffect();
            case HanldeType.HT_TextureAni: return new PlayTextureAni();
        }
        // Reached for any value without a case, including integers cast to HanldeType that name no
        // member; callers must check for null before using the result.
        return null;
    }
}
