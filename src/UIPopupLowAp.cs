/*
 * Slides the low AP popup between a hidden and a shown position using real time, so the motion
 * continues while the game's time scale is paused. The shared confirm button event and the child
 * button codes hide the popup. One of those buttons first asks CharacterManager for AP.
 */
using UnityEngine;
using SanGuo.Common;

/// <summary>
/// 弹出面版，当AP不够的时候。
/// UI normaly work on the sub level UICamera.
/// name translate chinese:AP不足时弹出框
/// </summary>
public class UIPopupLowAp : IgnoreTimeScale
{
    bool mStart = false;
    bool mShow = false;

    /// <summary>
    /// 表现开始时的坐标
    /// </summary>
    public Vector3 StartPos = Vector3.zero;
    /// <summary>
    /// 表现结束时的坐标
    /// </summary>
    public Vector3 EndPos = Vector3.zero;

    void Awake()
    {
        // Whenever the static confirm event fires, this popup is hidden.
        PushButtonEvent.EvnBC_PopupLowAp_Confirm += new PushButtonEvent.Delegate_ButtonClicked_PopupLowAp_Confirm(OnConfirmButtonClicked);
        
    }

    void OnConfirmButtonClicked()
    {
        this.SetVisible(false);
    }


    void Update()
    {
        if (mStart)
        {
            // The target is EndPos while shown and StartPos while hidden. Movement stops only once
            // the position equals the target exactly.
            Vector3 sPos = EndPos;
            if (!mShow)
            {
                sPos = StartPos;
            }

            base.transform.localPosition = NGUIMath.SpringLerp(base.transform.localPosition,
                    (sPos), 20, this.UpdateRealTimeDelta());

            if (base.transform.localPosition == sPos)
            {
                mStart = false;
            }
        }
    }

    /// <summary>
    /// 设置界面的可见性。
    /// </summary>
    /// <param name="bVisible">True为显示，False为不显示。</param>
    public void SetVisible(bool bVisible)
    {
        // Setting the flags restarts the slide from the current position toward the new target.
        mShow = bVisible;
        mStart = true;
        base.UpdateRealTimeDelta();
    }


    void ChildButtonClicked( int index )
    {
        switch( index )
        {
            // Code 13001 requests 20 AP and then hides the popup; 13002 only hides it; 13000 and
            // any other code do nothing.
            case 13000:
                break;
            case 13001:
                CharacterManager.GetInst().RequestGiveMeAp(20);
                SetVisible(false);
                break;
            case 13002:
                SetVisible(false);
                break;
        }
    }

}
