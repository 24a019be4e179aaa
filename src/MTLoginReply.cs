/// <summary>
/// Login result laid out as an int32 state, an int64 user id, the key and user name as strings, and
/// a final byte. Serial and Deserialize use the same order.
/// </summary>
public class MTLoginReply : MessageObject
{
	public int mLoginState;
	public long nUserId;
	public string sKey;
	public string sUserName;
    public byte IsNewUser;
	
	public MTLoginReply()
	{
	}
	
	protected override void Serial()
	{
		Write(mLoginState);
		Write(nUserId);
		Write(sKey);
        Write(sUserName);
        Write(IsNewUser);	
	}
	
	public override void Deserialize()
	{
		mLoginState = ReadInt32();
		nUserId = ReadLong();
		sKey = ReadString();
        sUserName = ReadString();
        IsNewUser = ReadByte();
	}
}
