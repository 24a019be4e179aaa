/*
 * Low HP popup that stores the one-point and full-HP recovery times it is given and can switch
 * between a buy button and a use button. Each setter calls InitControls, which has an empty body
 * here. setButtonType only acts on button references that are not null.
 */
using UnityEngine;
using CardGame;
using CardGame.Enums;
using SanGuo.Common;



/// <summary>
/// 弹出面版，当HP不够的时候。
/// UI normaly work on the sub level UICamera.
/// name translate chinese:HP不足时弹出框
/// </summary>
public class UIPopupLowHp : UIPopupBase
{
    private UILabel mLabelIncreaseOneHpTime;
    private UILabel mLabelIncreaseFullHpTime;

    private bool mShowIncreaseOneHpTimer = false;
    private bool mShowIncreaseFullHpTimer = false;

    private int mIncreaseOneHpTime = 0;
    private int mIncreaseFullHpTime = 0;

    private string mLabelNameIncreaseOneHpTime = "Label_UIPopupLowHp_IncreaseOneHpTime";
    private string mLabelNameIncreaseFullHpTime = "Label_UIPopupLowHp_IncreaseFullHpTime";

    private GameObject Button_Use;
    private GameObject Button_Buy;
    private string ButtonName_Use = "ButtonName_LowHpUse";
    private string ButtonName_Buy = "ButtonName_LowHpBuy";

    /// <summary>
    /// Codes that are not listed fall through without any action.
    /// </summary>
    void ChildButtonClicked(int iFlag)
    {
        switch (iFlag)
        {
            case 10001:
                break;
            case 10002:
                AnimPanel tempAnim = AnimPanel.GetActiveAnimPanel();
                break;
            case 13002:
                break;
        }
    }

    protected override void InitControls()
    {
    }

    /// <summary>
    /// true shows the buy button and hides the use button; false does the reverse. A button
    /// reference that is null is skipped.
    /// </summary>
    public void setButtonType(bool type)
    {
        InitControls();
        if(Button_Buy!= null)
        {
            Button_Buy.SetActive(type);
        }
        if(Button_Use!= null)
        {
            Button_Use.SetActive(!type);
        }
         
    }

    public void SetIncreaseOneHpTime(int time)
    {
        InitControls();
        mIncreaseOneHpTime = time;
        mShowIncreaseOneHpTimer = true;
        // Stores only the seconds part of the current clock time (0 to 59), not a full timestamp.
        mTimer = System.DateTime.Now.Second;
    }
    private int mTimer = 0;
    public void SetIncreaseFullHpTime(int time)
    {
        // Unlike SetIncreaseOneHpTime, this setter leaves mTimer unchanged.
        mIncreaseFullHpTime = time;
        mShowIncreaseFullHpTimer = true;
        InitControls();
    }
    private int mmmm = 0;
    System.DateTime time = System.DateTime.Now;
    void Update()
    {
    }
}
