/// <summary>
/// Base of all messages. A subclass lists its fields in Serial and Deserialize, and this class
/// handles the framing. DeconstructObj opens a writer on the given Message and writes the type as
/// an int32, then Serial's fields. ParseObj expects the type to be consumed already, as MessageMgr
/// does, and runs Deserialize on the rest. Both close the stream afterwards. A bool travels as one
/// byte, 1 or 0, and reads back as true only for 1. ToArray and GetSession need a Message attached
/// by one of these calls first.
/// </summary>
public class MessageObject
{
	protected Message mMsg;
	private Net.MessageType mMessageType = Net.MessageType.MT_UnKnown;
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public MessageObject()
	{
	}
	
	/// <summary>
	/// 获取消息类型
	/// </summary>
	/// <returns>消息标号</returns>
	public Net.MessageType GetMsgType()
	{
		return mMessageType;
	}
	
	/// <summary>
	/// 设置消息类型
	/// </summary>
	/// <param name="mMessageType">消息类型</param>
	public void SetMsgType(Net.MessageType mMessageType)
	{
		this.mMessageType = mMessageType;
	}
	
	/// <summary>
	/// 把当前构建好的数据流转换成二进制数组
	/// </summary>
	/// <returns>数组化的数据流</returns>
	public byte[] ToArray()
	{
		return mMsg.ToArray();
	}
	
	/// <summary>
	/// 消息反序列化
	/// </summary>
	/// <param name="msg">消息</param>
	public void ParseObj(Message msg)
	{
		mMsg = msg;
		Deserialize();
		mMsg.CloseIOStream();
	}
	
	/// <summary>
	/// 消息序列化
	/// </summary>
	protected virtual void Serial()
	{ }
	
	/// <summary>
	/// 消息序列化
	/// </summary>
	/// <param name="msg">消息</param>
	public void DeconstructObj(Message msg)
	{
		mMsg = msg;
		mMsg.DeconstructMessage();
		mMsg.Write((int)GetMsgType());
		Serial();
		mMsg.CloseIOStream();
	}
	
	/// <summary>
	/// 消息反序列化
	/// </summary>
	public virtual void Deserialize()
	{ }
	
	protected int ReadInt32()
	{
		return mMsg.ReadInt32();
	}
	
	protected uint ReadUInt32()
	{
		return mMsg.ReadUInt32();
	}
	
	protected long ReadLong()
	{
		return mMsg.ReadLong();
	}
	
	protected byte ReadByte()
	{
		return mMsg.ReadByte();
	}
	
	protected bool ReadBool()
	{
		return mMsg.ReadByte() == 1;
	}
	
	protected string ReadString()
	{
		return mMsg.ReadString();
	}
	
	protected void Write(int nValue)
	{
		mMsg.Write(nValue);
	}
	
	protected void Write(uint nValue)
	{
		mMsg.Write(nValue);
	}
	
	protected void Write(long lValue)
	{
		mMsg.Write(lValue);
	}
	
	protected void Write(byte byValue)
	{
		mMsg.Write(byValue);
	}
	
	protected void Write(bool bValue)
	{
		mMsg.Write(bValue ? (byte)1 : (byte)0);
	}
	
	protected void Write(string sValue)
	{
		mMsg.Write(sValue);
	}
	
	/// <summary>
	/// 获取发送消息端的网络对象
	/// </summary>
	/// <returns>发送消息端的网络对象</returns>
	public LoginNet GetSession()
	{
		return mMsg.GetSession();
	}
}
