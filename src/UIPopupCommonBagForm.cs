/*
 * Generic bag popup with a bag grid, top and bottom caption labels and four corner buttons, which
 * reports button presses to listeners. ChildButtonClicked first raises EvnOnFormButtonClicked with
 * the raw code for every press. It then handles code 2001 itself by asking the active AnimPanel to
 * return. SetFollowedPanel registers this transform with the active AnimPanel under the given UI
 * type.
 */
using System;
using UnityEngine;

public class UIPopupCommonBagForm : UIPopupBase
{
    public delegate void OnFormButtonClicked(int code);

    UILabel mLabelTopCenter;
    UILabel mLabelBottomCenter;
    OBagGrid mBagGrid;

    public GameObject ButtonLT;
    public GameObject ButtonRT;
    public GameObject ButtonLB;
    public GameObject ButtonRB;

    String mLabelName_TopCenter = "Label_UIPopupCommonBag_TCText";
    String mLabelName_BottomCenter = "Labe_UIPopupCommonBag_BCText";

    /// <summary>
    /// Instance event, so each form keeps its own subscribers.
    /// </summary>
    public event OnFormButtonClicked EvnOnFormButtonClicked;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    protected override void InitControls()
    {
    }

    /// <summary>
    /// Calls InitControls and then returns the cached grid, which may be null.
    /// </summary>
    public OBagGrid GetBagGrid()
    {
        InitControls();

        return mBagGrid;
    }

    public void SetFollowedPanel(SanGuo.Common.GameUIType type)
    {
        AnimPanel animPanel = AnimPanel.GetActiveAnimPanel();
        // When no AnimPanel is active, the call does nothing.
        if (animPanel != null)
        {
            animPanel.SetFollowObject(type, this.transform);
        }
    }

    public void SetTopCenterText(string text)
    {
        InitControls();

        if (mLabelTopCenter != null)
        {
            mLabelTopCenter.text = text;
        }
    }

    public void SetBottomCenterText(string text)
    {
        InitControls();

        if (mLabelBottomCenter != null)
        {
            mLabelBottomCenter.text = text;
        }
    }

    public void SetButtonVisible(int iLT, int iRT, int iLB, int iRB)
    {
    }

    private void ChildButtonClicked(int index)
    {
        // Listeners are notified before the built-in handling, so they see code 2001 before the
        // panel returns.
        if (EvnOnFormButtonClicked != null)
        {
            EvnOnFormButtonClicked.Invoke(index);
        }

        switch (index)
        {
            case 2001:
                AnimPanel animPanel = AnimPanel.GetActiveAnimPanel();
                if (null != animPanel)
                {
                    animPanel.Return();
                }
                break;
            case 2002:
                break;
            case 2003:
                break;
            case 2004:
                break;
            default:
                break;
        }
    }
}
