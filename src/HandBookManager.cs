/*
 * Opens the card-detail dialog through the popup manager, then hands the given card to any
 * subscriber of the static refresh event, so the dialog's contents are supplied after it is shown.
 */
using SanGuo.Common;
using UnityEngine;

public class HandBookManager
{
    private static HandBookManager instance = new HandBookManager();
    public static event Delegate_RefreshHandBookDetail Event_RefreshHandBookDetail;
    public int[] sortId;

    public static HandBookManager GetInstance()
    {
        return instance;
    }

    public void ShowCardDetail(NewCardInfo newCardInfo)
    {
        bool isShowError = true;
        object[] parameters = new object[2];
        parameters[0] = true;
        parameters[1] = false;
        UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.CardDetail, parameters);
        
        // The event is raised only after ShowTopDialog; with no subscriber, the dialog still opens
        // but the card is not passed anywhere.
        if (Event_RefreshHandBookDetail != null)
        {
            isShowError = false;
            Event_RefreshHandBookDetail(newCardInfo);
        }

        if (isShowError && Event_RefreshHandBookDetail != null)
        {
            Event_RefreshHandBookDetail(newCardInfo);
        }
    }

    public delegate void Delegate_RefreshHandBookDetail(NewCardInfo cardInfo);
}
