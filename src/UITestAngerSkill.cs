/*
 * Test settings for a skill-0 attack event: GetFightEvent adds each Sp100Value's value and card id
 * in list order, so the two event lists stay index-aligned.
 */
using UnityEngine;
using Assets.Script.Effect.Fight.FightEvent;
using System.Collections.Generic;
using System;

[Serializable]
public class Sp100Value
{
    public int nCardId;
    public int nValue;
}
public class UITestAngerSkill : UIFightTestBase {

    public int nValue = -30;
    public List<Sp100Value> mSp100s = new List<Sp100Value>();

    public int nResult = 1;

    protected FightEventAttackNormal GetFightEvent()
    {
        FightEventAttackNormal data = new FightEventAttackNormal();
        data.nSkillId = 0;// skill id 为0是特殊的用于表示怒气技能
        data.mResult = nResult;
        foreach (var item in mSp100s)
        {
            data.mValueList.Add(item.nValue);
            data.mSp100List.Add(item.nCardId);
        }
        // nValue, default -30, is passed unchanged as nFanJiValue.
        data.nFanJiValue = nValue;
        return data;
    }

    protected override void StartPlayEffect()
    {
    }
}
