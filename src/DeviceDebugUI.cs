/*
 * Toggles the visibility of the on-screen debug logger when one finger draws a quick stroke,
 * checked only while the GM log switch is on.
 */
using UnityEngine;

/// <summary>
/// 设备调试界面
/// </summary>
public class DeviceDebugUI : MonoBehaviour
{
    public KGFDebugGUI debugScript;

    private bool boolIsGou;                          //是否是勾
    private float OpenTouchTime = 0;                 //开启界面的 操作时间
    private Vector2 OpenPosStart = Vector2.zero;     //开启的起始点位置
    private Vector2 OpenPosEnd = Vector2.zero;       //开启的终止点位置

    //开启调试UI
    private void OpenDebugUI()
    {
        //设置是否开启
        debugScript.itsDataModuleGUILogger.itsVisible = !debugScript.itsDataModuleGUILogger.itsVisible;
    }

    //设置开启设备UI触发 
    private void SetDeviceUITrigger()
    {
        //单点触摸
        if (Input.touchCount == 1)
        {
            //当手放下时清空
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                // A new touch resets the start point, the timer and the shape flag.
                OpenPosStart = Input.touches[0].position;
                OpenTouchTime = 0;
                boolIsGou = false;
            }
            //当手指移动时
            else if (Input.touches[0].phase == TouchPhase.Moved)
            {
                OpenTouchTime += Time.deltaTime;
                if (Input.touches[0].position.x > OpenPosStart.x + 100)
                {
                    // The flag is set once any moved position is more than 100 to the right of and
                    // 100 above the start.
                    if (Input.touches[0].position.y - OpenPosStart.y > 100)
                    {
                        boolIsGou = true;
                    }
                }

            }
            //当手离开
            else if (Input.touches[0].phase == TouchPhase.Ended)
            {
                OpenPosEnd = Input.touches[0].position;
                bool boolTouchTime = OpenTouchTime < 1;
                bool boolTouchPosX = OpenPosEnd.x > OpenPosStart.x + 200;
                bool boolTouchPosY = OpenPosStart.y - OpenPosEnd.y > 100;
                //时间符合
                //起点终点符合
                //是勾就行
                if (boolTouchTime && boolTouchPosX && boolTouchPosY && boolIsGou)
                {
                    OpenDebugUI();
                }
            }
        }
    }

    void Update()
    {
        //开启了日志功能 再处料
        if (SuperGMManager.Instance.IsOpen(SuperGMManager.OpenType.TypeLog))
        {
            SetDeviceUITrigger();
        }
    }
}
