using UnityEngine;

public class CameraSelfAdaption : MonoBehaviour {
	public float cameraWidth ;

	// Use this for initialization
	void Start () {
	
		//获取屏幕宽度
		float deviceWidth = Screen.width;
		//获取参数camera
		Camera camera = this.gameObject.GetComponentInChildren<Camera>() as Camera;

		if(null != camera)
		{	
			//计算Camera 的orthogonal的 size
			float scale = cameraWidth / deviceWidth;
			camera.orthographicSize = scale;
		
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
