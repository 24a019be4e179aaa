/// <summary> Card category from the table's type code: 0 attack, 1 defend. </summary>
public enum CardType
{
    CT_TypeAttack = 0,
    CT_TypeDefend = 1,
    CT_Unknown,
    NONE,
}
