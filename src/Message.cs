/*
 * Raw message buffer tied to a LoginNet, with a BinaryReader or BinaryWriter over a MemoryStream.
 * For incoming data, ParseMessage must be called before any Read method. For outgoing data,
 * DeconstructMessage must come before the Write calls, and ToArray collects the bytes. Values use
 * the BinaryReader/BinaryWriter encoding: little-endian integers, and UTF-8 strings prefixed with
 * a 7-bit-encoded length.
 */
using Bralalor.Net;
using System;
using System.IO;

/// <summary>
/// 消息模型对象
/// </summary>
public class Message
{
	/// <summary>
	/// 消息归属网络连接实例
	/// </summary>
	private LoginNet mSession;
	
	/// <summary>
	/// 消息上下文
	/// </summary>
	private byte[] mContent;
	
	/// <summary>
	/// 消息读取流
	/// </summary>
	private BinaryReader br;
	
	/// <summary>
	/// 消息写入流
	/// </summary>
	private BinaryWriter bw;
	
	/// <summary>
	/// 消息数据流 MessageMemoryStream
	/// </summary>
	private MemoryStream mMs;
	
	/// <summary>
	/// 消息构建函数
	/// </summary>
	/// <param name="mSession">消息发送端网络实例</param>
	/// <param name="mContent">消息上下文</param>
	public Message(LoginNet mSession, byte[] mContent)
	{
		this.mSession = mSession;
		this.mContent = mContent;
	}
	
	/// <summary>
	/// 消息构建函数
	/// </summary>
	/// <param name="mSession">消息发送端网络实例</param>
	public Message(LoginNet mSession)
	{
		this.mSession = mSession;
	}
	
	/// <summary>
	/// 归属网络连接实例
	/// </summary>
	/// <param name="mSession">网络连接</param>
	public void SetSession(LoginNet mSession)
	{
		this.mSession = mSession;
	}
	
	/// <summary>
	/// 获取网络连接实例
	/// </summary>
	/// <returns>网络连接实例</returns>
	public LoginNet GetSession()
	{
		return mSession;
	}
	
	/// <summary>
	/// 设置消息实际内容
	/// </summary>
	/// <param name="mContent">消息</param>
	public void SetContent(byte[] mContent)
	{
		this.mContent = mContent;
	}
	
	/// <summary>
	/// 获取消息实际内容
	/// </summary>
	public byte[] GetContent()
	{
		return mContent;
	}
	
	/// <summary>
	/// 初始化数据MS流用于读取包体
	/// </summary>
	public void ParseMessage()
	{
		try
		{
			// If mContent is null the MemoryStream constructor throws and the error is only
			// printed. br then stays null, so the first Read throws NullReferenceException.
			mMs = new MemoryStream(mContent);
			br = new BinaryReader(mMs);
		}
		catch(System.Exception e)
		{
			Console.WriteLine(e.ToString());
		}
	}
	
	/// <summary>
	/// 初始化数据MS流用于构建包体
	/// </summary>
	public void DeconstructMessage()
	{
		try
		{
			mMs = new MemoryStream();
			bw = new BinaryWriter(mMs);
		}
		catch(System.Exception e)
		{
			Console.WriteLine(e.ToString());
		}
	}
	
	/// <summary>
	/// 关闭数据MS流
	/// </summary>
	public void CloseIOStream()
	{
		// MemoryStream.ToArray still works after Close, and MessageMgr relies on that when sending
		// a message serialized earlier.
		if(mMs != null) mMs.Close();
	}
	
	public int ReadInt32()
	{
		return br.ReadInt32();
	}
	
	public uint ReadUInt32()
	{
		return br.ReadUInt32();
	}
	
	public long ReadLong()
	{
		return br.ReadInt64();
	}
	
	public byte ReadByte()
	{
		return br.ReadByte();
	}
	
	public string ReadString()
	{
		// Like every Read here, this throws EndOfStreamException when the content ends before the
		// value does.
		return br.ReadString();
	}
	
	public void Write(int nValue)
	{
		bw.Write(nValue);
	}
	
	public void Write(uint nValue)
	{
		bw.Write(nValue);
	}
	
	public void Write(long nValue)
	{
		bw.Write(nValue);
	}
	
	public void Write(byte byValue)
	{
		bw.Write(byValue);
	}
	
	public void Write(String sValue)
	{
		bw.Write(sValue);
	}
	
	/// <summary>
	/// 把当前构建好的数据流转换成二进制数组
	/// </summary>
	/// <returns>数组化的数据流</returns>
	public byte[] ToArray()
	{
		// Returns every byte written so far, including the type header, as a new array.
		return mMs.ToArray();
	}
}
