namespace SanGuo.Common
{
    /// <summary>
    /// Request keys shared by the game server operations: key 16 carries the login name, 200 the session key.
    /// </summary>
    public enum ParameterCode : byte
    {
        UserData = 0,
        USER_ID = 16,
        SessionId = USER_ID,
        RoleName = USER_ID,
        SECRET = 200,
    }
}
