public class PlunderPVPResultEnum
{
}
