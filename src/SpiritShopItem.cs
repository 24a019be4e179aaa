/*
 * Sets up one shop row by showing a reward, its price and a currency icon. It colors the price red
 * and, when asked, disables the buy button if the character holds less of that currency than the
 * price.
 */
using UnityEngine;
using Assets.Script.Item;
using CardGame.Enums;

public class SpiritShopItem : MonoBehaviour
{

    public UIDialogAwardItem m_DialogAwardItem;
    public GameObject btnBuy;
    public GameObject labBuyed;
    public Transform rewardTrans;
    public int buyId=0;
    public int payType;
    public int payCount = 0;
    public UISprite sprType;
    public UILabel labCount;


    #region method
    /// <summary>
    /// When isSetBtn is false, buyId keeps its earlier value and the buy button's enabled state is
    /// never touched; only the price, reward, icon and label color are refreshed.
    /// </summary>
    public void InitParam(DialogAwardInfo info,int payType,int payCount,int buyId,bool isSetBtn)
    {
        if (isSetBtn)
        {
            this.buyId = buyId;
        }
        this.payType = payType;
        this.payCount = payCount;
        labCount.text = payCount.ToString();
        m_DialogAwardItem.InitContent(info, AwardStyle.None);
        SetFontStyle(isSetBtn);
    }
    public void InitBuyed()
    {
        // Uses -1 rather than the default 0, so this state can be told apart from an unset row.
        buyId = -1;
    }
    #endregion

    #region private method
    private void SetFontStyle(bool isSetBtn)
    {
        // Only pay types 21 and 8 are handled; any other value leaves the icon sprite and label
        // color as they were.
        if (payType == 21)
        {
            sprType.spriteName = "jingpo";
            // The comparison is strict, so holding exactly the price is enough: with 50 spirit and
            // a payCount of 50 the button is enabled and the label turns white, while 49 spirit
            // disables it and turns the label red.
            if (CharacterManager.GetInst().GetCharacterInfo().mRoleSpirit < payCount)
            {
                if (isSetBtn)
                {
                    UIHelper.SetBtnEnable(btnBuy, false, false, false, false);
                }
                labCount.color = Color.red;
            }
            else
            {
                if (isSetBtn)
                {
                    UIHelper.SetBtnEnable(btnBuy, true, false, false, false);
                }
                labCount.color = Color.white;
            }
        }
        else if (payType == 8)
        {
            sprType.spriteName = "元宝";
            if (CharacterManager.GetInst().GetCharacterInfo().mGold < payCount)
            {
                if (isSetBtn)
                {
                    UIHelper.SetBtnEnable(btnBuy, false, false, false, false);
                }
                labCount.color = Color.red;
            }
            else
            {
                if (isSetBtn)
                {
                    UIHelper.SetBtnEnable(btnBuy, true, false, false, false);
                }
                labCount.color = Color.white;
            }
        }
    }
    #endregion

}
