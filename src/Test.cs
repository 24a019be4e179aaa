using UnityEngine;

/// <summary>
/// Manual test hook that opens the notice popup from an IMGUI button.
/// </summary>
public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(ServerInfoManager.Instance!=null){
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Shows whatever items are cached, which may still be null before any download.
	/// </summary>
	void OnGUI(){
		if(GUILayout.Button("show server Info")){
			ServerInfoManager.Instance.ShowUI();
		}
	}
}
