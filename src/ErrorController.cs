using UnityEngine;

/// <summary>
/// Receives child button indices; 50002 and 50003 are listed but currently do nothing.
/// </summary>
public class ErrorController : MonoBehaviour 
{
	// <summary>
	// Use this for initialization
	// </summary>
	void Start () {
	
	}

	void ChildButtonClicked(int index)
	{
		switch(index)
		{
		case 50002:
			break;
		case 50003:
			break;
		default:
			break;
		}
	}
	
	// <summary>
	// Update is called once per frame
	// </summary>
	void Update () {
	
	}
}
