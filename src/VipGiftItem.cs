using UnityEngine;

/// <summary>
/// One reward of a VIP gift box, drawn by its award cell (icon, name, count, quality).
/// </summary>
public class VipGiftItem : MonoBehaviour
{
    public UIDialogAwardItem mAwardItem;

    public void InitBaseInfo(DialogAwardInfo awardInfo)
    {
        mAwardItem.InitContent(awardInfo);
    }
}
