/*
 * When a press is released (bPress false), OldTaskManager's shared instance updates levels.
 */
using UnityEngine;

public class TaskUpdateLevels : MonoBehaviour
{

    void OnPress(bool bPress)
    {
        if (bPress == false)
        {
            OldTaskManager.GetInst().UpdateLevels();
        }
    }
}
