/*
 * While enabled, checks once a second whether to move the loading panel away to z -1800, and after
 * ten seconds broadcasts the hide-loading event.
 */
using UnityEngine;
using SanGuo.Common;

public class UILoading : MonoBehaviour {

    float fShowTime = 0f;
	public bool bCloseImmidity = false;
	void OnEnable()
	{
		// The enable time is recorded so both the one-second and ten-second checks measure from
		// the moment the panel appears.
		fShowTime = Time.time;
		InvokeRepeating("Check", 0f, 1f);
	}
	
	void OnDisable()
	{
		CancelInvoke("Check");
	}

    void Check()
    {
		// The panel stays in place only when bCloseImmidity is false, the current UI is not
		// FightScene and at most one second has passed. Every other case moves it.
		if(bCloseImmidity)
		{
			transform.localPosition = new Vector3(0f, 0f, -1800f);
		}
		else if (UIManager.GetIns().CurShowUI != GameUIType.FightScene)
		{
			if (Time.time - fShowTime > 1f)
			{
				transform.localPosition = new Vector3(0f, 0f, -1800f);
			}
		}
		else
		{
			transform.localPosition = new Vector3(0f, 0f, -1800f);
		}

        // This check runs on every tick after ten seconds, so the event repeats until the object
        // is disabled.
        if (Time.time - this.fShowTime > 10f)
            MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_HideLoading);
      }
}
