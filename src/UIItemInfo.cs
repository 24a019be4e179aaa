/*
 * Shows one mail as a row in the mail list and handles its two clicks. InitContent copies a
 * MailInfo into the labels, the age text, the sender head and the read marker. A click on the row
 * asks the parent UIMail to show the mail. The delete button either deletes at once through
 * MailManager or first asks for confirmation. A sender id of 0 is treated as system mail and one
 * above 0 as friend mail.
 */
using System;
using Assets.Script.Friend;
using SanGuo.Common;
using UnityEngine;

public class UIItemInfo : MonoBehaviour
{
    public UISprite spriteIcon;
    public UILabel labelName;
    public UILabel labelContent;
    public UILabel labelTime;
    public UISprite haveRead;
    public GameObject btnDel;
    private int mDialogIndex;


    /// <summary>
    /// Holds the MailInfo passed to InitContent, which UIMail takes straight from MailManager's
    /// list.
    /// </summary>
    private MailInfo currentMailInfo = new MailInfo();

    // Use this for initialization 
	
	void Start ()
	{
	    UIEventListener.Get(gameObject).onClick = OnClickLook;
	    UIEventListener.Get(btnDel).onClick = OnClickDel;
	}

    public void InitContent(MailInfo info)
    {
        currentMailInfo = info;
        labelName.text = currentMailInfo.SName;
        labelContent.text = currentMailInfo.SContent;
        SetDate();
        SetHead();
        SetIsRead();
    }

    /// <summary>
    /// Both times are read as DateTime ticks, and the absolute gap is shown in its largest non-zero
    /// unit. For example, 0 days, 3 hours and 20 minutes reads as hours ago with 3, and a gap of 45
    /// days reads as over a month. A create time later than now also gives a non-negative gap.
    /// </summary>
    private void SetDate()
    {
        UnityEngine.Debug.LogError("@@@@currentMailInfo.MCreateTime == " + currentMailInfo.MCreateTime);
        DateTime dateTime = new DateTime(currentMailInfo.MCreateTime);
        DateTime dateTime2 = new DateTime(TimeManager.GetIns().GetTime());
        TimeSpan timeSpan = new TimeSpan(dateTime.Ticks);
        TimeSpan timeSpan2 = new TimeSpan(dateTime2.Ticks);
        TimeSpan timeSpan3 = timeSpan.Subtract(timeSpan2).Duration();
        if (timeSpan3.Days == 0 && timeSpan3.Hours == 0 && timeSpan3.Minutes == 0)
        {
            labelTime.text = timeSpan3.Seconds + "秒前";
        }
        else
        {
            if (timeSpan3.Days == 0 && timeSpan3.Hours == 0)
            {
                labelTime.text = timeSpan3.Minutes + "分钟前";
            }
            else
            {
                if (timeSpan3.Days == 0)
                {
                    labelTime.text = timeSpan3.Hours + "小时前";
                }
                else
                {
                    if (timeSpan3.Days < 30 && timeSpan3.Days > 0)
                    {
                        labelTime.text = timeSpan3.Days + "天前";
                    }
                    else
                    {
                        if (timeSpan3.Days >= 30)
                        {
                            labelTime.text = "超过一个月";
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unopened mail shows the unread tag. Opened system mail whose attachment string is not empty
    /// and whose image is not 2 shows the unclaimed tag, and any other opened mail hides the
    /// marker. A ByIsOpen other than 0 or 1 leaves the marker as it was.
    /// </summary>
    private void SetIsRead()
    {
        UnityEngine.Debug.LogError("@@@" + currentMailInfo.NImage + "::" + currentMailInfo.ByIsOpen + "::" + currentMailInfo.NFromId + "::" + currentMailInfo.SAttment);
        if (currentMailInfo.ByIsOpen == 0)
        {
            haveRead.gameObject.SetActive(true);
            haveRead.spriteName = "未读标签";
            return;
        }
        if (currentMailInfo.ByIsOpen == 1)
        {
            if (currentMailInfo.NFromId == 0 && currentMailInfo.SAttment != string.Empty && currentMailInfo.NImage != 2)
            {
                haveRead.gameObject.SetActive(true);
                haveRead.spriteName = "未领取标签";
                return;
            }
            haveRead.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Friend mail only: NImage is taken as a card id, and that card's head icon is shown. System
    /// mail keeps the sprite as it stands.
    /// </summary>
    private void SetHead()
    {
        if (currentMailInfo.NFromId != 0L)
        {
            NewCardInfo card = NewCardManager.GetInst().GetCard(currentMailInfo.NImage);
            HeadInfo cardHeadInfo = NewCardManager.GetInst().GetCardHeadInfo(card);
            UIHelper.SetHeadIconSprite(spriteIcon.gameObject, cardHeadInfo.IconId);
        }
    }

    private void OnClickLook(GameObject obj)
    {
        UIMail mail = NGUITools.FindInParents<UIMail>(gameObject);
        if (mail)
        {
            mail.ShowPanel(currentMailInfo);
        }
    }

    /// <summary>
    /// Mail type follows the sender id. A system mail that meets the unclaimed-tag condition, or
    /// any unopened mail, first opens a confirmation dialog; other mails go straight to DeleteMail.
    /// </summary>
    private void OnClickDel(GameObject obj)
    {
        byte mailType = 0;
        if (currentMailInfo.NFromId > 0)
        {
            mailType = 1;
        }
        if (mailType == 0 && currentMailInfo.SAttment != string.Empty && currentMailInfo.NImage != 2)
        {
            mDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.CantDeleteMail), DialogType.AskAbout2, null, string.Empty, null, 0);
            UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelect);
        }
        else
        {
            if (currentMailInfo.ByIsOpen == 0)
            {
                mDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.DontLookMail), DialogType.AskAbout2, null, string.Empty, null, 0);
                UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelect);
            }
            else
            {
                MailManager.GetInstance().DeleteMail(currentMailInfo.SId, mailType);
            }
        }
    }

    /// <summary>
    /// The select handler is shared across dialogs, so answers whose index differs from this row's
    /// dialog are ignored. On a match the handler unregisters itself and deletes only if the player
    /// chose Enter.
    /// </summary>
    private void OnDialogSelect(int index, SelectType selectType)
    {
        if (mDialogIndex != index)
        { 
            return;
        }
        UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect);
        if (selectType == SelectType.Enter)
        {
            MailManager.GetInstance().DeleteMail(currentMailInfo.SId, currentMailInfo.NFromId > 0 ? (byte)1 : (byte)0);
        }
    }
}
