/*
 * One clickable server entry that passes its nServerId to a single registered callback when
 * clicked.
 */
using UnityEngine;

public class UIServerInfo : MonoBehaviour {
    public delegate void Delegate_ClickThis(int nServerId);

    private event Delegate_ClickThis Evn_ClickThis;

    public int nServerId;
    public UILabel mServerMark;
    public UILabel mServerName;
    public UILabel mServerState;
    public UITexture mImage; 

	// Use this for initialization
	void Start () {
        UIEventListener.Get(this.gameObject).onClick = OnClickThis;
	}

    public void OnClickThis(GameObject mObj)
    {
        if (Evn_ClickThis != null)
        {
            Evn_ClickThis(nServerId);
        }
    }    

    /// <summary>
    /// Assignment replaces any earlier callback instead of adding to it, so only the last one
    /// registered is called.
    /// </summary>
    public void RegisterEvent(Delegate_ClickThis mDelegate)
    {
        Evn_ClickThis = mDelegate;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
