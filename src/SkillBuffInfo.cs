/*
 * Holds two plain data records with no behaviour: one buff with up to three named effects, each
 * with its own target and time, and one hero skill with a trigger, up to three target/type/value
 * effects and up to three buff id/rate pairs.
 */
using UnityEngine;
public class SkillBuffInfo
{
    public int buffID = -1;

    public string heroName = string.Empty;

    public string effectFirstName = string.Empty;

    /// <summary>
    /// Each effect target starts at -1, while the three effect times below start at 0.
    /// </summary>
    public int effectFirstTarget = -1;

    public string effectSecondName = string.Empty;

    public int effectSecondTarget = -1;

    public string effectThirdName = string.Empty;

    public int effectThirdTarget = -1;

    public float effectFirstTime;

    public float effectSecondTime;

    public float effectThirdTime;

}
public class HeroSkillInfo
{
    public int skillID = -1;

    public string skillCastCharacter = string.Empty;

    public string skillName = string.Empty;

    public string skillDesc = string.Empty;

    public string skillType = string.Empty;

    public string triggerTarget = string.Empty;

    public string trigger1 = string.Empty;

    /// <summary>
    /// u0, u6 and u7 start at 0, while u1 and u2 start at -1.
    /// </summary>
    public int u0;

    public int u1 = -1;

    public int u2 = -1;

    public string u3 = string.Empty;

    public string u4 = string.Empty;

    public string u5 = string.Empty;

    public string effect_1_target = string.Empty; 

    public string effect_1_type = string.Empty;

    public int effect_1_value = -1;

    public string effect_2_target = string.Empty;

    public string effect_2_type = string.Empty;

    public int effect_2_value = -1;

    public string effect_3_target = string.Empty;

    public string effect_3_type = string.Empty;

    public int effect_3_value = -1;

    /// <summary>
    /// Each buff id pairs with the rate field that follows it, and both start at -1.
    /// </summary>
    public int buff_1 = -1;

    public int buff_1_rate = -1;

    public int buff_2 = -1;

    public int buff_2_rate = -1;

    public int buff_3 = -1;

    public int buff_3_rate = -1;

    public int chiefType;

    public int u6;

    public int u7 = 0;
}
