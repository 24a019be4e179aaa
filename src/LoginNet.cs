/*
 * Connection to the login server that turns network callbacks into flags and hands received data
 * to the MessageMgr receive queue. Connect and drop events only set booleans under mDropLock.
 * HeartBeat, called from LoginServer.HeartBeat, later reads those flags and reports to
 * LoginServer, so the reactions run on whichever thread calls HeartBeat rather than inside the
 * callback.
 */
using System;
using System.Net.Sockets;

using Bralalor.Net.Tcp;
using Bralalor.Net;

/// <summary>
/// 登录服务器网络连接实例类
/// </summary>
public class LoginNet : MessageBlockClient<MessageBlockSession>
{
	/// <summary>
	/// 断线标志
	/// </summary>
	private bool bDropLine = false;
	
	/// <summary>
	/// 连接成功标志
	/// </summary>
	private bool bConnectSuc = false;
	
	/// <summary>
	/// 断线锁
	/// </summary>
	private object mDropLock = new object();
	
	public LoginNet()
	{
	}
	
	/// <summary>
	/// 链接成功回调事件
	/// </summary>
	protected override void OnBuildDataConnection()
	{
		lock(mDropLock)
		{
			bConnectSuc = true;
		}
	}
	
	/// <summary>
	/// 回传的收据缓冲器
	/// </summary>
	/// <param name="dataBlock">收据</param>
	protected override void OnReceivedData(DataBlock dataBlock)
	{
		MessageMgr.getInstance().ReceiveMessage(this, dataBlock);
	}
	
	/// <summary>
	/// 无法连接服务器通知
	/// </summary>
	/// <param name="e">收到无法连接服务器异常</param>
	protected override void OnConnectServerFail(Exception e)
	{
		// A failed connect attempt is treated like a dropped line, so the next HeartBeat reports
		// ConnectFail.
		SetDropLine();
		base.OnConnectServerFail(e);
	}
		
	/// <summary>
	/// 操作结果错误通知
	/// </summary>
	/// <param name="e">结果错误异常</param>
	protected override void OnNetError(SocketException e)
	{
		base.OnNetError(e);
	}
		
	/// <summary>
	/// 断线处理
	/// </summary>
	protected override void OnDropLine()
	{
		SetDropLine();
	}
	
	/// <summary>
	/// 断线激活
	/// </summary>
	protected void SetDropLine()
	{
		lock (mDropLock)
		{
			bDropLine = true;
		}
	}
	
	/// <summary>
	/// 心跳
	/// </summary>
	public void HeartBeat()
	{
		// Each flag is cleared as it is reported, so one event leads to exactly one call. When
		// both flags are set in the same tick, ConnectFail runs before ConnectSuc.
		lock (mDropLock)
		{
			if(bDropLine)
			{
				bDropLine = false;
				LoginServer.getInstance().ConnectFail(this);
			}
			
			if(bConnectSuc)
			{
				bConnectSuc = false;
				LoginServer.getInstance().ConnectSuc(this);
			}
		}
	}
}
