/*
 * Shows a floating number on a target object and removes it after it fades. PrePlayHandle reads
 * the target, the value, the child name and the fade time. PlayEffect builds the sprite text and
 * queues three effects: an animation, a 0.3 second wait, and an alpha fade linked to the wait.
 * OnEffectDone destroys the named child and reports completion to PlayBase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayJumpWord : PlayBase
{
    private GameObject mTargetObject;
    private int nValue;
    private float nTime;
    private string sNumberName = string.Empty;

    protected override void PrePlayHandle()
    {
        mTargetObject	= GetParam<GameObject>(0);
        nValue			= GetParam<int>(1);
        sNumberName		= GetParam<string>(2);
        nTime			= GetParam<float>(3);
    }

    protected override void PlayEffect()
    {
        // Runs before the new object is given the name sNumberName, so it only affects children
        // that are already under the target.
        UIHelper.DestroyChildren(mTargetObject, sNumberName);
        GameObject objNum = null;
        // Zero and negative values use the red atlas with no added sign, so -3 shows "-3" and 0
        // shows "0". Positive values get a plus and the yellow atlas, so 5 shows "+5".
        if (nValue <= 0)
        {
            objNum = UIHelper.CreateSpriteText(nValue.ToString(), "NewUI/Atlas/战斗/Num_Red", "red_");
        }
        else
        {
            objNum = UIHelper.CreateSpriteText("+" + nValue.ToString(), "NewUI/Atlas/战斗/Num_Yellow", "Yellow_");
        }
        if( objNum == null ) 
        {
            return;
        }
		// Setting transform.parent keeps the world transform, so the scale and position are reset
		// afterwards to put the number unscaled at the parent's origin.
		objNum.transform.parent = mTargetObject.transform;
		objNum.transform.localScale = new Vector3(1f, 1f, 1f);
		objNum.transform.localPosition = new Vector3(0f, 0f, 0f);
        objNum.name = sNumberName;

        Dictionary<byte, object> dictionaryS = new Dictionary<byte, object>();
        dictionaryS[2] = "Fight/TX_hit_tiaozi";
        dictionaryS[5] = objNum;
		FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Ani, objNum, dictionaryS);

        Dictionary<byte, object> dictionaryW = new Dictionary<byte, object>();
        dictionaryW[2] = 0.3f;
        FightEffectBase FightEffectWait  = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, objNum, dictionaryW);

        Dictionary<byte, object> dictionaryA = new Dictionary<byte, object>();
        dictionaryA[2] = 1.0f;
        dictionaryA[3] = 0.0f;
        dictionaryA[4] = nTime;
        dictionaryA[5] = 0f;
        dictionaryA[1] = 1.0f;
        FightEffectBase FightEffectAlpha  = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, objNum, dictionaryA, false, true);
        // The fade is tied to the wait effect through the fade's hash code, and only the fade's
        // done event leads to cleanup.
        FightEffectWait.RegisterEvent(3, FightEffectAlpha.HashCode);
        FightEffectAlpha.EvnFightEffectDone += OnEffectDone;
    }

    protected override void OnEffectDone(int hashCode)
    {
        GameObject numberObj = UIHelper.GetChildByName(mTargetObject, sNumberName);
        if (numberObj == null)
        {
            base.OnEffectDone(hashCode);
            return;
        }

        UnityEngine.GameObject.Destroy(numberObj);
        base.OnEffectDone(hashCode);
    }
}
