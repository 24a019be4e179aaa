/*
 * Counts a number from fStart to fEnd over fDuration seconds and shows it on mTargetObj's UILabel,
 * UINumber, UISlider or UIFilledSprite. Elapsed time comes from UpdateRealTimeDelta. Setting
 * bStart arms a run. The first computed frame only resets the timer, and later frames interpolate.
 * At the end it writes fEnd, optionally turns this object's label green and sends sReceiveFun with
 * mParam to mReceiveObj.
 */
using System;
using UnityEngine;

public class UIRollDigital : IgnoreTimeScale
{
    // 跳动的数字
    public GameObject mTargetObj;

    public float fDuration = 1.0f;

    public long fStart;

    public long fEnd;

    public bool bStart = false;

    private float fExeTime = 0f;

    private bool bCanCalc = false;

    // 是否改变颜色
    public bool bChangeColor = true;

    // 接受回调脚本
    public GameObject mReceiveObj;
    // 回调到脚本申明的函数
    public string sReceiveFun = string.Empty;
    // 需要带给被调函数的一个自定义参数 
    public object mParam;
    private bool bFirstCalc = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // 如果还没有开始计算，尝试进入计算
        if (bStart)
        {
            // bStart is consumed here, so setting it once starts one run. Setting it again mid-run
            // starts over from fStart.
            bCanCalc = true;
            bStart = false;
            bFirstCalc = true;
        }
        // 如果已经进入计算
        if (!bCanCalc)
        {
            return;
        }

        try
        {
            CalcValue();
        }
        catch (Exception e)
        {

            // An exception is only logged, and bCanCalc stays true, so the calculation is tried
            // again next frame.
            UIDebug.LogUI("计算数字出错了" + e.ToString());
        }
    }

    private void CalcValue()
    {
        if (bFirstCalc)
        {
            bFirstCalc = false;
            // The result is discarded here. Later frames add the return value to fExeTime.
            UpdateRealTimeDelta();
            fExeTime = 0f;
            return;
        }

        fExeTime += UpdateRealTimeDelta();

        // Example: fStart 0, fEnd 200, fDuration 1 and fExeTime 0.25 give 0 + 200 × 0.25 = 50.
        SetValue((int)(fStart + (fEnd - fStart) * fExeTime / fDuration));

        if (fExeTime >= fDuration)
        {
            // fExeTime can pass fDuration, for example 1.1 gives 220 above. This write sets the
            // final value to exactly 200.
            SetValue(fEnd);
            bCanCalc = false;

            if (bChangeColor)
            {
                SetLabelColor();
            }

            if (mReceiveObj != null)
            {
                mReceiveObj.SendMessage(sReceiveFun, mParam);
            }
        }
    }

    protected void SetValue(long nValue)
    {

        if (mTargetObj == null)
        {
            return;
        }

        var uInputData = mTargetObj.GetComponent<UILabel>();
        if (uInputData != null)
        {
            uInputData.text = nValue.ToString();
            return;
        }

        var uiData = mTargetObj.GetComponent<UINumber>();
        if (uiData != null)
        {
            uiData.SetNumberInput(nValue.ToString());
            return;
        }

        var uSlider = mTargetObj.GetComponent<UISlider>();
        if (uSlider != null)
        {
            // Sliders and bars read the value as a percentage, so 50 becomes 0.5. There is no
            // return, so both are set if both are present.
            uSlider.sliderValue = nValue / 100.0f;
        }

        var uBar = mTargetObj.GetComponent<UIFilledSprite>();
        if (uBar != null)
        {
            uBar.fillAmount = nValue / 100.0f;
        }
    }

    private void SetLabelColor()
    {
        UILabel uiInputData = null;

        // This colors a UILabel on this GameObject, not on mTargetObj.
        if ((uiInputData = gameObject.GetComponent<UILabel>()) != null)
        {
            uiInputData.color = Color.green;
        }
    }
}
