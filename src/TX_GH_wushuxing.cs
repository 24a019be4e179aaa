using UnityEngine;

public class TX_GH_wushuxing : MonoBehaviour {
    public GameObject[] hideItems;
    public float hideTime = 1.0f;

    float startTime = 0.0f;

	// Use this for initialization
	void OnEnable () {
        startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        // Measured from the last enable, so re-enabling the object restarts the countdown; items
        // stay hidden once turned off.
        if (Time.time - startTime > hideTime) {
            foreach (GameObject go in hideItems) {
                go.SetActive(false);
            }
        }
	}
}
