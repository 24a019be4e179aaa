/*
 * Shows a tip on a label. The first call picks a random tip, and later calls made while it is
 * still shown step through the codes after mStartCode, wrapping around. Each call restarts a
 * six-second timer that hides the object and resets to the opening state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SanGuo.Common;

public class MainPlayerTip : MonoBehaviour
{
    public UILabel lblTipContent;
    bool mIsSustaining = false; //是否正在进行中
    ErrCodeEnum mSusCode = ErrCodeEnum.Ten; //正在闲聊编号
    ErrCodeEnum mStartCode = ErrCodeEnum.Ten; //开场编号

    public void StartTip()
    {
        // The tip count is itself stored as text under mStartCode, and Convert.ToInt32 throws if
        // that text is not numeric.
        int rangeCount = Convert.ToInt32(UIHelper.GetString(mStartCode));
        //是否是开场
        if (!mIsSustaining)
        {
            System.Random random = new System.Random();
            lblTipContent.text = UIHelper.GetString((ErrCodeEnum)(67000 + random.Next(1, rangeCount + 1)));
            mIsSustaining = true;
        }
        else
        {
            //正在进行
            mSusCode = mSusCode >= (mStartCode + rangeCount) ? (mStartCode + 1) : (mSusCode + 1);
            lblTipContent.text = UIHelper.GetString(mSusCode);
        }

        // Stopping first restarts the countdown, so every call extends how long the tip stays
        // visible.
        StopCoroutine("OnPrintTip");
        StartCoroutine("OnPrintTip");
    }

    IEnumerator OnPrintTip()
    {
        yield return new WaitForSeconds(6.0f);

        gameObject.SetActive(false);
        // After this reset, the next StartTip picks a fresh random opening tip.
        mIsSustaining = false;
    }
}
