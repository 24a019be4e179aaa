/// <summary>
/// Sends no fields; its body is only the int32 type.
/// </summary>
public class MTRequestServerList : MessageObject
{
	public MTRequestServerList()
	{
	}
}
