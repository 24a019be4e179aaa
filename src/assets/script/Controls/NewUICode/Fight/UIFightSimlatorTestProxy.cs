/*
 * Inspector-editable test proxy that plays one skill effect from a red card to a blue card in the
 * fight simulator. The serializable classes hold trigger, attack, per-stage effect, result and
 * buff settings, and GetEffectInfo and GetFightEvent turn them into what the simulator takes. When
 * the base class sees StartPlay, StartPlayEffect hooks the buff wait-time override and calls
 * OnSkillRedToBlue, which resets the simulator and starts the fight. Start must have run first,
 * since it caches the simulator and fight form.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Effect.Fight;
using SanGuo.Common;
using System;

namespace Assets.Script.Controls.NewUICode.Fight
{
    [Serializable]
    public class PlayTriggerEffect
    {
        public string sName;
        public float fWaitTime;
        public float fDuration;
    }
    [Serializable]
    public class PlayAttackEffect
    {
        public string sName1;
        public string sName2;
        public float fWaitTime;
        public float fDuration;
    }
    /// <summary>
    /// One stage of the effect sequence; its position in mEffectList decides which EffectInfo slot
    /// it fills.
    /// </summary>
    [Serializable]
    public class PlayEffectInfo
    {
        public Assets.Script.Effect.Fight.FightEnum.EffectType mEffectType;
        public string sName;
        public float fWaitTime;
        public float fDuration;
        public int nWordId;
    }
    /// <summary>
    /// Result code and the values copied into the event's value list.
    /// </summary>
    [Serializable]
    public class AttackInfo
    {
        public int nResult;
        public List<int> nValueList = new List<int>();
    }
    [Serializable]
    public class PlayBuffInfo
    {
        public List<BuffInfo> mBuffList = new List<BuffInfo>();
    }
    /// <summary>
    /// One buff event; its enums are cast to int when copied into a BuffEvent.
    /// </summary>
    [Serializable]
    public class BuffInfo
    {
        public enum ActionType
        {
            ActionType_UnKnown = 0,
            ActionType_Add = 1,
            ActionType_Update = 2,
            ActionType_Del = 3,
        }
        public enum TargetType
        {
            TargetType_UnKnown = 0,
            TargetType_Red = 1,     // 对红色卡
            TargetType_Blue = 2,    // 对蓝色卡
        }
        public enum AttackType
        {
            AttackType_UnKnown = 0,
            AttackType_Red = 1,     // 对红色卡
            /// <summary>
            /// AttackType values 1 and 7 are the same numbers OnSkillRedToBlue uses as source and
            /// target player ids.
            /// </summary>
            AttackType_Blue = 7,    // 对蓝色卡
        }
        public TargetType mTargetType = TargetType.TargetType_Red;
        public int nBuffId;
        public ActionType eBuffAction;
        public int nValue;
        public AttackType mAttackType;
        public int nSkillId;
    }
    public class UIFightSimlatorTestProxy : UIFightTestBase
    {

        public int mSkillId;
        public PlayTriggerEffect mTriggerEffect;
        public PlayAttackEffect mAttackEffect;
        public List<PlayEffectInfo> mEffectList = new List<PlayEffectInfo>();
        public AttackInfo mAttackInfo;
        public PlayBuffInfo mBuffInfo;
        /// <summary>
        /// Copied into each buff's fAddWaitTime by ChangeBuffInfo during playback.
        /// </summary>
        public float fBuffWaitTime;
        public int nJob = 1;
        private UIPopupFightForm mFightForm;
        private FightSimulator sim;
        /// <summary>
        /// Fills the trigger and attack fields, then copies mEffectList entries in order into slots
        /// one to six, returning as soon as the list runs out. Entries past the sixth are ignored.
        /// Slots one to three use flat fields and four to six use the FourEffect, FiveEffect and
        /// SixEffect members. With two entries, slots one and two are filled and the rest stay
        /// untouched.
        /// </summary>
        public EffectInfo GetEffectInfo()
        {
            EffectInfo info = new EffectInfo();
            info.skillID = mSkillId;
            info.triggerEffect = mTriggerEffect.sName;
            info.triggerTime = mTriggerEffect.fDuration;
            info.triggerStartTime = mTriggerEffect.fWaitTime;

            info.attEffect1 = mAttackEffect.sName1;
            info.attEffect2 = mAttackEffect.sName2;
            info.attTime = mAttackEffect.fDuration;
            info.attStartTime = mAttackEffect.fWaitTime;

            if (mEffectList.Count < 1)
            {
                return info;
            }
            info.oneEffect = mEffectList[0].sName;
            info.oneWord = mEffectList[0].nWordId;
            info.oneTime = mEffectList[0].fDuration;
            info.oneStartTime = mEffectList[0].fWaitTime;
            info.oneType = (byte)mEffectList[0].mEffectType;

            if (mEffectList.Count < 2)
            {
                return info;
            }
            info.twoEffect = mEffectList[1].sName;
            info.twoWord = mEffectList[1].nWordId;
            info.twoTime = mEffectList[1].fDuration;
            info.twoStartTime = mEffectList[1].fWaitTime;
            info.twoType = (byte)mEffectList[1].mEffectType;

            if (mEffectList.Count < 3)
            {
                return info;
            }
            info.threeEffect = mEffectList[2].sName;
            info.threeWord = mEffectList[2].nWordId;
            info.threeTime = mEffectList[2].fDuration;
            info.threeStartTime = mEffectList[2].fWaitTime;
            info.threeType = (byte)mEffectList[2].mEffectType;

            if (mEffectList.Count < 4)
            {
                return info;
            }
            info.FourEffect.strPath = mEffectList[3].sName;
            info.FourEffect.iWord = mEffectList[3].nWordId;
            info.FourEffect.iPlayTime = mEffectList[3].fDuration;
            info.FourEffect.iStartTime = mEffectList[3].fWaitTime;
            info.FourEffect.iType = (byte)mEffectList[3].mEffectType;

            if (mEffectList.Count < 5)
            {
                return info;
            }
            info.FiveEffect.strPath = mEffectList[4].sName;
            info.FiveEffect.iWord = mEffectList[4].nWordId;
            info.FiveEffect.iPlayTime = mEffectList[4].fDuration;
            info.FiveEffect.iStartTime = mEffectList[4].fWaitTime;
            info.FiveEffect.iType = (byte)mEffectList[4].mEffectType;

            if (mEffectList.Count < 6)
            {
                return info;
            }
            info.SixEffect.strPath = mEffectList[5].sName;
            info.SixEffect.iWord = mEffectList[5].nWordId;
            info.SixEffect.iPlayTime = mEffectList[5].fDuration;
            info.SixEffect.iStartTime = mEffectList[5].fWaitTime;
            info.SixEffect.iType = (byte)mEffectList[5].mEffectType;
            return info;
        }


        /// <summary>
        /// Runs the base Start first so the effect and buff tables are loaded before the simulator
        /// and fight form are cached.
        /// </summary>
        void Start()
        {
            base.Start();
            sim = FightSimulator.GetInstance();
            mFightForm = FightManager.GetInst().GetFightForm();
        }
        /// <summary>
        /// Builds the attack event from mSkillId, mAttackInfo and every entry of mBuffInfo in list
        /// order; mAttackInfo and mBuffInfo must be set.
        /// </summary>
        protected Assets.Script.Effect.Fight.FightEvent.FightEventAttackNormal GetFightEvent()
        {
            Assets.Script.Effect.Fight.FightEvent.FightEventAttackNormal data = new Assets.Script.Effect.Fight.FightEvent.FightEventAttackNormal();
            data.nSkillId = mSkillId;
            data.mResult = mAttackInfo.nResult;
            foreach (var value in mAttackInfo.nValueList)
            {
                data.mValueList.Add(value);
            }

            foreach (var buffInfo in mBuffInfo.mBuffList)
            {
                Assets.Script.Effect.Fight.FightEvent.SmallEvent.BuffEvent buffEvent = new Assets.Script.Effect.Fight.FightEvent.SmallEvent.BuffEvent();
                buffEvent.nTargetId = (int)buffInfo.mTargetType;
                buffEvent.nBuffId = buffInfo.nBuffId;
                buffEvent.nBuffAction = (int)buffInfo.eBuffAction;
                buffEvent.nValue = buffInfo.nValue;
                buffEvent.nWho = (int)buffInfo.mAttackType;
                buffEvent.nSkillId = buffInfo.nSkillId;
                data.mBuffEventList.Add(buffEvent);
            }

            return data;
        }
        /// <summary>
        /// Adds ChangeBuffInfo to PlayCheckBuff's test callback on every play, then plays with the
        /// inspector settings.
        /// </summary>
        protected override void StartPlayEffect()
        {
            PlayCheckBuff.mTestCallBack += new PlayCheckBuff.Delegate_TestChangeBuffInfo(ChangeBuffInfo);
            OnSkillRedToBlue(GetEffectInfo(), GetFightEvent(), nJob);
        }

        /// <summary>
        /// Overwrites the buff's added wait time with fBuffWaitTime so the delay can be tuned in
        /// the inspector.
        /// </summary>
        private void ChangeBuffInfo(ref BuffEffectInfo info)
        {
            info.fAddWaitTime = fBuffWaitTime;
        }
        /// <summary>
        /// Clears earlier simulator components and fixes the source and target player ids at 1 and
        /// 7. It gives both cards fixed role images, then passes the card parents, effect nodes and
        /// FightManager's target positions and offsets to the simulator before starting the fight.
        /// The nJob parameter hides the field of the same name.
        /// </summary>
        public void OnSkillRedToBlue(EffectInfo mEffectInfo, Assets.Script.Effect.Fight.FightEvent.FightEventAttackNormal mData, int nJob)
        {
            sim.ClearAllComponents();
            OFightCard red_card = mFightForm.GetRedCard();
            OFightCard blue_card = mFightForm.GetBlueCard();
            mData.iSourcePlayerID = 1;
            mData.iTargetPlayerID = 7;
            red_card.SetRoleImage("image/character/丁奉");
            blue_card.SetRoleImage("image/character/医疗兵");
            sim.OnPlayerSkillEffect(mData, nJob, red_card.parent, blue_card.parent, mFightForm.GetEffectNodeRed(), mFightForm.GetEffectNodeBlue(), mEffectInfo, FightManager.GetInst().RedCardTargetPos, FightManager.GetInst().BlueCardTargetPos, FightManager.GetInst().BlueCardTargetMoveOffset, FightManager.GetInst().RedCardAttackMoveOffset);
            sim.StartFight();
        }
    }
}
