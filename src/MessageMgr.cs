/*
 * Singleton that queues messages in both directions and dispatches incoming ones to registered
 * callbacks. LoginNet pushes received bytes in through ReceiveMessage, and LoginServer pushes
 * outgoing objects in through SendMessage; each queue has its own lock. HeartBeat drains the
 * receive queue and then the send queue on the calling thread. An incoming message is decoded by
 * reading an int32 type, creating the object through MessageFactory and running its Deserialize,
 * and only then do the callbacks for that type run.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 消息管理器
/// </summary>
public class MessageMgr
{
	/// <summary>
	/// 数据接受消息缓冲
	/// </summary>
	private List<Message> mReceiveMsgs = new List<Message>();
	private object mReceiveLocker = new object();
	
	/// <summary>
	/// 数据发送消息缓冲
	/// </summary>
	private List<Message> mSendMsgs = new List<Message>();
	private object mSendLocker = new object();
	
	/// <summary>
	/// 消息回调处理委托
	/// </summary>
	/// <param name="msgObj">消息对象</param>
	public delegate void MessageCallBack(MessageObject msgObj);
	
	/// <summary>
	/// 消息委托集合用于则对应消息时直接执行已绑定的委托
	/// </summary>
	private IDictionary<Net.MessageType, MessageCallBack> mMessageMap = new Dictionary<Net.MessageType, MessageCallBack>();
	
	//单例
	public MessageMgr()
	{}
	
	/// <summary>
	/// 单例实例
	/// </summary>
	public static MessageMgr sMessageMgr = new MessageMgr();
	public static MessageMgr getInstance()
	{
		return sMessageMgr;
	}
	
	#region 接收消息缓冲器
	/// <summary>
	/// 接收消息
	/// </summary>
	public void ReceiveMessage(LoginNet session, Bralalor.Net.DataBlock dataBlock)
	{
		lock (mReceiveLocker)
		{
			// The block's bytes are captured as an array at this point.
			mReceiveMsgs.Add(new Message(session, dataBlock.ToArray()));
		}
	}
	
	public Message PopReceiveMessage()
	{
		lock(mReceiveLocker)
		{
			if (mReceiveMsgs.Count > 0)
			{
				Message msg = mReceiveMsgs[0];
				// FIFO: always takes the oldest message first.
				mReceiveMsgs.RemoveAt(0);
				return msg;
			}
		}
		return null;
	}
	
	public int GetReceiveMessageCount()
	{
		lock(mReceiveLocker)
		{
			return mReceiveMsgs.Count;
		}
	}
	#endregion
	#region 发送消息缓冲器
	/// <summary>
	/// 发送消息
	/// </summary>
	/// <param name="session">服务器连接实例</param>
	/// <param name="msgObj">消息对象</param>
	public void SendMessage(LoginNet session, MessageObject msgObj)
	{
		if(session == null) return;
		
		Message mMsg = new Message(session);
		// The object is serialized immediately, so field changes made after this call are not
		// sent.
		msgObj.DeconstructObj(mMsg);
		lock (mSendLocker)
		{
			mSendMsgs.Add(mMsg);
		}
	}
	
	public Message PopSendMessage()
	{
		lock(mSendLocker)
		{
			if (mSendMsgs.Count > 0)
			{
				Message msg = mSendMsgs[0];
				mSendMsgs.RemoveAt(0);
				return msg;
			}
		}
		return null;
	}
	
	public int GetSendMessageCount()
	{
		lock(mSendLocker)
		{
			return mSendMsgs.Count;
		}
	}
	#endregion
	
	protected void HandleMessage()
	{
		HandleReceiveMsg();
		HandleSendMsg();
	}
	
	/// <summary>
	/// 接收消息缓冲处理
	/// </summary>
	protected void HandleReceiveMsg()
	{
		// The count is checked again on every pass, so messages that arrive during handling,
		// including ones queued by callbacks, are processed in the same call.
		while(GetReceiveMessageCount() > 0)
		{
			try
			{
				Message mMsg = PopReceiveMessage();
				
				// A message whose connection is no longer connected is dropped, not requeued.
				if(mMsg == null || mMsg.GetSession().IsConnected == false) continue;
				
				mMsg.ParseMessage();
				// The leading int32 is the type that DeconstructObj wrote first on the sending
				// side.
				Net.MessageType mt =(Net.MessageType)mMsg.ReadInt32();
				
				MessageObject msgObj = MessageFactory.CreateMessage(mt);
				if(msgObj == null) continue;
				
				msgObj.ParseObj(mMsg);
				HandleMessge(mt, msgObj);
			}
			catch(System.Exception e)
			{
				// A failure in one message, including a callback that throws, is logged and the
				// loop moves on to the next message.
				UIDebug.LogError(e.ToString());
			}
		}
	}
	
	/// <summary>
	/// 发送消息缓冲处理
	/// </summary>
	protected void HandleSendMsg()
	{
		while(GetSendMessageCount() > 0)
		{
			try
			{
				Message mMsg = PopSendMessage();
				if(mMsg == null || mMsg.GetSession().IsConnected == false) continue;
				
				// The bytes written by DeconstructObj, type first, go out as one DataBlock.
				mMsg.GetSession().Send(new Bralalor.Net.DataBlock(mMsg.ToArray()));
			}
			catch(System.Exception e)
			{
				Console.WriteLine(e.ToString());
			}
		}
	}
	
	/// <summary>
	/// 心跳
	/// </summary>
	public void HeartBeat()
	{
		HandleMessage();
	}
	
	/// <summary>
	/// 注册消息回调函数
	/// </summary>
	/// <param name="mt">回复消息类型</param>
	/// <param name="mMsgCallBack">消息回调</param>
	public void RegisterMessage(Net.MessageType mt, MessageCallBack mMsgCallBack)
	{
		if(!mMessageMap.ContainsKey(mt))
		{
			mMessageMap.Add(mt, new MessageCallBack(mMsgCallBack));
		}
		else
		{
			// Registering again appends to the multicast delegate, so a method registered twice
			// runs twice per message.
			mMessageMap[mt] += mMsgCallBack;
		}
	}
	
	/// <summary>
	/// 消息委托调用
	/// </summary>
	/// <param name="mt">消息类型</param>
	/// <param name="msgObj">消息对象</param>
	protected void HandleMessge(Net.MessageType mt, MessageObject msgObj)
	{
		if(!mMessageMap.ContainsKey(mt)) return;
		
		// If one callback throws, the later callbacks in the chain do not run for that message.
		mMessageMap[mt](msgObj);
	}
}
