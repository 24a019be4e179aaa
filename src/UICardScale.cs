/*
 * Plays a short card entrance once each time mStart is set. The object jumps to 1.2 scale and is
 * shifted by mMoveOffset. A wait effect from FightEffectManager then leads into a scale effect
 * back to 1.0 and a line move back to where the object started.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICardScale : MonoBehaviour {

    public GameObject mGameObj;

    public bool mStart = false;

    public Vector3 mScaleFrom = new Vector3(1.2f, 1.2f, 1.2f);
    public Vector3 mScaleTo   = new Vector3(1.0f, 1.0f, 1.0f);

    public Vector3 mMoveOffset = new Vector3(0.0f, 0.0f, 0.0f);

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        if(mStart)
        {
            // The flag is cleared first, so each time it is set triggers only one run.
            mStart = false;
            StartMove();
        }
    }

    protected void StartMove()
    {
        mGameObj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        // The shift happens before the line path is built, so the path starts at the shifted
        // position and ends at the original one: offset (0,20,0) from (0,0,0) moves from (0,20,0)
        // back to (0,0,0).
        mGameObj.transform.localPosition += mMoveOffset;

        Dictionary<byte, System.Object> dicWaitParam = new Dictionary<byte, object>();
        dicWaitParam.Add(2, 0.87f);
        FightEffectBase mWaitEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mGameObj, dicWaitParam, true, true);

        Dictionary<byte, System.Object> dicScaleParam = new Dictionary<byte, object>();
        dicScaleParam.Add(0, null);
        dicScaleParam.Add(2, new Vector3(1.2f, 1.2f, 1.2f));
        dicScaleParam.Add(3, new Vector3(1.0f, 1.0f, 1.0f));

        dicScaleParam.Add(8, 1f);
        dicScaleParam.Add(5, 1);
        dicScaleParam.Add(6, 0.2f);
        FightEffectBase mScaleEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mGameObj, dicScaleParam, 
            false, true);

        // The scale effect and, below, the line effect are registered with the wait effect by
        // their hash codes.
        mWaitEffect.RegisterEvent(3, mScaleEffect.HashCode);

        Dictionary<byte, System.Object> dicLineParam = new Dictionary<byte, object>();
        dicLineParam.Add(2,  mGameObj.transform.localPosition);
        dicLineParam.Add(3, mGameObj.transform.localPosition - mMoveOffset);
        dicLineParam.Add(7, true);
        dicLineParam.Add(8, 0.2f);
        FightEffectBase mLineEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mGameObj, dicLineParam,
            false, true);

        mWaitEffect.RegisterEvent(3, mLineEffect.HashCode);
    }
}
