/// <summary>
/// Registration request written as six strings in field order. The guest fields default to empty
/// strings, but sName, sPassword, sDeviceId and sEmail must be set, because writing a null string
/// throws.
/// </summary>
public class MTRegister : MessageObject
{
	public string sName;
	public string sPassword;
	public string sDeviceId;
	public string sEmail;
	public string sGuestUserName = string.Empty;
	public string sGuestPassword = string.Empty;
	
	public MTRegister()
	{
	}
	
	protected override void Serial()
	{
		Write(sName);
		Write(sPassword);
		Write(sDeviceId);
		Write(sEmail);
		Write(sGuestUserName);
        Write(sGuestPassword);
	}
	
	public override void Deserialize()
	{
		sName = ReadString();
		sPassword = ReadString();
		sDeviceId = ReadString();
		sEmail = ReadString();
		sGuestUserName = ReadString();
		sGuestPassword = ReadString();
	}
}
