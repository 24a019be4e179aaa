/// <summary>
/// Login request. After the type it writes name, password and strIsNewUser as length-prefixed
/// strings; Deserialize reads back only name and password.
/// </summary>
public class MTLogin : MessageObject
{
	public string sName = string.Empty;
	public string sPassword = string.Empty;
    public string strIsNewUser = string.Empty;
	
	public MTLogin()
	{
	}
	
	protected override void Serial()
	{
        Write(sName);
        Write(sPassword);
        Write(strIsNewUser);	
	}
	
	public override void Deserialize()
	{
		sName = ReadString();
		sPassword = ReadString();
	}
}
