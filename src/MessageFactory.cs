/*
 * Maps a message type read off the wire to a new instance of the matching message class.
 */
using Bralalor;

/// <summary>
/// 消息工厂
/// </summary>
public class MessageFactory
{
	public MessageFactory()
	{}
	
	public static MessageObject CreateMessage(Net.MessageType mMessageType)
	{
		//判断需生成的消息ID是否存在于消息索引中
		switch (mMessageType)
		{
		case Net.MessageType.MT_Login://登录
			{
				return new MTLogin();
			}
		case Net.MessageType.MT_AttachServer://绑定服务器
			{
				return new MTAttachServer();
			}
		case Net.MessageType.MT_ModifyPlayer://角色信息
			{
				return new MTModifyPlayer();
			}
		case Net.MessageType.MT_AttachPlayer://绑定角色
			{
				return new MTAttachPlayer();
			}
		case Net.MessageType.MT_ServerInfo://服务器信息
			{
				// MT_ServerInfo is also the type MTRequestServerList is sent with, but incoming
				// messages of this type are always parsed as MTReplyServerInfo.
				return new MTReplyServerInfo();
			}
		case Net.MessageType.MT_LoginReply://登录回馈
			{
				return new MTLoginReply();
			}
		case Net.MessageType.MT_RegisterReply://注册回馈
			{
				return new MTRegisterReply();
			}
		case Net.MessageType.MT_Regieter://游戏注册
			{
				return new MTRegister();
			}
		}
		// Unknown types get a plain MessageObject whose Deserialize reads nothing, so the result
		// is never null.
		return new MessageObject();
	}
}
