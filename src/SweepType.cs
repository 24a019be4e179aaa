/// <summary> Kind of boss attack: common or double (twice the cost, DuobleAttackConst). </summary>
public enum SweepType
{
    CommonAR,
    DuobleCom,
}
