/*
 * Spawns notice prefabs under UI parent transforms. Each Great_ method instantiates one assigned
 * prefab, reparents it under ToObject or ToObject2, and then sets its local scale and position.
 * Only Great_NewsTimeoutDisconnect is wired to an event here, through the static UIPopupLogin
 * event that Start subscribes to and OnDestroy removes.
 */
using UnityEngine;

public class NewsController : MonoBehaviour {
	public Transform ToObject;
	public Transform ToObject2;
	
	public Transform NewsConnectObject;
	public Transform NewsDisconnectObject;
	public Transform NewsWrongPalyerID;
	public Transform NewsException;
    public Transform NewsTimeoutDisconnect;
	
	/// <summary>
	/// Delay in seconds passed to Destroy in Great_NewsWrongPalyerID, so the second object found
	/// there is removed this long after the notice appears.
	/// </summary>
	public float DestroyTime = 2.0f;
	// Use this for initialization
	void Start () {
		// Only the timeout notice is subscribed. The handler is removed in OnDestroy, so the static
		// event does not keep this object referenced after it is destroyed.
		UIPopupLogin.EvnNewsTimeoutDisconnect += new UIPopupLogin.Delegate_NewsTimeoutDisconnect(Great_NewsTimeoutDisconnect);
	}
	
	void OnDestroy () {
		UIPopupLogin.EvnNewsTimeoutDisconnect -= new UIPopupLogin.Delegate_NewsTimeoutDisconnect(Great_NewsTimeoutDisconnect);
	}
	
	void Great_NewsConnect()
	{
        // The position given to Instantiate is overwritten once the copy is reparented and its
        // localPosition is set. This notice alone is scaled by 30 rather than 1.
        Transform tmpObj = (Transform)Instantiate(NewsConnectObject, transform.localPosition, transform.localRotation);
		tmpObj.parent = ToObject.transform;
		tmpObj.localScale = new Vector3(30, 30, 30);
		tmpObj.localPosition = new Vector3(0, -450, 0);
		
		UISprite tmpSprite = tmpObj.GetComponentInChildren<UISprite>();
	}
	void Great_NewsDisconnect()
	{
		Transform tmpObj = (Transform)Instantiate(NewsDisconnectObject, transform.localPosition, transform.localRotation);
		tmpObj.parent = ToObject.transform;
		tmpObj.localScale = new Vector3(1, 1, 1);
		tmpObj.localPosition = new Vector3(0, 47, 0);
	}
	
	void Great_NewsDisconnect2()
	{
		Transform tmpObj = (Transform)Instantiate(NewsDisconnectObject, transform.localPosition, transform.localRotation);
		// Same prefab as Great_NewsDisconnect, but it is placed under ToObject2 at z -10 instead
		// of under ToObject at y 47.
		tmpObj.parent = ToObject2.transform;
		tmpObj.localScale = new Vector3(1, 1, 1);
		tmpObj.localPosition = new Vector3(0, 0, -10);
		
	}
	
	void Great_NewsWrongPalyerID()
	{
		Transform tmpObj = (Transform)Instantiate(NewsWrongPalyerID, transform.localPosition, transform.localRotation);
		tmpObj.parent = ToObject.transform;
		tmpObj.localScale = new Vector3(1, 1, 1);
		tmpObj.localPosition = new Vector3(0, 0, 0);
		
		// Both lookups match the exact object name. This first object is destroyed at once, while
		// the next one is destroyed only after DestroyTime.
		GameObject tmpObj2 = GameObject.Find("LoadPre(Clone)");
		GameObject.Destroy(tmpObj2);
		
		GameObject tmpObj3 = GameObject.Find("ZhangHaoCuoWu(Clone)");
		GameObject.Destroy(tmpObj3, DestroyTime);
	}
	
	void Great_NewsException()
	{
		Transform tmpObj = (Transform)Instantiate(NewsException, transform.localPosition, transform.localRotation);
		tmpObj.parent = ToObject;
		tmpObj.localScale = new Vector3(1, 1, 1);
		tmpObj.localPosition = new Vector3(0, 100, 0);
	}

    void Great_NewsTimeoutDisconnect()
    {
        Transform tmpObj = (Transform)Instantiate(NewsTimeoutDisconnect, transform.localPosition, transform.localRotation);
        tmpObj.parent = ToObject;
        tmpObj.localScale = new Vector3(1, 1, 1);
        tmpObj.localPosition = new Vector3(0, 100, 0);
    }
	// Update is called once per frame
	void Update () 
	{
	
	}
}
