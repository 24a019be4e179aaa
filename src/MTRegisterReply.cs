/// <summary>
/// Registration result with the same leading fields as MTLoginReply, except that sPassword is
/// inserted as a string before the final IsNewUser byte, so the two layouts are not
/// interchangeable. Deserialize also writes the parsed fields to the UI log.
/// </summary>
public class MTRegisterReply : MessageObject
{
	public int mLoginState;
	public long nUserId;
	public string sKey;
	public string sUserName;
    public byte IsNewUser;
	public string sPassword = string.Empty;
	
	public MTRegisterReply()
	{
	}
	
	protected override void Serial()
	{
		Write(mLoginState);
		Write(nUserId);
		Write(sKey);
        Write(sUserName);
        Write(sPassword);
        Write(IsNewUser);
	}
	
	public override void Deserialize()
	{
		mLoginState = ReadInt32();
		nUserId = ReadLong();
		sKey = ReadString();
        sUserName = ReadString();
        sPassword = ReadString();
        IsNewUser = ReadByte();
        UIDebug.LogUI("注册信息反序列化");
        UIDebug.LogUI("mLoginState" + mLoginState.ToString());
        UIDebug.LogUI("nUserId" + nUserId.ToString());
        UIDebug.LogUI("sUserName" + sUserName.ToString());
        UIDebug.LogUI("sUserName" + IsNewUser.ToString());
        UIDebug.LogUI("反序列化结束");
	}
}
