using UnityEngine;

/// <summary>
/// Shows or hides a panel by moving it between two local positions rather than deactivating it.
/// </summary>
public class UIHost : MonoBehaviour {
	
	public Vector3 VisiblePos = Vector3.zero;
	public Vector3 HidePos = Vector3.zero;

	// <summary>
	// Use this for initialization
	// </summary>
	void Start () {
	
	}
	
	// <summary>
	// Update is called once per frame
	// </summary>
	void Update () {
	
	}

	public void SetVisible(bool bVisible)
	{
		if(bVisible)
		{
			transform.localPosition = VisiblePos;
		}
		else
		{
			transform.localPosition = HidePos;
		}
	}

	void ChildButtonClicked(int index)
	{
		switch(index)
		{
		// Button index 4444 hides the panel; every other index is ignored.
		case 4444:
			SetVisible(false);
			break;
		default:
			break;
		}
	}

}
