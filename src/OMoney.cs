/*
 * Tracks a pool of action points against up to three checkable images and starts scroll animations
 * for them. Start hooks CheckImageCtrlCheckChanged to the static image-check event and DoTask to
 * the static task-confirm event, so neither handler runs before Start. Checking an image spends
 * APCost from CurrentAP and unchecking returns it, while ActiveCount is recounted from all three
 * images each time. DoTask runs the current task only after IsEnoughAp passes, and Run hands
 * result indices to the ScrollPositionSG entries looked up by flag.
 */
using UnityEngine;

public class OMoney : MonoBehaviour
{
    /// <summary>
    /// Number of images currently checked, rebuilt by CheckImageCtrlCheckChanged.
    /// </summary>
    private int mActiveCount;
    public int ActiveCount
    {
        get { return mActiveCount; }
        set { mActiveCount = value; }
    }

    public OCheckableImage image1;
    public OCheckableImage image2;
    public OCheckableImage image3;
    private SanGuo.Common.VariableNameManager mVarNameMgr;

    /// <summary>
    /// Running AP balance, which can go negative: starting at 0 with APCost 1, checking two images
    /// gives -2.
    /// </summary>
    public int mCurrentAp = 0;
    public int CurrentAP
    {
        get { return mCurrentAp; }
        set { mCurrentAp = value; }
    }

    /// <summary>
    /// Key of this object's own ScrollPositionSG entry, which Run looks up first.
    /// </summary>
    public int flag = -1;
    public int mApCost = 1;
    public int APCost
    {
        get { return mApCost; }
    }

    void Start()
    {
        mVarNameMgr = SanGuo.Common.VariableNameManager.GetInst();
        if (image1 != null)
        {
            image1.SetParent(this);
        }
        if (image2 != null)
        {
            image2.SetParent(this);
        }
        if (image3 != null)
        {
            image3.SetParent(this);
        }
        // Both events are static; CheckImageCtrlCheckChanged filters senders itself, whereas
        // DoTask reacts to every confirm.
        OCheckableImage.EvnCheckChanged += CheckImageCtrlCheckChanged;
        PushButtonEvent.EvnBC_DoTask_Confirm += DoTask;
    }

    void Update()
    {

    }

    /// <summary>
    /// Compares the player's AP with the current task's AP cost. It returns false only when AP is
    /// short and the low-AP popup is found and shown; if the popup lookup returns null, it returns
    /// true.
    /// </summary>
    private bool IsEnoughAp()
    {
        int taskAP = OldTaskManager.GetInst().GetCurrentTaskInfo().mCostAp;
        int calcAP = CharacterManager.GetInst().GetCharacterInfo().mAp;
        if (calcAP < taskAP)
        {
            UIPopupLowAp popLowAp = SanGuoClient.GetActiveInst().GetPopupLowApControl(mVarNameMgr.GetVarName(SanGuo.Common.VariableNameManager.VerNameType.PopupLowApControl));
            if (popLowAp != null)
            {
                popLowAp.SetVisible(true);
                return false;
            }
        }

        return true;
    }

    private void DoTask()
    {
        if (IsEnoughAp())
        {
            OldTaskManager.GetInst().DoTask();
        }
    }

    /// <summary>
    /// Only the three owned images change CurrentAP, but the checked count is recomputed for any
    /// sender, including null.
    /// </summary>
    void CheckImageCtrlCheckChanged(OCheckableImage sender)
    {
        if (sender != null && (sender == image1 || sender == image2 || sender == image3))
        {
            if (sender.IsChecked())
            {
                CurrentAP -= APCost;
            }
            else
            {
                CurrentAP += APCost;

            }
        }

        // image1 to image3 are null-checked here as in Start and Run.
        int count = 0;
        if (image1 != null && image1.IsChecked())
        {
            count++;
        }
        if (image2 != null && image2.IsChecked())
        {
            count++;
        }
        if (image3 != null && image3.IsChecked())
        {
            count++;
        }
        ActiveCount = count;
    }

    /// <summary>
    /// Starts scroll animations with the given result indices. This object's own entry, when found,
    /// gets iResultIndex1 even when it is -1; each image's entry is started only when the image is
    /// checked and its index isn't -1. Example: Run(3, -1, 5) with all images checked starts the
    /// own entry and image1 with 3 and image3 with 5, and leaves image2 alone.
    /// </summary>
    public void Run(int iResultIndex1, int iResultIndex2, int iResultIndex3)
    {
        ScrollPositionSG sp = null;
        sp = ScrollPositionManager.GetInst().GetSP(flag);
        if (sp != null)
        {
            sp.resultIndex = iResultIndex1;
            sp.start = true;
        }
        if (image1 != null)
        {
            if (image1.IsChecked() && iResultIndex1 != -1)
            {
                sp = ScrollPositionManager.GetInst().GetSP(image1.flag);
                if (sp != null)
                {
                    sp.resultIndex = iResultIndex1;
                    sp.start = true;
                }
            }
        }
        if (image2 != null)
        {
            if (image2.IsChecked() && iResultIndex2 != -1)
            {
                sp = ScrollPositionManager.GetInst().GetSP(image2.flag);
                if (sp != null)
                {
                    sp.resultIndex = iResultIndex2;
                    sp.start = true;
                }
            }
        }
        if (image3 != null)
        {
            if (image3.IsChecked() && iResultIndex3 != -1)
            {
                sp = ScrollPositionManager.GetInst().GetSP(image3.flag);
                if (sp != null)
                {
                    sp.resultIndex = iResultIndex3;
                    sp.start = true;
                }
            }
        }
    }
}
