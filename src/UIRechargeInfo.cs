/*
 * Fills one recharge row from a RechargeInfo and reports a confirmed purchase through a single
 * handler. A click first offers the payment to the SDK manager. Only when that call returns false
 * does the row show a confirmation dialog, and the handler runs only if the player picks Enter on
 * that same dialog.
 */
using UnityEngine;

public class UIRechargeInfo : MonoBehaviour
{
    public delegate void Delegate_Recharge(RechargeInfo rechargeInfo);
    private event Delegate_Recharge Evn_Recharge;

    public GameObject mImage;
    public UILabel mGold;
    public UILabel mPrice;
    public UILabel mGive;
    public GameObject mRechargeBtn;

    private RechargeInfo mRechargeInfo;

    /// <summary>
    /// Index of the confirmation dialog this row opened, used to pick its own answer out of the
    /// dialog callbacks; it is -1 before any dialog opens.
    /// </summary>
    private int result = -1;

	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(mRechargeBtn).onClick = OnClickRechargeBtn;  
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void InitContent(RechargeInfo rechargeInfo)
    {
        UIHelper.SetHeadIconSprite(mImage, rechargeInfo.nImageId);
        mPrice.text = rechargeInfo.sPriceText;
        mGold.text = rechargeInfo.nGold.ToString();
        mGive.text = rechargeInfo.sGiveText;
        mRechargeInfo = rechargeInfo;
    }

    public void RegisterRechargeEvent(Delegate_Recharge event_Recharge)
    {
        // Uses assignment, not +=, so each registration replaces the previous handler.
        this.Evn_Recharge = event_Recharge;
    }

    void OnClickRechargeBtn(GameObject obj)
    {
        if (this.Evn_Recharge != null && mRechargeInfo != null)
        {
            // Where no SDK takes the payment, the player confirms it here and the server's
            // billing answers the recharge request.
            if (!CSDKManager.GetSDKInstance().GetSDKContent(new CSDKManager.CSDKBaseInfo(CSDKManager.EContentType.TypePay, mRechargeInfo.nPrice.ToString())))
            {
                result = UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.Recharge, mRechargeInfo.sPriceText), DialogType.AskAbout);
                UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelect);
            }
        }
    }

    void OnDialogSelect(int index, SelectType type)
    {
        // Answers to other dialogs are ignored, and the listener stays registered until its own
        // dialog is answered; any choice other than Enter only unregisters.
        if (result == index)
        {
            UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect);
            if (type == SelectType.Enter && this.Evn_Recharge != null && mRechargeInfo != null)
            {
                this.Evn_Recharge(mRechargeInfo);
            }
        }
    }
}
