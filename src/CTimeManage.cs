/*
 * Keeps a local clock that follows server time and uses it to drive countdowns. When a
 * Msg_ServerTimeChange event arrives, the server moment is stored and a seconds counter restarts.
 * From then on Update adds one to that counter for roughly each second of unscaled time, and
 * GetCurrentTime returns the stored moment plus the counter. On each tick, every entry in DicTime
 * compares its end moment with this clock: it either refreshes its display text through
 * CTimeBaseInfo.UpdateTime, or is removed and fires its finish callback. Update also watches the
 * Escape and Home keys and asks the SDK manager for its exit content.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
public class CTimeManage : MonoBehaviour
{
	public enum ETimeStyle
	{
		ET_MinToSec = 1,
	}
	public enum ETimeType
	{
        TypeTreasureGrab = 0,       //宝物抢夺时间
        TypeAvoidAttack = 1,        //再次被抢夺时间
        TypeWuDouAttack = 2,        //武斗攻击
        TypeRand = 3,               //随机商铺物品时间
        TypeIdle = 4,               //空闲阵容次数刷新时间
	}
    /// <summary>
    /// One countdown entry: its end moment, the last text it produced, and the callbacks for each
    /// text refresh and for the finish.
    /// </summary>
    public class CTimeBaseInfo
    {
        public delegate void EventHandleTimeUpdate(string strInfo);//时间更新的事件，里面是现在的时间
        public delegate void EventHandleTimeFinish();//时间结束
        public EventHandleTimeUpdate TimeUpdate;//更新时间事件
        public EventHandleTimeFinish TimeFinish;//时间结束的时候的事件
        public DateTime m_DateOverTime = new DateTime();
        public byte m_iShowTimeNum = 1;
        private string m_strCurrentTime = string.Empty;
        public string GetTime()
        {
            return m_strCurrentTime;
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        /// <param name="iLeaveTime">剩余时间（单位是秒）</param>
        public void UpdateTime(int iLeaveTime)
        {
            // Zero or negative input leaves the stored text as it was and fires nothing; expiry is
            // handled by CTimeManage.UpdateTime instead.
            if (iLeaveTime > 0)
            {
                string c = string.Empty;
                // For 3725 seconds, Days is 0 and ToString gives "01:02:05". For 90000 seconds,
                // Days is 1, so the first branch passes TotalHours 25 with 0 minutes and 0
                // seconds.
                TimeSpan time = new TimeSpan(0, 0, iLeaveTime);
                if (time.Days > 0)
                {
                    c = UIHelper.GetNewString(ErrCodeEnum.TimeShow, ((int)time.TotalHours).ToString(), time.Minutes.ToString(), time.Seconds.ToString());
                }
                else
                {
                    c = time.ToString();
                }

                if (TimeUpdate != null)
                    TimeUpdate(c);
                m_strCurrentTime = c;
            }
        }
    }
	// 存储时间数据
	public Dictionary<ETimeType, CTimeBaseInfo> DicTime
	{
		get
		{
			return m_DicTime;
		}
		set
		{
			m_DicTime = value;
		}
	}
	private Dictionary<ETimeType, CTimeBaseInfo> m_DicTime = new Dictionary<ETimeType, CTimeBaseInfo>();
	public CTimeManage()
	{
	}

	public void RemoveTimeType(ETimeType type)
	{
		if(m_DicTime.ContainsKey(type))
		{
			m_DicTime.Remove(type);
		}
	}
	public void AddTimeType(ETimeType type , CTimeBaseInfo iTime)
	{
		if(m_DicTime.ContainsKey(type))
		{
			// For a type already registered, the stored entry keeps its own TimeUpdate and
			// TimeFinish callbacks; only these two fields are copied and the passed object is not
			// stored.
			m_DicTime[type].m_iShowTimeNum = iTime.m_iShowTimeNum;
			m_DicTime[type].m_DateOverTime = iTime.m_DateOverTime;
		}
		else
		{
			m_DicTime[type] = iTime;
		}
	}
    public CTimeBaseInfo GetTimeInfo(ETimeType type)
	{
        if (m_DicTime.ContainsKey(type))
            return m_DicTime[type];
        // Returns null for a type that was never added, or that has already expired and been
        // removed.
        return null;
	}
    //公共事件，程序任何地方但使用服务器时间，就需要调用本实例获取
	public static CTimeManage GetInstance()
	{
		return sInstance;
	}

	static CTimeManage sInstance = null;
	private float m_fTempTime;
	private int m_iTimeUpdate;
	private bool m_bUpdateLocalTime;
	private DateTime m_DateServerStartTime = new DateTime();
	private CUIExit m_Exit;
	void Awake()
	{
		// The last CTimeManage to wake becomes the instance; GetInstance returns null before any
		// Awake.
		sInstance = this;
		MsgEventCenter.GetIns().RegisterEvent(MsgEvent.Msg_ServerTimeChange, SetLocalTime);
	}
	void OnDestroy()
	{
		MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.Msg_ServerTimeChange, SetLocalTime);
	}
	private void UpdateTime()
	{
		// The keys are copied first because expired entries are removed inside the loop, which
		// would break a live enumeration of the dictionary.
		List<ETimeType> arKey = new List<ETimeType>(m_DicTime.Keys);
		for (int i = 0; i < arKey.Count; i++)
        {
            CTimeBaseInfo time = m_DicTime[arKey[i]];
			if(time  != null)
			{
				// The cast truncates toward zero, so 0.7 seconds left gives 0, and the entry is
				// treated as finished.
				int iLeaveTime = (int)time.m_DateOverTime.Subtract(GetCurrentTime()).TotalSeconds;
				if(iLeaveTime > 0)
				{
                    time.UpdateTime(iLeaveTime);
				}
				else
				{
					// The entry is removed before TimeFinish runs, so a handler that calls
					// AddTimeType for the same type stores its new object instead of changing the
					// old one.
					m_DicTime.Remove(arKey[i]);
					if(time.TimeFinish != null)
					{
						time.TimeFinish();
					}
				}
			}
		}
	}
	public DateTime GetCurrentTime()
	{
		// Server moment at the last sync plus the number of ticks since then, at one second per
		// tick.
		return m_DateServerStartTime.AddSeconds(m_iTimeUpdate);
	}
	private void SetLocalTime(MsgEventParam param)
	{
		// lParam is read as a DateTime tick count, in 100-nanosecond units.
		m_DateServerStartTime = new DateTime((long)param.lParam);
		m_iTimeUpdate = 0;
		// Until the first sync, Update never advances the clock and no countdown is refreshed.
		m_bUpdateLocalTime = true;
	}
	void Update()
	{
		UpdateExit();
		if(m_bUpdateLocalTime)
		{
			// Using unscaled time makes the countdown follow real time while the game is slowed,
			// sped up or paused.
			m_fTempTime -= Time.unscaledDeltaTime;
			if(m_fTempTime < 0)
			{
				// Any overshoot below zero is dropped rather than carried over, so each tick lasts
				// at least one second of unscaled time.
				m_fTempTime = 1;
				m_iTimeUpdate ++;
				// With no countdowns registered, only the counter advances.
				if(m_DicTime.Count > 0)
				{
					UpdateTime();
					
				}
			}
		}
	}

	private void UpdateExit()
	{
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
           CSDKManager.GetSDKInstance().GetSDKContent(new CSDKManager.CSDKBaseInfo(CSDKManager.EContentType.TypeExit, string.Empty));
        }
	}
}
