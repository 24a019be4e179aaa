/*
 * After bStart is set, moves a UISlider's value in a straight line from fStart to fEnd over fTime
 * seconds of UpdateRealTimeDelta time. It then clears bStart and resets, so setting bStart again
 * replays the move.
 */
using UnityEngine;

namespace Assets.Script.Controls.NewUICode.UICoumon
{
    public class UISliderMove : IgnoreTimeScale
    {
        public UISlider mSlider;

        // 开始值
        public float fStart = 0f;

        // 结束值
        public float fEnd = 0f;

        // 持续时间
        public float fTime = 0.5f;

        // 是否开始
        public bool bStart = false;

        // 曾经销毁时间
        private float fExeTime = 0f;

        private float fDistance;

        // 第一次运行
        private bool bFirstExe = true;
        void Update()
        {
            if (!bStart)
            {
                return;
            }

            // 第一次运行
            if (bFirstExe)
            {
                fExeTime = 0f;
                bFirstExe = false;

                // The distance is fixed on the first frame. fEnd is only read again at the final
                // write.
                fDistance = fEnd - fStart;

                // 设置成开始值
                setSliderValue(fStart);

                // 计算真实间隔
                UpdateRealTimeDelta();

                return;
            }

            // 计算真实间隔
            fExeTime += UpdateRealTimeDelta();

            // Example: fStart 0.2, fEnd 1, fTime 0.5 and fExeTime 0.25 give 0.2 + 0.8 × 0.5 = 0.6.
            setSliderValue(fStart + (fDistance) * fExeTime / fTime);

            if (fExeTime >= fTime)
            {
                fExeTime = 0f;
                bFirstExe = true;
                bStart = false;
                // This sets exactly fEnd, since the last step can pass it.
                setSliderValue(fEnd);
            }
        }

        public void setSliderValue(float fValue)
        {
            mSlider.sliderValue = fValue;
        }
    }
}
