/*
 * Asks the current Android activity to run its StartActivity method on start, and keeps a device
 * ID string in a static field.
 */
using UnityEngine;

public class Device : MonoBehaviour
{
    public static string m_szDeviceID = string.Empty;

    // Use this for initialization
    void Start()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("StartActivity");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void message(string szDevice)
    {
        // m_szDeviceID stays empty until this method receives a value.
        m_szDeviceID = szDevice;
    }
}
