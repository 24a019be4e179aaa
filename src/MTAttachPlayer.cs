/// <summary>
/// Message with no fields: on the wire it is only the int32 type.
/// </summary>
public class MTAttachPlayer : MessageObject
{
	public MTAttachPlayer()
	{
	}
	
	protected override void Serial()
	{
	}
	
	public override void Deserialize()
	{
	}
}
