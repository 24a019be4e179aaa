/*
 * Shows the state of two daily time slots of one activity and lets the player send a request while
 * a slot is open. Index 0 drives the Noon labels and index 1 drives the Night labels. Each slot's
 * state comes from the current time, the slot's HHMM window in the config entry fetched under key
 * "100", and a join bitmask. InitControls must run before any state query because it loads
 * mConfigInfo. The server's UIMsg_ActivitiesRescueDiaoChan event, registered in InitControls and
 * removed in OnDisable, repaints the labels through SetUIValue.
 */
using System;
using UnityEngine;
using SanGuo.Common;

public class UIActivitiesRescueDiaoChan : UIActivitiesRenderBase
{
    public GameObject mBtnOpen = null;
    public GameObject mBtnClose = null;
    public UILabel mLblNightClose = null;
    public UILabel mLblNightOpen = null;
    public UILabel mLblNightWait = null;
    public UILabel mLblNoonClose = null;
    public UILabel mLblNoonOpen = null;
    public UILabel mLblNoonWait = null;


    /// <summary>
    /// Filled in InitControls and read by GetActicitiesState. It stays null until then, so a state
    /// query made earlier would dereference null.
    /// </summary>
    public AConfigInfo mConfigInfo = null;

    void OnEnable()
    {
        base.OnEnable();

        // InitControls registers the server reply listener on every enable; the unregister in
        // OnDisable is what keeps each enable from adding a second handler.
        InitControls();
    }

    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_ActivitiesRescueDiaoChan, OnServerRescueDiaoChan);
    }

    public override void InitControls()
    {
        base.InitControls();

        //data
        mConfigInfo = ActivitiesManager.GetInstance().GetConfigInfo("100");

        //process
        SetUIValue();

        UIEventListener.Get(mBtnOpen).onClick = OnClickRescue;

        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_ActivitiesRescueDiaoChan, OnServerRescueDiaoChan);
    }

    public override void Dps()
    {
        base.Dps();

        // Clears the open button's click handler that InitControls set.
        UIEventListener.Get(mBtnOpen).onClick = null;
    }
    
    #region logic
    void OnClickRescue(GameObject go)
    {
        ActicitiesState state1 = GetActicitiesState(0);
        ActicitiesState state2 = GetActicitiesState(1);

        // A request is sent only if at least one slot is inside its window and not yet joined;
        // Join, Close and End for both slots give a client error instead.
        if (state1 == ActicitiesState.Open || state2 == ActicitiesState.Open)
        {
            ActivitiesManager.GetInstance().RequestSaveGirl();

            // The loading broadcast runs right after the request; the labels are repainted only
            // when the server event reaches OnServerRescueDiaoChan.
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_Loading, null);
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.CurrentStateCant, DialogType.Error);
        }
    }

    void OnServerRescueDiaoChan(MsgEventParam param)
    {
        SetUIValue();
    }
    #endregion

    void SetUIValue()
    {
        // mBtnOpen is always shown and mBtnClose always hidden here; only the labels vary with
        // state.
        CommonToolScript.SetGameObjectActive(mBtnOpen, true);
        CommonToolScript.SetGameObjectActive(mBtnClose, false);

        // All six labels are hidden first so that at most one label per slot is visible after the
        // branches below.
        CommonToolScript.SetGameObjectActive(mLblNightClose.gameObject, false);
        CommonToolScript.SetGameObjectActive(mLblNightOpen.gameObject, false);
        CommonToolScript.SetGameObjectActive(mLblNightWait.gameObject, false);
        CommonToolScript.SetGameObjectActive(mLblNoonClose.gameObject, false);
        CommonToolScript.SetGameObjectActive(mLblNoonOpen.gameObject, false);
        CommonToolScript.SetGameObjectActive(mLblNoonWait.gameObject, false);

        ActicitiesState state1 = GetActicitiesState(0);
        ActicitiesState state2 = GetActicitiesState(1);

        // Join and Close both reuse the Wait label with different text; Open and End have their
        // own labels.
        if (state1 == ActicitiesState.Join)
        {
            CommonToolScript.SetGameObjectActive(mLblNoonWait.gameObject, true);
            mLblNoonWait.text = (UIHelper.GetString(ErrCodeEnum.Helped));
        }
        else if(state1 ==ActicitiesState.Open)
        {
            CommonToolScript.SetGameObjectActive(mLblNoonOpen.gameObject, true);
        }
        else if(state1 == ActicitiesState.End)
        {
            CommonToolScript.SetGameObjectActive(mLblNoonClose.gameObject, true);
        }
        else if (state1 == ActicitiesState.Close)
        { 
            mLblNoonWait.text = (UIHelper.GetString(ErrCodeEnum.ThiefNotExist));

			CommonToolScript.SetGameObjectActive(mLblNoonWait.gameObject, true);
        }

        if (state2 == ActicitiesState.Join)
        {
            CommonToolScript.SetGameObjectActive(mLblNightWait.gameObject, true);
            mLblNightWait.text = (UIHelper.GetString(ErrCodeEnum.Helped));
        }
        else if (state2 == ActicitiesState.Open)
        {
            CommonToolScript.SetGameObjectActive(mLblNightOpen.gameObject, true);
        }
        else if (state2 == ActicitiesState.End)
        {
            CommonToolScript.SetGameObjectActive(mLblNightClose.gameObject, true);
        }
        else if (state2 == ActicitiesState.Close)
        {
            mLblNightWait.text = (UIHelper.GetString(ErrCodeEnum.ThiefNotExist));
			CommonToolScript.SetGameObjectActive(mLblNightWait.gameObject, true);
        }
    }

	/// <summary>
	/// Gets the state of the activity time slot at the given index.
	/// </summary>
	/// <returns>The acticities state.</returns>
	/// <param name="index">Index.</param>
	public ActicitiesState GetActicitiesState(int index)
    {
        // Close is the default and is also returned when the time is before the slot's start.
        ActicitiesState state = ActicitiesState.Close;
        // The value from TimeManager is taken as DateTime ticks; every comparison below uses this
        // one instant.
        DateTime dt = new DateTime (TimeManager.GetIns ().GetTime ());
        int SERVERTIME= dt.Hour;
		// OpenTime and EndTime are HHMM integers: 1230 gives hour 12 and minute 30, and 2000 gives
		// 20:00.
		int m_startHour = mConfigInfo.OpenTime (index) / 100;
		int m_endHour = mConfigInfo.EndTime (index) / 100;
		int m_startMinute = mConfigInfo.OpenTime (index) % 100;
		int m_endMinute = mConfigInfo.EndTime (index) % 100;
		// Both bounds are built on the current day's date from dt, with seconds set to zero.
		DateTime dtStart =  new DateTime (dt.Year,dt.Month, dt.Day,m_startHour,m_startMinute,0);
		DateTime dtEnd =    new DateTime (dt.Year,dt.Month, dt.Day,m_endHour,m_endMinute,0);

		// The window is half-open: for 1200 to 1400, 13:59 is inside and 14:00 already counts as
		// End.
		if (dtStart <= dt && dt < dtEnd) 
        {
            // MJoinCount is tested as a bitmask against this slot's JoinByte. A zero result means
            // the slot's bit is unset (Open); any shared bit means Join.
            if ((ActivitiesManager.GetInstance().MJoinCount & mConfigInfo.JoinByte(index)) == 0)
            {
                state = ActicitiesState.Open;
            }
            else
            {
                state = ActicitiesState.Join;
            }
        }
		else if(dtStart > dt)// before start.
        {
            state = ActicitiesState.Close;
        }
        else//ended .
        {
            state = ActicitiesState.End;
        }

        return state;
    }

    /// <summary>
    /// Close means before the window, Open means inside it and not joined, Join means inside it and
    /// joined, and End means past the window's end.
    /// </summary>
    public enum ActicitiesState
    {
        Close,
        Open,
        End,
        Join,
    }
}
