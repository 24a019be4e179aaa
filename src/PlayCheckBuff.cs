/*
 * Checks a batch of buff events against the current buff action and plays the matching add, update
 * or delete effects through HandleMgr. PrePlayHandle collects the events, and PlayEffect filters
 * each one by its action code and the effect info's positions. HandleBuff starts the effect and
 * marks the step as handled. If no effect was started, the step completes straight away; otherwise
 * completion comes from HandleMgr's callback.
 */
using System.Collections.Generic;
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightComponetNew;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using FightEnum = Assets.Script.Effect.Fight.FightEnum;

public class PlayCheckBuff : PlayBase
{
    protected FightEnum.BufferAction mBuffAction;
    protected List<BuffEvent> mEventList = new List<BuffEvent>();
    /// <summary>
    /// Reset at the start of each PlayEffect and set only by HandleBuff when it hands OnEffectDone
    /// to HandleMgr.
    /// </summary>
    private bool mHandled;
    
    public PlayCheckBuff() { }

    public delegate void Delegate_TestChangeBuffInfo(ref BuffEffectInfo info);
    /// <summary>
    /// Static, so one subscriber affects every instance; it may replace the info by reference,
    /// including with null, before the checks run.
    /// </summary>
    public static event Delegate_TestChangeBuffInfo mTestCallBack = null;

    /** 播放前处理. */
    protected override void PrePlayHandle()
    {
        mBuffAction = (FightEnum.BufferAction)this.GetParam<FightEnum.BufferAction>(0);
        // Parameter 1 holds the count and the buffs follow from index 2, so a count of 3 reads
        // indices 2, 3 and 4; null or wrongly typed entries are skipped.
        int nCount = this.GetParam<int>(1) + 2;
        for (int i = 2; i < nCount; ++i)
        {
            BuffEvent mBuff = (BuffEvent)this.GetParam<BuffEvent>(i);
            if (mBuff == null) continue;

            UIDebug.LogError("PrePlayHandle:::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::" + mBuff.nBuffId);
            
            mEventList.Add(mBuff);
        }
    }
    /** 播放Buff作用. */
    protected override void PlayEffect()
    {
        mHandled = false;

        foreach(BuffEvent mBuff in mEventList)
        {
            BuffEffectInfo kInfo = BuffManager.getInstance().GetBuffEffectInfo(mBuff.nBuffId);
            if (mTestCallBack != null) mTestCallBack(ref kInfo);
            if (kInfo != null)
            {
                // Action 1 plays only when the info's trigger position equals the current action,
                // and action 2 only when its update position does.
                if (mBuff.nBuffAction == 1 && kInfo.triggerPos == (int)mBuffAction)
                {
                    HandleBuff(mBuff, kInfo);
                }
                else if (mBuff.nBuffAction == 2 && kInfo.updatePos == (int)mBuffAction)
                {
                    if (kInfo.Type == "V_BUF_SPEEDEND")
                    {
                        bool bForce = true;
                        if (mBuff.nTargetId > 6) bForce = false;

						//查找准备头像移动的脚本
						List<ComponentBase> componentsList = FightSimulator.GetInstance().mArrayComponents;
						// Scans the fight components in order and stops at the first
						// PlayerHeadMoveBegin; the first PlayerHeadMove found before it is
						// flagged, with IsRed true for target ids up to 6. This branch never sets
						// mHandled.
						for (int i = 0; i < componentsList.Count; i++)
						{
							int nComponentType = (int)componentsList[i].GetComponentType;
							if (nComponentType == (int) FightComponentNew.COMPONENTTYPENEW.PlayerHeadMoveBegin)
							{
								break;
							}

							if (nComponentType == (int) FightComponentNew.COMPONENTTYPENEW.PlayerHeadMove)
							{
								PlayerHeadMove component = (PlayerHeadMove)componentsList[i];

								component.IsPlayeffect = true;
								component.IsRed = bForce;
								break;
							}
						}
                    }
                    else
                    {
                        HandleBuff(mBuff, kInfo);
                    }
                }
                else if (mBuff.nBuffAction == 3)
                {
                    // A V_FREEZE removal plays only during the hit action; every other type plays
                    // for any action.
                    if (kInfo.Type != "V_FREEZE")
                    {
                        HandleBuff(mBuff, kInfo);
                    }
                    else if (kInfo.Type == "V_FREEZE" && mBuffAction == FightEnum.BufferAction.BufferAction_Hit)
                    {
                        HandleBuff(mBuff, kInfo);
                    }
                }
            }
        }

        // Unless a buff registered a done callback, the step is done at once.
        if (!mHandled) OnEffectDone(0);
    }

    /** 播放动画结束回调. */
    protected void OnEffectDone()
    {
        // Parameterless form passed to HandleMgr as the completion callback; it forwards to the
        // shared done path.
        base.OnEffectDone(0);
    }

    /** Buff工作器. */
    protected void HandleBuff(BuffEvent buffEvent, BuffEffectInfo buffInfo)
    {
        if (buffEvent.nBuffAction == 1)
        {
            // Add and update play only if the info's name check passes. Otherwise no callback is
            // registered here, and PlayEffect fires the done callback unless another buff did.
            if (buffInfo.IsNameRight(BuffEffectInfo.BuffEffectType.TypeAdd)) { mHandled = true; HandleMgr.getInstance().AddBuffEffect(buffEvent, buffInfo, buffInfo.fAddWaitTime, OnEffectDone); }
        }
        else if (buffEvent.nBuffAction == 2)
        {
            if (buffInfo.IsNameRight(BuffEffectInfo.BuffEffectType.TypeUpdate)) { mHandled = true; HandleMgr.getInstance().UpdateBuffEffect(buffEvent, buffInfo, buffInfo.fUpdateWaitTime, OnEffectDone); }
        }
        else if (buffEvent.nBuffAction == 3)
        {
            mHandled = true;
            // Removal has no name check, so an action 3 buff always marks the step handled.
            HandleMgr.getInstance().DelBuffEffect(buffEvent, buffInfo, buffInfo.fDelWaitTime, OnEffectDone);
        }
    }
} 
