using UnityEngine;

/// <summary>
/// Removes its object DestroyTime seconds after Start, or at once on any NGUI press event.
/// </summary>
public class DestroyThisTime : MonoBehaviour {
    public float DestroyTime;
	// Use this for initialization
	void Start () {
		//特效播放完毕后，自动摧毁
		Destroy(gameObject,DestroyTime);
	}

    void OnPress(bool bPressed)
    {
        // OnPress fires on both press and release; the first call already destroys the object.
        Destroy(this.gameObject , 0);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
