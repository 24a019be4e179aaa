public class ERoleDataDayType
{
}
