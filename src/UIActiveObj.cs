/*
 * Each time the object is enabled, waits nDelayTime seconds of wall-clock time, then sets every
 * non-null object in mObjList active or inactive according to bActive, once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class UIActiveObj : IgnoreTimeScale
{
    public List<GameObject> mObjList = new List<GameObject>();
    public bool bActive = false;
    public int nDelayTime = 0;
    private long nEndTime = 0;
    bool bUpdate = true;
	void Start () 
    {
	
	}
	
	void Update () 
    {
        if(!bUpdate)
        {
            return;
        }
        if(DateTime.Now.Ticks >= nEndTime)
        {
            ExecutHandle();
            bUpdate = false;
        }
	}

    private void OnEnable()
    {
        UpdateRealTimeDelta();
        // Ticks are 100 ns, so seconds are multiplied by 10^7; a delay of 3 gives 30,000,000
        // ticks, and Time.timeScale does not slow it.
        nEndTime = DateTime.Now.Ticks + (long)(nDelayTime * Math.Pow(10, 7));
        bUpdate = true;
    }

    private void ExecutHandle()
    {
        foreach(var item in mObjList)
        {
            if(item != null)
            {
                item.SetActive(bActive);
            }
        }
    }
}
