/*
 * Clickable component carrying a group ID field that defaults to -1.
 */
using UnityEngine;

// 任务组按钮
public class TaskGroupButton : MonoBehaviour {
	// 任务组ID
	public int groupID = -1;

	void OnClick() {
	}
}
