using UnityEngine;

/// <summary>
/// Panel_InitialPos is never assigned, and the click does nothing.
/// </summary>
public class MovePanel 
	: MonoBehaviour
{
	//Fields
	public UIPanel Panel;		
	Vector3 Panel_InitialPos = Vector3.zero;

	//Methods
	// Use this for initialization
	void Start () {
	
	}	
	
	void OnClick()
	{		
		
	}
}
