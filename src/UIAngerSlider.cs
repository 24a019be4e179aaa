/*
 * Holds a gauge value limited to the range 0 to 1, and sets it to 0 once on its first Update.
 */
using UnityEngine;

//通用界面 - 怒气槽
public class UIAngerSlider : MonoBehaviour
{
    //背景
    public GameObject mBackGround;
    //前景
    public GameObject mForeGround;  

    void Start()
    {

    }

    bool bTrue = true;

    void Update()
    {
        if (bTrue)
        {
            bTrue = false;
            setValue(0);
        }
    }

    public void setValue(float fValue)
    {
        // For example, 1.7 becomes 1 and -0.3 becomes 0 before setTrueValue is called.
        fValue = System.Math.Max(0, System.Math.Min(fValue, 1));
        setTrueValue(fValue);
    }

    protected void setTrueValue(float fValue)
    {

    }
}
