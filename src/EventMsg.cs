/*
 * Routes messages by MsgEvent key to any number of handlers. MsgEventCenter is a single shared
 * instance holding one EventMsg per key, created on first registration. EventMsg wraps a multicast
 * delegate, so a broadcast calls every subscribed handler synchronously, in the order they were
 * added, with the same MsgEventParam.
 */
using System.Collections.Generic;


public class EventMsg
{
    public delegate void OnEvent(MsgEventParam param);

    event OnEvent Evn_Event;

    #region 增量更新
    public bool AddEvent(OnEvent evt)
    {
        // Adding the same handler twice makes it run twice per broadcast.
        Evn_Event += evt;
        return true;
    }
    public bool DelEvent(OnEvent evt)
    {
        // Removes one occurrence; removing a handler that was never added does nothing.
        Evn_Event -= evt;
        return true;
    }
    #endregion

    #region 广播
    public void BroadCastEvent(MsgEventParam parma)
    {
        // With no handlers the event is null, so this check skips the call.
        if (null != Evn_Event)
        {
            Evn_Event(parma);
        }
    }
    #endregion

}

public class MsgEventCenter
{
    static MsgEventCenter ins = new MsgEventCenter();

    public static MsgEventCenter GetIns() { return ins; }

    bool bStart = false;


    Dictionary<MsgEvent, EventMsg> allMsgEventList = new Dictionary<MsgEvent, EventMsg>();

    public bool RegisterEvent(MsgEvent evt, EventMsg.OnEvent eventReciver)
    {
        EventMsg myEvent = null;
        if (!allMsgEventList.ContainsKey(evt))
        {
            myEvent = new EventMsg();
            allMsgEventList.Add(evt, myEvent);

        }
        else
        {

            myEvent = allMsgEventList[evt];
        }
        myEvent.AddEvent(eventReciver);
        return true;
    }

    public bool UnRegisterEvent(MsgEvent evt, EventMsg.OnEvent eventReciver)
    {

        if (allMsgEventList.ContainsKey(evt))
        {
            allMsgEventList[evt].DelEvent(eventReciver);
            return true;
        }
        // False only when the key was never registered; true does not mean the handler was found.
        return false;
    }

    public bool BroadCastEvent(MsgEvent msg, MsgEventParam parma = null)
    {
        // Entries are never removed, so a key unregistered down to zero handlers still returns
        // true even though nobody is called.
        if (!allMsgEventList.ContainsKey(msg))
            return false;



        allMsgEventList[msg].BroadCastEvent(parma);

        return true;

    }

}

public class MsgEventParam
{


    /// <summary>
    /// Numeric payload; stays 0 when only an object is given.
    /// </summary>
    public long lParam;
    public object objParam;


    public MsgEventParam() { }

    public MsgEventParam(long param, object paramObject)
    {
        lParam = param; objParam = paramObject;
    }

    public MsgEventParam( object paramObject)
    {
        objParam = paramObject;
    }
}
