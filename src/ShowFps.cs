/*
 * Keeps frame-rate counters and a static low-frame-rate event; Start takes the real-time clock as
 * the first interval's baseline.
 */
using UnityEngine;

class ShowFps : MonoBehaviour
{
    public float f_UpdateInerval = 0.5F;
    private string m_strStateNetWork = string.Empty;
    private float f_LastInterval;
    private int i_Frames = 0;
    private float f_Fps;

    public delegate void OnLowFPS();
    public static event OnLowFPS Evn_LowFPS;

    void Start()
    {
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
    }
}
