using UnityEngine;

public class LoadingGameController : MonoBehaviour
{
	public Transform LoadingPre;
	public GameObject LoadingPra;
	// Use this for initialization
	void Start ()
	{

		// Every confirm event spawns another overlay. The handler is removed on destroy.
		PushButtonEvent.EvnBC_Login_Confirm += LoadPre;
	}
	public void LoadPre()
	{
		Transform gm = (Transform)Instantiate (LoadingPre, transform.localPosition, transform.localRotation);
		gm.parent = LoadingPra.transform;
		gm.transform.localScale = new Vector3 (1, 1, 1);
		// z of -5 places the overlay in front of siblings at z 0.
		gm.transform.localPosition = new Vector3 (0, 0, -5);
	}
	void DesPre()
	{
		Destroy (LoadingPre);
	}
	void OnDestroy ()
	{
		PushButtonEvent.EvnBC_Login_Confirm -= LoadPre;
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}
