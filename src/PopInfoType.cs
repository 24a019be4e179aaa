public class PopInfoType
{
}
