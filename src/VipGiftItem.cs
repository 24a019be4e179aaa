using UnityEngine;

/// <summary>
/// One reward of a VIP gift box: the reward cell and its count.
/// </summary>
public class VipGiftItem : MonoBehaviour
{
    public UIDialogAwardItem mAwardItem;
    public UILabel mLblCount;

    public void InitBaseInfo(DialogAwardInfo awardInfo)
    {
        mAwardItem.InitContent(awardInfo);
        mLblCount.text = "x" + awardInfo.mCount;
    }
}
