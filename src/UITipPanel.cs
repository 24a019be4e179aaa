using UnityEngine;

/// <summary>The mail reading panel: title, text, attached rewards, and the reply part for friend mail.</summary>
public class UITipPanel : MonoBehaviour
{
    public UILabel labTitle;
    public UILabel labContent;
    /// <summary>Parent of the attachment icons.</summary>
    public GameObject objAward;
    /// <summary>Shown for friend mail only.</summary>
    public GameObject objFriend;

    public void Show(MailInfo info, bool isFriend)
    {
        labTitle.text = info.SName;
        labContent.text = info.SContent;

        bool bHaveAward = !string.IsNullOrEmpty(info.SAttment);
        objAward.SetActive(bHaveAward);
        if (bHaveAward)
        {
            UIHelper.SetDialogAward(objAward, UIHelper.GetRewardInfo(info.SAttment, info.CardWeiyiID));
        }
        objFriend.SetActive(isFriend);
    }
}
