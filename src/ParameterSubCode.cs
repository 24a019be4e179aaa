/// <summary>
/// Keys of the player profile reply (OpCode.CharacterInfo) read by CharacterManager.UpdateCharacterInfo.
/// </summary>
public enum ParameterSubCode : byte
{
    UserName = 0,
    UserID,
    TotalGoldnum,
    TotalSilvernum,
    Exp,
    MaxExp,
    SingleHealthpoint,
    CurrentHealthpoint,
    CurrentPower,
    SinglePower,
    Level,
    TaskProgress1,
    TaskProgress2,
    NewIntro,
    Protect,
    MaxRolePack,
    MaxEquipPack,
    TreasureGrabLeaveTimes,
    TreasureGrabRecoverLeaveTime,
    TreasureGrabAdoidAttackTime,
    BossPai,
    PVPPoint,
    BattleStoryCount,
    RankCount,
    CreditPoint,
}
