/*
 * Mall panel with two shop tabs. Clicking a tab asks the listeners of EvnGetMallGoods for that
 * shop's goods, scrolls the bag list back to its start and highlights the matching button.
 * LastIndex ignores repeated clicks on the tab that is already open. Button state 1 marks the
 * active button and state 2 marks the rest.
 */
using UnityEngine;
using SanGuo.Common;
using CardGame;
using CardGame.Enums;

/// <summary>
/// 摘要: 商城面版
/// UI normaly work on the top level UICamera . 
/// name translate chinese:商城界面
/// </summary>
public class UIPopupMall : UIPopupBase
{
    GameObject buttonVip = null;
    GameObject buttonRandomCard = null;
    GameObject buttonPackage = null;
    GameObject buttonGoods = null;

    ButtonState bsVip = null;
    ButtonState bsRandomCard = null;
    ButtonState bsPackage = null;
    ButtonState bsGoods = null;

    /// <summary>
    /// Because this is static, the last opened tab is shared by all panel instances. It starts at
    /// -1, so the first click on either tab goes through.
    /// </summary>
    public static int LastIndex = -1;

    void Start()
    {
        // SetButtonState resets all four buttons itself, so the panel opens with only the random
        // card button highlighted.
        ResetButton();
        SetButtonState(2);
    }

    void Update()
    {
        
    }

    protected override void InitControls()
    {
    }

    /// <summary>
    /// 当商城背包足够多时需要拉回起始位置
    /// </summary>
    public void ResetBagListPos()
    {
        RestSpringPanelPos mRestSpringPanelPos = base.GetComponentInChildren<RestSpringPanelPos>();
        if (mRestSpringPanelPos != null)
        {
            // Sets the switch on the first RestSpringPanelPos found among the children. If there
            // is none, nothing happens.
            mRestSpringPanelPos.RestPanelPosSwitch = true;
        }
    }

    /// <summary>
    /// All buttons are first reset to state 2, then the chosen one is set to 1. Indexes 1 to 4
    /// select VIP, random card, package or goods, and any other index leaves every button reset.
    /// The four ButtonState fields must be assigned before this runs.
    /// </summary>
    void SetButtonState( int index )
    {
        ResetButton();
        InitControls();

        switch( index )
        {
            case 1:
                bsVip.SetButtonState(1);
                break;
            case 2:
                bsRandomCard.SetButtonState(1);
                break;
            case 3:
                bsPackage.SetButtonState(1);
                break;
            case 4:
                bsGoods.SetButtonState(1);
                break;
        }
    }

    void ResetButton()
    {
        InitControls();
        bsVip.SetButtonState(2);
        bsRandomCard.SetButtonState(2);
        bsPackage.SetButtonState(2);
        bsGoods.SetButtonState(2);
    }

    void MallInit(GameUIType type)
    {
    }

    //客户逻辑,获取点击的shop类型
    void ChildButtonClicked(int index)
    {        
        InitControls();

        // A click on the tab that is already open returns immediately. LastIndex changes only when
        // a listener is attached, so while there is none, later clicks are tried again.
        if(index == LastIndex)
        {
            return;
        }

        switch (index)
        {
                //按下武将商店按钮
            case 14001:
                // Code 14001 requests shop 1 and highlights button 2; code 14002 requests shop 2
                // and highlights button 4.
                ResetBagListPos();
                if (EvnGetMallGoods != null)
                {
                    EvnGetMallGoods(1);
                    SetButtonState(2);// 设置按钮状态
                    LastIndex = index;
                }
                break;
                //按下道具商店按钮
            case 14002:
                ResetBagListPos();
                if (EvnGetMallGoods != null)
                {
                    EvnGetMallGoods(2);
                    SetButtonState(4);// 设置按钮状态
                    LastIndex = index;
                }
                break;
        }
    }

    #region  消息声明

    public delegate void DelegateGetMallGoods(int flag);

    public static event DelegateGetMallGoods EvnGetMallGoods;

    #endregion
}
