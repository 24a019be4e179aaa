namespace CardGame.Enums
{
    public class GhostRequest
    {
        public enum RequestType { }
    }
}
