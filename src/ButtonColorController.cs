/*
 * Shows at most one of three scene objects named Completed, InProgress and Unfinished as a status
 * marker. Start looks each one up once and hides it; SetControlStatus then hides all three and
 * shows the one that matches the status.
 */
using UnityEngine;

public class ButtonColorController : MonoBehaviour {

    private GameObject mCompleted;

    private GameObject mInProgress;

    private GameObject mUnfinished;

    public bool CompletedSwitch;

    public bool InProgressSwitch;

    public bool UnfinishedSwitch;

    public enum ButtonColorControllerStatus
    {
        BCCS_Completed,
        BCCS_Active,
        BCCS_Unfinish,
        Unknown
    }
    /// <summary>
    /// Before Start has run, all three references are null and this does nothing. Unknown, like any
    /// unmatched value, leaves all three hidden.
    /// </summary>
    public void SetControlStatus(ButtonColorControllerStatus status)
    {
        if (mCompleted != null)
            mCompleted.SetActive(false);

        if (mInProgress != null)
            mInProgress.SetActive(false);

        if (mUnfinished != null)
            mUnfinished.SetActive(false);

        // Hiding all three first means a change of status never leaves two markers visible.
        switch (status)
        {
            // 已完成
            case ButtonColorControllerStatus.BCCS_Completed:
                {
                    if (mCompleted != null)
                        mCompleted.SetActive(true);
                }
                break;
            // 可完成
            case ButtonColorControllerStatus.BCCS_Active :
                {
                    if (mInProgress != null)
                        mInProgress.SetActive(true);
                }
                break;
            // 未完成
            case ButtonColorControllerStatus.BCCS_Unfinish :
                {
                    if (mUnfinished != null)
                        mUnfinished.SetActive(true);
                }
                break;
            default :
                break;
        }
    }
    // Use this for initialization
    void Start () 
    {
        // GameObject.Find searches the whole scene, not just this object's children, and sees only
        // active objects, so it takes one active object with each name.
        mCompleted = GameObject.Find("Completed");
        mInProgress = GameObject.Find("InProgress");
        mUnfinished = GameObject.Find("Unfinished");

        // Any of the three not found, for example already hidden by another instance, stays null.
        if (mCompleted != null) mCompleted.SetActive(false);
        if (mInProgress != null) mInProgress.SetActive(false);
        if (mUnfinished != null) mUnfinished.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
