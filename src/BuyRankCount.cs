/*
 * Confirms a purchase paid in gold (mGold). SetParam receives an int array whose first element is
 * the cost, and shows both the player's gold and that cost. The confirm button sends a Ladder
 * request only when the gold covers the cost, and otherwise shows a not-enough error. Both buttons
 * end with OnClickCancel(null).
 */
using UnityEngine;
using Assets.Script.Common;
using System.Collections.Generic;
using CardGame.Enums;

public class BuyRankCount :UIDialogBase
{


    /// <summary>
    /// 元宝数量
    /// </summary>
    public UILabel goldCount;

    /// <summary>
    /// 需要花费的元宝
    /// </summary>
    public UILabel goldHf;

    /// <summary>
    /// 取消
    /// </summary>
    public GameObject  canleBtn;

    public GameObject closeBtn;

    /// <summary>
    /// 确认
    /// </summary>
    public GameObject OkBtn;


    private int goldhf;


    /// <summary>
    /// Fetched once when the component is constructed; SetParam and EnterClick both read mGold from
    /// this same object.
    /// </summary>
    private CharacterManager.CharacterInfo mroleinfo =  CharacterManager.GetInst().GetCharacterInfo();

    private void Awake()
    {
        UIEventListener.Get(canleBtn).onClick = CloseClick;
        UIEventListener.Get(OkBtn).onClick = EnterClick;
        UIEventListener.Get(closeBtn).onClick = CloseClick;
    }

    public override void SetParam(object objectParam)
    {
        // The cast throws if objectParam is not an int array, and only element 0 is used as the
        // cost.
        int[] list = (int[])objectParam;
        goldhf = list[0];
        goldCount.text = mroleinfo.mGold.ToString();
        goldHf.text = goldhf.ToString();
    }

    void CloseClick(GameObject go)
    {
        OnClickCancel(null);
    }

    void EnterClick(GameObject go)
    {
        // Gold must be positive as well as cover the cost, so a cost of 0 with 0 gold still takes
        // the error branch.
        if (mroleinfo.mGold>0&&mroleinfo.mGold>=goldhf)
        {
            Dictionary<byte, object> sendData = new Dictionary<byte, object>();
            LadderRequest ladderRequest = new LadderRequest(SanGuoLogin.UserName, (byte)1, (byte)4, 0, 5, 0, string.Empty, SanGuoLogin.SSECRET_KEY);
            // The request object is flattened into sendData, which is what the client actually
            // sends under OperationCode.Ladder.
            ladderRequest.ToDictionary(ref sendData);

            bool ret = SanGuoClient.GetActiveInst().Request(OperationCode.Ladder, sendData, true, 0, false, false);
        }
        else
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNoEnoughYuanBao);
        }
        // Runs on both branches, so the dialog is dismissed whether or not the request was sent.
        OnClickCancel(null);
    }
 

}
