public class ActivitiesManager
{
    public enum E_ActicitiesType { }
}
