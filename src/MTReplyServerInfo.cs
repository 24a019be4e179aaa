/*
 * Server list message: a byte count followed by one record per server. A nested Info type holds
 * each record, and SortServer orders the records by id.
 */
using System;
using System.Collections.Generic;

public class MTReplyServerInfo : MessageObject
{
	public List<Info> mInfoList = new List<Info>();
	
	public MTReplyServerInfo()
	{
	}
	
	protected override void Serial()
	{
	    // The count is a single byte, so the list must hold at most 255 entries for the reader to
	    // read back the same number; for example, 256 entries would be written with a count of 0.
	    Write((byte)mInfoList.Count);
        foreach (Info mInfo in mInfoList)
        {
            this.Write(mInfo.nId);
            this.Write(mInfo.sName);
            this.Write(mInfo.sIp);
            this.Write(mInfo.nPort);
            this.Write(mInfo.nState);
            this.Write(mInfo.bNewServer);
        }
	}
	
	public override void Deserialize()
	{
		byte nCount = ReadByte();
		for(byte i = 0; i < nCount; i++)
		{
			Info mInfo = new Info();
			mInfo.nId = ReadInt32();
			mInfo.sName = ReadString();
			mInfo.sIp = ReadString();
			mInfo.nPort = ReadInt32();
			mInfo.nState = ReadInt32();
			// bNewServer is true only for byte 1; any other byte reads as false.
			mInfo.bNewServer = ReadBool();
			mInfoList.Add(mInfo);
		}
	}
	
    public void SortServer()
    {
       
        // Sorts ascending by nId; for example, ids 3, 1, 2 become 1, 2, 3.
        mInfoList.Sort(delegate(Info ml, Info mi)
        {

            if (ml.nId > mi.nId)
            {
                return 1;
            }
            else if (ml.nId < mi.nId)
            {
                return -1;
            }
            return 0;

        });
    }
	#region 服务器数据
	public class Info
	{
		public int nId;
		public string sName;
		public string sIp;
		public int nPort;
		public int nState;
		public bool bNewServer;
		
		
		/// <summary>
		/// Builds one line with the id, name, port, state and new-server flag, and logs it through
		/// UIDebug.LogError.
		/// </summary>
		public void SetState()
		{
			
				string logstr = "ID::";
				logstr += this.nId;
				logstr += ",sName::" + this.sName;
				logstr += ",nPort::" + this.nPort;
				logstr += ",nState::" + this.nState;
				logstr += ",bNewServer::" + this.bNewServer;
				UIDebug.LogError(logstr);
		}
		
	}
	#endregion
}
