public class SkillManager
{
}
