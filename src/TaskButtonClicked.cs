/*
 * On click, runs the old task manager's DoTask, but only while an active SanGuoClient instance
 * exists.
 */
using UnityEngine;

public class TaskButtonClicked : MonoBehaviour {
	public int index = 0;
	public int iFlag = 0;

	void Start() {
	}

	void OnClick() {
		if (SanGuoClient.GetActiveInst() != null) {
			OldTaskManager.GetInst().DoTask();
		}
	}
}
