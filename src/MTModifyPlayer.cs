/// <summary>
/// Message whose body is a single int32 player count.
/// </summary>
public class MTModifyPlayer : MessageObject
{
	public int nPlayerCount;
	
	public MTModifyPlayer()
	{
	}
	
	protected override void Serial()
	{
	    Write(nPlayerCount);
	}
	
	public override void Deserialize()
	{
	    nPlayerCount = ReadInt32();
	}
}
