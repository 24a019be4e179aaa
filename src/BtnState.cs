/// <summary>State of a card's level button: can strengthen, can relive at max level, or fully capped.</summary>
public enum BtnState
{
    Strength,
    LevelUp,
    LevelFull,
}
