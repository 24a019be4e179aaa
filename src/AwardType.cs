/// <summary>
/// Kind of a reward; the numbers are the server's reward types (WSInterface.Model.RewardType), so
/// Money is silver (7) and Gold is cash (8).
/// </summary>
public enum AwardType
{
    Error = 0,
    Card = 1,
    Equip = 2,
    CardChip = 3,
    Item = 4,
    Warcraft = 5,
    EquipChip = 6,
    Money = 7,
    Gold = 8,
    Ap = 9,
    Hp = 10,
    War = 11,
    Soul = 12,
    BossPoint = 13,
    BattlePoint = 14,
    BattleCount = 15,
    BossCard = 16,
    Exp = 17,
    FriendPoint = 18,
    UsedProp = 19,
    RwType_RoleSpirit = 21,
    RwType_OpenGift = 22,
    RwType_WarPiece = 23,
    RwType_TreasurePiece = 25,
    Random = 100,
}
