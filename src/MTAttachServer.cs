/// <summary>
/// Message carrying a server's id, IP, port and name. Serial writes them after the type as int32,
/// string, int32, string, and Deserialize reads them back in the same order, so the two must change
/// together. sServerIp has no default, and writing it while it is still null throws
/// ArgumentNullException from BinaryWriter.
/// </summary>
public class MTAttachServer : MessageObject
{
	private int nServerId;
	private string sServerIp;
	private int nServerPort;
	private string sName = string.Empty;
	
	public MTAttachServer()
	{
	}
	
	public int ServerId
	{
		get{ return nServerId ;}
		set{ nServerId = value ;}
	}

	public string ServerIp
	{
		get{ return sServerIp ;}
		set{ sServerIp = value ;}
	}

	public int ServerPort
	{
		get{ return nServerPort ;}
		set{ nServerPort = value ;}
	}

	public string Name
	{
		get{ return sName;}
		set{ sName = value;}
	}
	
	protected override void Serial()
	{
       
        Write(nServerId);
		Write(sServerIp);
		Write(nServerPort);
		Write(sName);
		
	}
	
	public override void Deserialize()
	{
		nServerId = ReadInt32();
		sServerIp = ReadString();
		nServerPort = ReadInt32();
		sName = ReadString();
	}
}
