/*
 * Shows the splash image, which is the first child, and on the first frame starts a 1.5-second
 * TweenAlpha whose finish callback loads Level_0.
 */
using UnityEngine;

public class SplashScreen:MonoBehaviour
{
    private float fStartTime;
    GameObject goTex;
    /// <summary>
    /// Cleared once the tween is added, so Update adds only one tween.
    /// </summary>
    bool bStart = true;
    void Awake()
    {
        goTex = transform.GetChild(0).gameObject;
        if (goTex != null)
        {
            goTex.SetActive(true);
        }     
     
    }

    void Start()
    {
       
            fStartTime = Time.time;
       
    }

    void Update()
    {
        if (bStart)
        {
            TweenAlpha tw = goTex.AddComponent<TweenAlpha>();
            tw.from = 0;
            tw.to = -1;
            tw.duration = 1.5f;
            tw.eventReceiver = this.gameObject;
            tw.callWhenFinished = "OnFinish";
            tw.enabled = true;
            bStart = false;
        }
    }

    void OnFinish()
    {
        Application.LoadLevel("Level_0");
    }
}
