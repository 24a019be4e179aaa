/*
 * Provides the shared lifecycle for one fight playback step. DoPlay stores the event, callbacks
 * and parameters, runs PrePlayHandle, and then calls PlayEffect either at once or after a wait
 * effect. Subclasses read their inputs through GetParam in PrePlayHandle and end the step through
 * OnEffectDone, which fires the stored done callback. The helper getters all query the HandleHelp
 * singleton with the stored event, so they only give meaningful results after DoPlay has set it.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Controls.NewUICode.Fight;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using UnityEngine;

public class PlayBase
{
    /// <summary>
    /// Set by DoPlay before any hook runs; the getters below pass it to HandleHelp.
    /// </summary>
    protected FightEventData mEvent;
    /// <summary>
    /// Positional inputs for subclasses; DoPlay appends the caller's list here, and GetParam reads
    /// it by index.
    /// </summary>
    protected List<object> mParams = new List<object>();

    public PlayBase() { }

    protected event Delegate_PlayDone mPlayDone;
    protected event Delegate_PlayStart mPlayStart;

    /************************************************************************/
    /*   注册回调函数                                                       */
    /************************************************************************/

    protected void RegisterDone(Delegate_PlayDone mPlayDone)
    {
        // Assignment replaces any done callback set earlier, including the one DoPlay stored.
        this.mPlayDone = mPlayDone;
    }

    protected void PlayEnd()
    {
        if (mPlayDone != null) mPlayDone();
    }

    /************************************************************************/
    /*   可重载函数                                                         */
    /************************************************************************/
    protected virtual void OnEffectDone(int hashCode)
    {
        // The hash code is ignored, so this method can be subscribed straight to an effect's done
        // event.
        PlayEnd();
    }

    /** 取得一个参数. */
    protected T GetParam<T>(int nIndex)
    {
        try
        {
            // An index outside the list, a null entry or an entry of another type all yield
            // default(T); for example, GetParam<int>(5) on a two-entry list returns 0, and
            // GetParam<Vector3> on a string entry returns Vector3.zero.
            if (nIndex < 0 || nIndex >= mParams.Count) return default(T);

            object curObj = mParams[nIndex];
            if (curObj == null || !(curObj is T)) return default(T);
            return (T)curObj;
        }
        catch (Exception e)
        {
            // Any exception is only logged, and the method then returns default(T).
            UIDebug.LogUI(e.ToString());
        }

        return default(T);
    }

    /************************************************************************/
    /*   播放动画接口                                                       */
    /************************************************************************/

    public void DoPlay(FightEventData mEvent, Delegate_PlayStart mPlayStart, Delegate_PlayDone mPlayDone, float fWaitTime = 0, List<object> mParams = null)
    {
        try
        {
            this.mEvent = mEvent;
            this.mPlayDone = mPlayDone;
            this.mPlayStart = mPlayStart;

            if (mParams != null)
            {
                // Entries are added after whatever the list already holds, so subclass indices
                // line up only when the list started empty.
                foreach (object param in mParams) this.mParams.Add(param);
            }
            // Inputs are parsed before any wait, so subclass fields are already set while the step
            // is still delayed.
            PrePlayHandle();

            // A zero or negative wait starts at once; a wait of 0.5 instead creates a wait effect
            // and defers both the start callback and PlayEffect to HandleEffectDone.
            if (fWaitTime <= 0)
            {
                if (this.mPlayStart != null) this.mPlayStart();
                PlayEffect();
            }
            else
            {
                HandleEffect(fWaitTime);
            }
        }
        catch (Exception e)
        {
            UIDebug.LogUI("DoPlay Erroe:" + e.ToString());
        }
    }

    protected void HandleEffect(float fWaitTime)
    {
        Dictionary<byte, object> fWaitParam = new Dictionary<byte, object>();
        fWaitParam.Add(2, fWaitTime);
        // The wait effect is placed at HandleHelp's general effect position and carries the wait
        // time in its parameter map.
        FightEffectBase fEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, HandleHelp.getInstance().GetEffectPos(), fWaitParam, true, true);
        fEffect.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(HandleEffectDone);
    }

    /// <summary>
    /// Runs when the wait effect finishes and repeats DoPlay's immediate path: the start callback
    /// first, then PlayEffect.
    /// </summary>
    protected void HandleEffectDone(int hashCode)
    {
        if (mPlayStart != null) mPlayStart();
        PlayEffect();
    }

    protected virtual void PrePlayHandle() { }

    /// <summary>
    /// Hook for the visible work; an override must eventually reach OnEffectDone or PlayEnd, or the
    /// done callback never fires.
    /// </summary>
    protected virtual void PlayEffect() { }
    
    /************************************************************************/
    /*   工具函数接口                                                       */
    /************************************************************************/

    protected bool IsRedToBlue()
    {
        return HandleHelp.getInstance().IsRedToBlue(mEvent);
    }

    protected GameObject GetAttacker()
    {
        return HandleHelp.getInstance().GetAttacker(mEvent);
    }

    protected GameObject GetDefender()
    {
        return HandleHelp.getInstance().GetDefender(mEvent);
    }

    protected GameObject GetAttackEffectPos()
    {
        return HandleHelp.getInstance().GetAttackEffectPos(mEvent);
    }

    protected GameObject GetDefendeEffectPos()
    {
        return HandleHelp.getInstance().GetDefendeEffectPos(mEvent);
    }

    protected int GetAttackProfession()
    {
        return HandleHelp.getInstance().GetAttackProfession(mEvent);
    }

    protected int GetDefendeProfession()
    {
        return HandleHelp.getInstance().GetDefendeProfession(mEvent);
    }

    public float GetEffectSpeed()
    {
        return HandleHelp.getInstance().GetEffectSpeed();
    }

    public UnityEngine.Vector3 GetAttackMoveOffset()
    {
        return HandleHelp.getInstance().GetAttackMoveOffset(mEvent);
    }

    public UnityEngine.Vector3 GetDefendeMoveOffset()
    {
        return HandleHelp.getInstance().GetDefendeMoveOffset(mEvent);
    }

    public UnityEngine.Vector3 GetAttackTargetPos()
    {
        return HandleHelp.getInstance().GetAttackTargetPos(mEvent);
    }

    public UnityEngine.Vector3 GetDefendeTargetPos()
    {
        return HandleHelp.getInstance().GetDefendeTargetPos(mEvent);
    }

    public UIPopupFightForm GetFightForm() { return HandleHelp.getInstance().GetFightForm(); }

    public UIFightSpeed GetFightSpeed() { return HandleHelp.getInstance().GetFightSpeed(); }

    public delegate void Delegate_PlayDone();

    public delegate void Delegate_PlayStart();
} 
