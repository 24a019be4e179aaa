/*
 * Turns fight events and simple animation requests into playable effect objects and runs them with
 * completion callbacks. HandleHelp is a shared lookup that caches the red and blue card roots,
 * effect nodes and move data, and answers questions by the attacking side of an event. HandleMgr
 * asks HandleFactory for a PlayBase matching a HanldeType, packs each request's arguments into a
 * positional object list and calls DoPlay. If no player can be made, the done callback runs at
 * once so callback chains keep moving. The PlayBase subclasses read those lists back by index, and
 * some chain further HandleMgr calls, such as the attack-end sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Effect.Fight;
using FightEvent = Assets.Script.Effect.Fight.FightEvent;

/// <summary>
/// Shared singleton that resolves, for one fight event, which side's card, effect node, move offset
/// and target position belongs to the attacker or the defender.
/// </summary>
public class HandleHelp
{
    /// <summary>
    /// These eight cached values are filled only by Init; until it runs, the getters return null
    /// objects or zero vectors.
    /// </summary>
    private GameObject mRedTarget = null;
    private GameObject mBlueTarget = null;
    private GameObject mRedEffectPos = null;
    private GameObject mBlueEffectPos = null;
    private Vector3 mRedMoveOffect = Vector3.zero;
    private Vector3 mBlueMoveOffect = Vector3.zero;
    private Vector3 mRedTargetPos = Vector3.zero;
    private Vector3 mBlueTargetPos = Vector3.zero;
    /// <summary>
    /// One instance is created when the class is first used; getInstance hands out that same
    /// object.
    /// </summary>
    public static HandleHelp sHandleObj = new HandleHelp();
    public static HandleHelp getInstance()
    {
        return sHandleObj;
    }
    /// <summary>
    /// Must run after the fight form exists, because it reads card parents and effect nodes from
    /// it; HandleMgr.Init calls it.
    /// </summary>
    public void Init()
    {
        mRedTarget = FightManager.GetInst().GetFightForm().GetRedCard().parent;
        mBlueTarget = FightManager.GetInst().GetFightForm().GetBlueCard().parent;
        mBlueEffectPos = FightManager.GetInst().GetFightForm().GetEffectNodeBlue();
        mRedEffectPos = FightManager.GetInst().GetFightForm().GetEffectNodeRed();

        mRedMoveOffect = FightManager.GetInst().RedCardTargetMoveOffset;
        mBlueMoveOffect = FightManager.GetInst().BlueCardTargetMoveOffset;
        mRedTargetPos = FightManager.GetInst().RedCardTargetPos;
        mBlueTargetPos = FightManager.GetInst().BlueCardTargetPos;
    }

    /// <summary>
    /// The attacker is the red card's parent when the event goes red to blue, otherwise the blue
    /// one; GetDefender is the mirror of this choice.
    /// </summary>
    public GameObject GetAttacker(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mRedTarget : mBlueTarget;
    }

    public GameObject GetDefender(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mBlueTarget : mRedTarget;
    }

    public GameObject GetAttackEffectPos(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mRedEffectPos : mBlueEffectPos;
    }

    public GameObject GetDefendeEffectPos(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mBlueEffectPos : mRedEffectPos;
    }

    /// <summary>
    /// Decides the side by source player id alone: ids up to 6 count as red, so source 6 is red and
    /// source 7 is blue; a null event counts as blue.
    /// </summary>
    public bool IsRedToBlue(FightEvent.FightEventData mEvent)
    {
        if (mEvent == null)
            return false;
        return mEvent.iSourcePlayerID <= 6;
    }

    /// <summary>
    /// During a skipped battle, effects go to the task level UI's node instead of the fight form,
    /// which may not be shown then.
    /// </summary>
    public GameObject GetEffectPos()
    {
        if (BattleManager.GetInst().m_bIsSkipBattle)
        {
            return FightManager.GetInst().GetUITaskLev().GetEffectNode();
        }

        return FightManager.GetInst().GetFightForm().GetEffectNode();
    }

    /// <summary>
    /// Converts a player id to a slot in its side's queue: red ids start at 1 and blue ids at 7, so
    /// source 3 gives red slot 2 and source 9 gives blue slot 2.
    /// </summary>
    public int GetAttackProfession(FightEvent.FightEventData mEvent)
    {
        if (IsRedToBlue(mEvent))
        {
            // Red attacker, so the slot is the source id minus 1.
            return BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red,
                mEvent.iSourcePlayerID - 1);
        }
        // The attacker here is blue, so the index comes from iSourcePlayerID.
        return BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue,
            mEvent.iSourcePlayerID - 7);
    }

    /// <summary>
    /// The side comes from the source id but the slot from the target id; a red-to-blue event with
    /// target 8 reads blue slot 1.
    /// </summary>
    public int GetDefendeProfession(FightEvent.FightEventData mEvent)
    {
        if (IsRedToBlue(mEvent))
        {
            return BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue,
                mEvent.iTargetPlayerID - 7);
        }
        return BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red,
                       mEvent.iTargetPlayerID - 1);
    }

    /// <summary>
    /// Global effect speed scale kept by FightEffectManager.
    /// </summary>
    public float GetEffectSpeed()
    {
        return FightEffectManager.GetInst().FightEffectSpeedScale;
    }

    /// <summary>
    /// These offsets and positions are the copies taken in Init, so later changes on FightManager
    /// are not seen until Init runs again.
    /// </summary>
    public Vector3 GetAttackMoveOffset(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mRedMoveOffect : mBlueMoveOffect;
    }

    public Vector3 GetDefendeMoveOffset(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mBlueMoveOffect : mRedMoveOffect;
    }

    public Vector3 GetAttackTargetPos(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mRedTargetPos : mBlueTargetPos;
    }

    public Vector3 GetDefendeTargetPos(FightEvent.FightEventData mEvent)
    {
        return IsRedToBlue(mEvent) ? mBlueTargetPos : mRedTargetPos;
    }

	/// <summary>
	/// Reads the form from FightManager on each call rather than caching it like Init does.
	/// </summary>
	public UIPopupFightForm GetFightForm()
	{
		return FightManager.GetInst().GetFightForm();
	}

    public Assets.Script.Controls.NewUICode.Fight.UIFightSpeed GetFightSpeed()
    {
        return GetFightForm().GetFightSpeed();
    }
}
/// <summary>
/// Singleton front end for playing effects: each public method picks a HanldeType, builds the
/// argument list its player expects, and starts it with an optional wait and done callback.
/// </summary>
public class HandleMgr
{
    protected static HandleMgr sHandleMgr = new HandleMgr();
    public static HandleMgr getInstance()
    {
        return sHandleMgr;
    }

    /// <summary>
    /// Only forwards to HandleHelp so its side data is cached before any effect asks for it.
    /// </summary>
    public void Init()
    {
        HandleHelp.getInstance().Init();
    }

    /// <summary>
    /// Any exception from the factory, including an unknown type, is logged and turned into a null
    /// result rather than passed to the caller.
    /// </summary>
    protected PlayBase FindPlayBase(int nPlayIndex)
    {
        try
        {
            PlayBase mTemp = HandleFactory.CreatePlayObject((HanldeType)nPlayIndex);
            return mTemp;
        }
        catch (Exception e)
        {
            UIDebug.LogUI("创建播放事件失败" + e.ToString());
        }
        return null;
    }

    protected PlayBase FindAndCheckPlayEffect(HanldeType nPlayType, PlayBase.Delegate_PlayDone mPlayDone)
    {
        return FindAndCheckPlayEffect((int)nPlayType, mPlayDone);
    }
    /// <summary>
    /// On failure this invokes the done callback itself and returns null, so callers only call
    /// DoPlay when a player exists and chains waiting on that callback still go on.
    /// </summary>
    protected PlayBase FindAndCheckPlayEffect(int nPlayIndex, PlayBase.Delegate_PlayDone mPlayDone)
    {
        PlayBase mTemp = FindPlayBase(nPlayIndex);
        if (mTemp == null)
        {
            if (mPlayDone != null)
                mPlayDone.Invoke();
            return null;
        }
        return mTemp;
    }
    /// <summary>
    /// The event's skill id is used directly as the HanldeType value, so each skill id must match a
    /// handle type known to the factory.
    /// </summary>
    public void PlaySkill(FightEvent.FightEventData mEvent,
      PlayBase.Delegate_PlayDone mPlayDone)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(mEvent.iSkillID, mPlayDone);
        if (mTemp != null)
        {
            mTemp.DoPlay(mEvent, null, mPlayDone);
        }
    }

    /// <summary>
    /// Duration-based move; list order is object, start, end, duration, and the matching player
    /// reads it by those indexes.
    /// </summary>
    public void MoveObject(GameObject mObj, Vector3 mStartPos, Vector3 mEndPos, float fDuration, float fWaitTime = 0,
       PlayBase.Delegate_PlayStart mPlayStart = null,
       PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_MoveObject, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(mStartPos);
        list.Add(mEndPos);
        list.Add(fDuration);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, mPlayStart, mPlayDone, fWaitTime, list);
        }
    }

   /// <summary>
   /// Speed-based move under HT_ChangeMoveObject; the list carries start speed and added speed in
   /// place of a duration.
   /// </summary>
   public void MoveObject(GameObject mObj, Vector3 mStartPos, Vector3 mEndPos, float fInitSpeed, float fAddSpeed , float fWaitTime = 0,
      PlayBase.Delegate_PlayStart mPlayStart = null,
      PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_ChangeMoveObject, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(mStartPos);
        list.Add(mEndPos);
        list.Add(fInitSpeed);
        list.Add(fAddSpeed);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, mPlayStart, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// List order is object, start scale, end scale, duration; no start callback is passed.
    /// </summary>
    public void ScaleObject(GameObject mObj, Vector3 mStartScale, Vector3 mEndScale, float fDuration, float fWaitTime = 0, PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_ScaleObject, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(mStartScale);
        list.Add(mEndScale);
        list.Add(fDuration);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// List order is object, effect name, duration, cache flag, resource use.
    /// </summary>
    public void OnlyEffect(GameObject mObj, string sName, float fDuration, bool bUseCache = false, ResUse use = ResUse.EmNormal,
    float fWaitTime = 0,
       PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_OnlyEffect, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(sName);
        list.Add(fDuration);
        list.Add(bUseCache);
        list.Add(use);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// List order is object, job, side flag; PlayAttackProcess reads them back at indexes 0, 1 and
    /// 2.
    /// </summary>
    public void AttackProcess(GameObject mObj, int nJob, bool bRtoB, float fWaitTime = 0, PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_AttackProcess, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(nJob);
        list.Add(bRtoB);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }

    //攻击开始
    public void NormalAttackBegin(FightEvent.FightEventData eventData, GameObject mObj, int nJob, bool bRedToBule, float fWaitTime = 0,
        PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        // Passes the event as well as the list of object, job and side flag.
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_BeginNormalAttack, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(nJob);
        list.Add(bRedToBule);
        if (mTemp != null)
        {
            mTemp.DoPlay(eventData, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// Same as the normal attack start but adds the attack offset at index 1, shifting job and side
    /// flag to 2 and 3.
    /// </summary>
    public void SkillAttackBegin(FightEvent.FightEventData eventData, GameObject mObj, Vector3 nAttackOffset,
        int nJob, bool bRedToBule, float fWaitTime,
       PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_BeginSkillAttack, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(nAttackOffset);
        list.Add(nJob);
        list.Add(bRedToBule);
        if (mTemp != null)
        {
            mTemp.DoPlay(eventData, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// List order is object, number value, number style name, play speed; the speed defaults to 10.
    /// </summary>
    public void JumpWord(GameObject mObj, int nValue, string sNumberName, float fPlaySpeed = 10, float fWaitTime = 0,
        PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_JumpWord, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(nValue);
        list.Add(sNumberName);
        list.Add(fPlaySpeed);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// The wait is sent inside the list, not as the DoPlay delay, so the player measures it itself.
    /// </summary>
    public void WaitTimes(float fWaitTime, PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_WaitTime, mPlayDone);
        List<object> list = new List<object>();
        list.Add(fWaitTime);
        if (mTemp != null)
        {
            // A zero delay here keeps the wait from being counted twice.
            mTemp.DoPlay(null, null, mPlayDone, 0, list);
        }
    }
    /// <summary>
    /// List order is object, start colour, end colour, duration.
    /// </summary>
    public void ColorChange(GameObject mObj, Color mStartColor, Color mEndColor, float fDuration, float fWaitTime = 0, PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_ColorChange, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(mStartColor);
        list.Add(mEndColor);
        list.Add(fDuration);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// The counter, rebound and damage-reduction players take only the event and build no list;
    /// PlayAttackEnd chains them.
    /// </summary>
    public void FanJi(FightEvent.FightEventData mEvent, float fWaitTime = 0,
       PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_FanJi, mPlayDone);
        if (mTemp != null)
        {
            mTemp.DoPlay(mEvent, null, mPlayDone, fWaitTime, null);
        }
    }
    public void FanTan(FightEvent.FightEventData mEvent, float fWaitTime = 0,
       PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_FanTan, mPlayDone);
        if (mTemp != null)
        {
            mTemp.DoPlay(mEvent, null, mPlayDone, fWaitTime, null);
        }
    }
    public void FanShang(FightEvent.FightEventData mEvent, float fWaitTime = 0,
       PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_FanShang, mPlayDone);
        if (mTemp != null)
        {
            mTemp.DoPlay(mEvent, null, mPlayDone, fWaitTime, null);
        }
    }
    /// <summary>
    /// Runs the attack-end sequence handled by PlayAttackEnd.
    /// </summary>
    public void AttackEnd(FightEvent.FightEventData mEvent, float fWaitTime = 0,
      PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_AttackEnd, mPlayDone);
        if (mTemp != null)
        {
            mTemp.DoPlay(mEvent, null, mPlayDone, fWaitTime, null);
        }
    }
     /// <summary>
     /// The only argument is the side flag.
     /// </summary>
     public void SpeedPosToZero( bool bRed, float fWaitTime = 0,
      PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_SpeedPosToZero, mPlayDone);
        List<object> list = new List<object>();
        list.Add(bRed);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
      /// <summary>
      /// List order is object, start alpha, end alpha, duration, hide flag; PlayAlphaObject reads
      /// indexes 0 to 4.
      /// </summary>
      public void AlphaObject(GameObject mObj, float fStartAlpha, float fEndAlpha, float fDuration, bool bHideOnFinish = false ,
         float fWaitTime = 0,
         PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_AlphaObject, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(fStartAlpha);
        list.Add(fEndAlpha);
        list.Add(fDuration);
          list.Add(bHideOnFinish);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// List order is object, axis, angle, duration.
    /// </summary>
    public void RatoteObject(GameObject mObj, Vector3 mAxis, float fAngle, float fDuration, float fWaitTime = 0,
         PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_RotateObject, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(mAxis);
        list.Add(fAngle);
        list.Add(fDuration);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }

    /// <summary>
    /// Add, update and delete buff requests all send the buff event at index 0 and its effect info
    /// at index 1.
    /// </summary>
    public void AddBuffEffect(FightEvent.SmallEvent.BuffEvent mBuffEvent, BuffEffectInfo mBuffInfo,
    float fWaitTime = 0,
      PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_AddBuffEffect, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mBuffEvent);
        list.Add(mBuffInfo);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }

    public void UpdateBuffEffect(FightEvent.SmallEvent.BuffEvent mBuffEvent,BuffEffectInfo mBuffInfo,
    float fWaitTime = 0,
     PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_UpdateBuffEffect, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mBuffEvent);
        list.Add(mBuffInfo);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
    public void DelBuffEffect(FightEvent.SmallEvent.BuffEvent mBuffEvent, BuffEffectInfo mBuffInfo,
    float fWaitTime = 0,
     PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_DelBuffEffect, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mBuffEvent);
        list.Add(mBuffInfo);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }

    /// <summary>
    /// List layout is the action, then a count, then that many buff events, so a player can read
    /// the events after the count.
    /// </summary>
    public void CheckBuff(Assets.Script.Effect.Fight.FightEnum.BufferAction mBuffAction, List<FightEvent.SmallEvent.BuffEvent> mEventList,
       float fWaitTime = 0,
       PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_CheckBuff, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mBuffAction);
        // A null event list gives a count of 0 and no events.
        int nCount = mEventList != null ? mEventList.Count : 0;
        list.Add(nCount);
        if (mEventList != null)
        {
            foreach (FightEvent.SmallEvent.BuffEvent mBuffEvent in mEventList)
            {
                list.Add(mBuffEvent);
            }
        }
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }

    /// <summary>
    /// The only argument is the side flag.
    /// </summary>
    public void MpNeedle(bool bRed, float fWaitTime = 0,
         PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_Needle, mPlayDone);
        List<object> list = new List<object>();
        list.Add(bRed);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }
    /// <summary>
    /// List order is shake size, duration, shake type.
    /// </summary>
    public void ShakeEffect(float fShakeSize, float fDuration, int nShakeType, float fWaitTime = 0,
      PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_ShakeEffect, mPlayDone);
        List<object> list = new List<object>();
        list.Add(fShakeSize);
        list.Add(fDuration);
        list.Add(nShakeType);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }

    /// <summary>
    /// List order is object, effect name, duration, flip flag, cache flag, resource use.
    /// </summary>
    public void TextureAni(GameObject mObj, string sEffectName, float fDuration, bool bOverturn = false, bool bUseCache = false, ResUse use = ResUse.EmNormal,
    float fWaitTime = 0,
        PlayBase.Delegate_PlayDone mPlayDone = null)
    {
        PlayBase mTemp = FindAndCheckPlayEffect(HanldeType.HT_TextureAni, mPlayDone);
        List<object> list = new List<object>();
        list.Add(mObj);
        list.Add(sEffectName);
        list.Add(fDuration);
        list.Add(bOverturn);
        list.Add(bUseCache);
        list.Add(use);
        if (mTemp != null)
        {
            mTemp.DoPlay(null, null, mPlayDone, fWaitTime, list);
        }
    }


}

/// <summary>
/// Player for a buff being added, working on the buff event and effect info set up by
/// PlayBuffEffect.
/// </summary>
public class PlayAddBuffEffect : PlayBuffEffect
{
    public PlayAddBuffEffect()
    {
    }

    /// <summary>
    /// Plays the add-trigger skill first, then optional shake, then stat update, icons and the add
    /// effect.
    /// </summary>
    protected override void PlayEffect()
    {
        HanldeBuffTriggerEffect(mEffectInfo.nAddSkillId);
        if (mEffectInfo.bAddShake)
        {
            // Fixed shake of size 10 for 0.1 seconds with type 5, started without waiting for it.
            HandleMgr.getInstance().ShakeEffect(10.0f, 0.1f, 5);
        }

        UIDebug.LogError("添加Buff:" + mEffectInfo.sName + "\t Id:" + mEffectInfo.id);

        // Reports the buff value for the target to FightManager as the effect info's effect type.
        FightManager.GetInst().OnEffectChanged(mBuffEvent.nTargetId, mBuffEvent.nValue,
         (Assets.Script.Effect.Fight.FightEnum.EffectType)mEffectInfo.effectType);

        //add buff
        if (mEffectInfo.sIcon.Length != 0)
        {
            BuffManager.getInstance().addBuff(mBuffEvent.nTargetId, mBuffEvent.nBuffId);
            // Targets up to 6 go on the red icon bar; others go on the blue bar, except in boss
            // battles where no blue icons are refreshed though the buff is still registered.
            if (mBuffEvent.nTargetId <= 6)
            {
                FightManager.GetInst().GetFightForm().GetRedBuff().refBuffIcon(BuffManager.getInstance().getBuffIconList(mBuffEvent.nTargetId));
            }
            else if (BattleManager.GetInst().GetBattleReason() != Assets.Script.Common.BattleReason.Battle_ForBoss)
                FightManager.GetInst().GetFightForm().GetBlueBuff().refBuffIcon(BuffManager.getInstance().getBuffIconList(mBuffEvent.nTargetId));
        }
        // The add effect plays on the target player for fAddTime; the flag passed is the inverse
        // of isContinue.
        PlayEffect(GetTargetPlayer(), mEffectInfo.sAddEffect, mEffectInfo.fAddTime, !mEffectInfo.isContinue, mEffectInfo.addTFdel, mEffectInfo.nAddWord);
    }
}
/// <summary>
/// Player that fades an object's alpha and can hide it when the fade ends at zero.
/// </summary>
public class PlayAlphaObject : PlayBase
{
    private GameObject mTargetObject = null;
    private float fStartAlpha;
    private float fEndAlpha;
    private float fDuration;
    private bool bHideOnStop;

    public PlayAlphaObject()
    {
    }
    /// <summary>
    /// Reads the list in the order built by HandleMgr.AlphaObject.
    /// </summary>
    protected override void PrePlayHandle()
    {
        mTargetObject = GetParam<GameObject>(0);
        fStartAlpha = GetParam<float>(1);
        fEndAlpha = GetParam<float>(2);
        fDuration = GetParam<float>(3);
        bHideOnStop = GetParam<bool>(4);
    }
    /// <summary>
    /// Entries 2 to 5 of the dictionary are the FET_Alpha effect's settings, set here as start,
    /// end, rate and a zero entry.
    /// </summary>
    protected override void PlayEffect()
    {
        Dictionary<byte, object> mList = new Dictionary<byte, object>();
        mList[2] = fStartAlpha;
        mList[3] = fEndAlpha;
        // Rate is alpha change per second: fading 1 to 0 over 0.5 seconds gives 2.
        mList[4] = (Math.Abs(fEndAlpha - fStartAlpha)) / fDuration;
        mList[5] = 0f;

        FightEffectBase mEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha,
            mTargetObject, mList, true, true);
        // Completion comes from a separate wait of the same duration, not from the alpha effect's
        // own event.
        HandleMgr.getInstance().WaitTimes(fDuration, OnEffectDone);
    }
    /// <summary>
    /// Runs when the wait ends; it hides the object only if asked to and the fade ends at exactly
    /// 0, then finishes the player.
    /// </summary>
    protected void OnEffectDone()
    {
        if (bHideOnStop && fEndAlpha == 0)
        {
            UIDebug.Log("AlphaOject is zero", UIDebugLogType.Debug);
            mTargetObject.SetActive(false);
        }
        OnEffectDone(0);
    }
}
/// <summary>
/// Player that runs the follow-up effects at the end of an attack in a fixed order: rebound, then
/// damage reduction, then counterattack, then done.
/// </summary>
public class PlayAttackEnd : PlayBase
{
    public PlayAttackEnd()
    {
    }
    protected override void PrePlayHandle()
    {
    }
    /// <summary>
    /// A null event ends the player at once; otherwise the chain starts with rebound.
    /// </summary>
    protected override void PlayEffect()
    {
        FightEvent.FightEventAttackNormal mNormalEvent = (FightEvent.FightEventAttackNormal)(object)mEvent;
        if (mNormalEvent == null)
        {
            OnEffectDone(0);
            return;
        }
        // Each step either plays its effect with the next step as the done callback, or, when its
        // value is 0, calls the next step straight away.
        PlayFanTan();
    }
    //返击
    protected void PlayFanJi()
    {
        FightEvent.FightEventAttackNormal mNormalEvent = (FightEvent.FightEventAttackNormal)(object)mEvent;

        if (mNormalEvent.nFanJiValue == 0)
        {
            OnWaitEnd();
            return;
        }
        // Counterattack is the last step, so both of its paths end in OnWaitEnd.
        HandleMgr.getInstance().FanJi(mEvent, 0, OnWaitEnd);
    }
    //反弹
    protected void PlayFanTan()
    {
        FightEvent.FightEventAttackNormal mNormalEvent = (FightEvent.FightEventAttackNormal)(object)mEvent;

        if (mNormalEvent.nFanTanValue == 0)
        {
            PlayFanShange();
            return;
        }
        // With a rebound value of 0, the damage-reduction step runs right away instead of waiting.
        HandleMgr.getInstance().FanTan(mEvent, 0, PlayFanShange);
    }
    //免伤
    protected void PlayFanShange()
    {
        FightEvent.FightEventAttackNormal mNormalEvent = (FightEvent.FightEventAttackNormal)(object)mEvent;

        if (mNormalEvent.nFanShangValue == 0)
        {
            PlayFanJi();
            return;
        }
        // Damage reduction hands off to the counterattack step, whether it plays or is skipped.
        HandleMgr.getInstance().FanShang(mEvent, 0, PlayFanJi);
    }
    protected void OnWaitEnd()
    {
        OnEffectDone(0);
    }
    /// <summary>
    /// Only defers to the base completion.
    /// </summary>
    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }
}
/// <summary>
/// Player for the hit effect of a normal attack, choosing a texture animation by the attacker's
/// profession.
/// </summary>
public class PlayAttackProcess : PlayBase
{
    protected float fWaitTime = 0f;
    protected GameObject mEffectPos = null;
    protected string sEffectName1;
    protected string sEffectName2;

    /// <summary>
    /// Play time of the chosen animation; it is set only for the four known professions.
    /// </summary>
    private float mPlayTime;
    private bool bRtoB;

    #region 播放职业特效
    //兵种
    public static string mAttackProgressEffect_BuBing =  "Effect/TX_JN_hit_bubing04";
    //骑兵
    public static string mAttackProgressEffect_QiBing = "Effect/TX_JN_hit_qibing";
    //弓兵
    public static string  mAttackProgressEffect_GongBing = "Effect/TX_JN_hit_gongjian";
    //谋士
    public static string  mAttackProgressEffect_MouShi1 = "Effect/TX_JN_hit_huoqiu";
    #endregion

    public PlayAttackProcess()
    {
    }
    /// <summary>
    /// The side flag is read before the job even though it sits at index 2, because initJob needs
    /// only the job.
    /// </summary>
    protected override void PrePlayHandle()
    {
        mEffectPos = GetParam<GameObject>(0);
        bRtoB = GetParam<bool>(2);
        initJob(GetParam<int>(1));
    }
    /// <summary>
    /// Builds texture-animation settings in dictionary entries 2 to 7 and finishes when that effect
    /// reports done.
    /// </summary>
    protected override void PlayEffect()
    {

        Dictionary<byte, object> mList = new Dictionary<byte, object>();
        FightEffectBase mEffect = null;
        // With an empty effect name no effect is added, and the player completes at once below.
        if (sEffectName1.Length != 0)
        {
            GameObject mObj = UIHelper.GetChildByName(mEffectPos, "frameAni");
            mList[2] = mObj;
            mList[3] = sEffectName1;
            mList[4] = mPlayTime;
            // The animation is flipped when the attack goes blue to red.
            mList[5] = !bRtoB;
            mList[6] = true;
            mList[7] = ResUse.EmFight_NormalAttack;
            mEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_TextureAni
                , mEffectPos, mList, true, true);
        }

        // When the effect exists, completion waits for its done event; otherwise the player ends
        // at once with hash 0.
        if (mEffect != null)
        {
            mEffect.EvnFightEffectDone += OnEffectDone;
        }
        else
        {
            OnEffectDone(0);
        }
    }
    protected override void OnEffectDone(int hashCode)
    {
        base.OnEffectDone(hashCode);
    }

    /// <summary>
    /// Maps a profession value to the effect path and play time; the second name is always set to
    /// empty.
    /// </summary>
    private void initJob(int job)
    {
        switch (job)
        {
            case (int)HeroBean.ProfessionType.PT_Fighter:
                sEffectName1 = mAttackProgressEffect_QiBing;
                sEffectName2 = string.Empty;
                mPlayTime = 0.8f;
                break;
            case (int)HeroBean.ProfessionType.PT_Tanker://坦克
                sEffectName1 = mAttackProgressEffect_BuBing;
                sEffectName2 = string.Empty;
                mPlayTime = 0.8f;
                break;
            case (int)HeroBean.ProfessionType.PT_Caster:
                sEffectName1 = mAttackProgressEffect_MouShi1;
                sEffectName2 = string.Empty;
                mPlayTime = 0.8f;
                break;
            case (int)HeroBean.ProfessionType.PT_Ranger:
                sEffectName1 = mAttackProgressEffect_GongBing;
                sEffectName2 = string.Empty;
                mPlayTime = 0.8f;
                break;
            // Unknown jobs fall back to the infantry effect but leave mPlayTime as it was, which
            // is 0 on a new instance.
            default:
                sEffectName1 = mAttackProgressEffect_BuBing;
                sEffectName2 = string.Empty;
                break;
        }
        
    }

    /// <summary>
    /// 取得职业的特效
    /// </summary>
    /// <param name="nJob"></param>
    /// <returns></returns>
  public   static string GetJobEffectName(int nJob)
    {
        // Same mapping as initJob, except an unknown job returns an empty string here rather than
        // the infantry effect.
        switch (nJob)
        {
            case (int)HeroBean.ProfessionType.PT_Fighter:
                return mAttackProgressEffect_QiBing ;
            case (int)HeroBean.ProfessionType.PT_Tanker://坦克
                return mAttackProgressEffect_BuBing;
            case (int)HeroBean.ProfessionType.PT_Caster:
                return mAttackProgressEffect_MouShi1;
            case (int)HeroBean.ProfessionType.PT_Ranger:
                return mAttackProgressEffect_GongBing;
            default:
                return string.Empty;
        }

    }
}
