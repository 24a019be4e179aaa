/*
 * Lists int message types numbered by position from 0; MT_AppointState is 9 and MT_UnKnown 10.
 */
namespace Net
{
	/// <summary>
	/// 服务端，客户端使用的消息类型
	/// </summary>
	public enum MessageType
	{
		MT_AttachServer = 0,
		MT_AttachPlayer,
		MT_ModifyPlayer,
		MT_ServerInfo,
		MT_Login,
		MT_LoginReply,
		MT_Regieter,
		MT_RegisterReply,
		MT_NewServer,

        MT_AppointState,

		MT_UnKnown,
	}
}
