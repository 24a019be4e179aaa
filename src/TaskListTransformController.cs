/*
 * Moves a panel to one of four preset heights along with its clip range, when NewTaskManager
 * raises EvnSetTaskTrans. The handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class TaskListTransformController : IgnoreTimeScale {

	Transform mTrans;
	UIPanel mPanel;
	bool mInit;

	bool test = false;

	float tA = 37f;
	float tB = 589f;
	float tC = 1124f;
	float tD = 1546f;

	float cA = -88f;
	float cB = -640f;
	float cC = -1175f;
	float cD = -1597f;

	int num = -1;
		

	// Use this for initialization
	void Start () 
	{
		InitContro();

		NewTaskManager.EvnSetTaskTrans += new NewTaskManager.Delegate_SetTaskTrans(SetItemTransform);
	}

	void OnDestroy()
	{
		// Removing a new delegate with the same target and method unsubscribes the one added in
		// Start.
		NewTaskManager.EvnSetTaskTrans -= new NewTaskManager.Delegate_SetTaskTrans(SetItemTransform);
	}

	void InitContro()
	{
		if(mInit)return;

		mTrans = transform;
		mPanel = GetComponent<UIPanel>();

		mInit =true;
	}

	/// <summary>
	/// Type 1 to 4 selects a pair of panel y and clip y values; any other type writes back the
	/// unchanged values.
	/// </summary>
	public void SetItemTransform(int type)
	{
		InitContro();

		Vector3 pos = mTrans.localPosition;
		Vector4 vrange = mPanel.clipRange;

		switch(type)
		{
		case 1:
			pos.y = tA;
			vrange.y = cA;
			break;
		case 2:
			pos.y = tB;
			vrange.y = cB;
			break;
		case 3:
			pos.y = tC;
			vrange.y = cC;
			break;
		case 4:
			pos.y = tD;
			vrange.y = cD;
			break;
		default:
			break;
		}
		mTrans.localPosition = pos;
		mPanel.clipRange = vrange;
	}

	// Update is called once per frame
	void Update () {
		if(test)
		{
			// Lets the test flag in the inspector replay num once.
			SetItemTransform(num);
			test = false;
		}
	}
}
