/// <summary>
/// States of an attacker that keep it from acting (FightEventAttackNormal.nState).
/// </summary>
public enum AttackState : byte
{
    AS_Hide = 1,
    AS_Escape,
    AS_Die,
}
