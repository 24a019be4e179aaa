/*
 * Shows the end-of-fight panel and ends the component after a timed sequence. CreateComponent
 * restores normal time scale and hides the skip button. It fills six slots of card portraits and
 * info for the red side and, except in boss battles, for the blue side. Outside boss battles it
 * plays the finish animation, whose key frames reveal per-round results, then chains two scaled
 * waits: after the first it shows the win or loss, and after the second it hides the panel and
 * calls ComponentDone. In boss battles it shows the success or failure object directly and waits
 * once before ending the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Effect.Fight;
using FightEvent = Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Controls.NewUICode.Fight;

public class FightFinish : ComponentBase
{
    private const string mFightFinishAni = "Fight/TX_SF_jiesuan";

    // Win Robot or Loser
    GameObject mObjectWinner;
    UIFightFinish mFightFinish;

    public FightFinish(FightEvent.FightEventData fd, GameObject testObject)
        :
            base(fd)
    {
        mObjectWinner = testObject;

        // The panel is fetched once here, so the fight form must already exist when the component
        // is constructed.
        mFightFinish = FightManager.GetInst().GetFightForm().GetFightFinishPanel();
    }

    public override void ActiveComponent()
    {
        Init();
    }

    /// <summary>
    /// Overrides the base Init without raising EvnComponentStart.
    /// </summary>
    public override void Init()
    {
        CreateComponent();
    }

    public override void CreateComponent()
    {
        base.CreateComponent();

        // Resets the game speed to 1 before the finish sequence is queued.
        Time.timeScale = (1);

        mComponentType = ComponentType.CT_FightFinish;

        ResourceManager.GetIns().StartLoadPreload(false);

		CloseMotionBar();

        FightManager.GetInst().GetFightForm().setRound(eventData.iRoundID);
        
        FightManager.GetInst().GetFightForm().GetFightSpeed().mClickSkipBtn.SetActive(false);
        FightManager.GetInst().GetFightForm().GetFightSpeed().SetCanShowSkipBtn(false);

        mFightFinish.initContent(eventData.bWin);

        // Six slots per side, indexed 0 to 5; blue slots are left untouched in boss battles.
        for (int i = 0; i < 6; ++i)
        {
            int a = BattleManager.GetInst().GetCurrentBattle().GetCardIconName(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, i);
            mFightFinish.setRedRoleTexture(i, a);

            int c = BattleManager.GetInst().GetCurrentBattle().GetCardCountryIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, i);
            int p = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red, i);
            mFightFinish.setRedRoleCardInfo(i, c, p);

            if (BattleManager.GetInst().GetBattleReason() != Assets.Script.Common.BattleReason.Battle_ForBoss)
            {
                int b = BattleManager.GetInst().GetCurrentBattle().GetCardIconName(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, i);
                mFightFinish.setBlueRoleTexture(i, b);

                c = BattleManager.GetInst().GetCurrentBattle().GetCardCountryIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, i);
                p = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, i);
                mFightFinish.setBlueRoleCardInfo(i, c, p);
            }
        }

        //判断是否是战阵赛 设置战阵结果 
        if (BattleManager.GetInst().GetBattleReason() != Assets.Script.Common.BattleReason.Battle_ForBoss)
        {
            mFightFinish.ShowObjects(true);
            // Three round results, indices 0 to 2, are passed to the animated result slots before
            // the animation starts.
            for (int i = 0; i < 3; i++)
            {
                mFightFinish.setZhenAniResult(i, BattleManager.GetInst().GetCurrentBattle().GetZhenResult(i));
            }

            // Begin Play Finish Ani
            Dictionary<byte, object> parame = new Dictionary<byte, object>();
            // Key 2 carries the animation name and key 5 the target object for the animation
            // effect.
            parame[2] = mFightFinishAni;
            parame[5] = mFightFinish.gameObject;

            // The returned effect is cast to AnimationEffect so its key frames can be routed to
            // OnKeyFrame.
            AnimationEffect aniEft = (AnimationEffect)FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Ani, mFightFinish.gameObject, parame, false, true);
            // Add Key Frame

            aniEft.registerKeyFrame(OnKeyFrame);
            PlayEffect();
        }
        else
        {
            // 封图动画 
            mFightFinish.ShowObjects(false);
            mFightFinish.mSucObj.SetActive(eventData.bWin);
            mFightFinish.mFaildObj.SetActive(!eventData.bWin);

            // 战结动画只播放一次
            Animation ani = mFightFinish.gameObject.GetComponent<Animation>();
            // Removes the finish clip from the panel's Animation, if both exist, so the
            // boss-battle layout does not run that animation.
            if (ani != null)
                if (ani.GetClip(mFightFinishAni) != null)
                    ani.RemoveClip(mFightFinishAni);

            // A single wait, scaled by the effect speed, before OnEffectDone ends the component.
            WaitEnd(2.5f);
        }

		AudioManger.GetIns().TurnOffFightAudio();

        // all is end.
        mFightFinish.gameObject.SetActive(true);
    }

	/// <summary>
	/// 动态模糊刚打开的时候 会影响封面图 效果会有些奇怪 所以
	/// 封面图关闭的时候把没有意义的时候就关闭
	/// </summary>
	protected void CloseMotionBar()
	{
		// Camera.current can be null outside camera rendering, so the camera and its MotionBlur
		// are both checked before disabling it.
		if (Camera.current && Camera.current.gameObject.GetComponent<MotionBlur>()) 
			Camera.current.gameObject.GetComponent<MotionBlur>().enabled = false;
	}

    private void PlayEffect()
    {
        // Any exception from resetting the top layer is swallowed, so the result wait below is
        // still queued.
        try {
            UIPopupFightForm form = FightManager.GetInst().GetFightForm();
            form.mFightTop.SetDefaultLayer();
        } 
        catch(System.Exception)
        {
        
        }


        Dictionary<byte, object> parame = new Dictionary<byte, object>();
        // The wait length is 1.5 times FightEffectSpeedScale; with a scale of 2 the parameter is
        // 3.
        parame[2] = 1.5f * FightEffectManager.GetInst().FightEffectSpeedScale;
        FightEffectBase eftBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mFightFinish.gameObject, parame, true, true);
        eftBase.EvnFightEffectDone += OnResultEffectDone;
    }

    /// <summary>
    /// Second step of the non-boss sequence: reveal win or loss, then wait 2.9 scaled before
    /// ending.
    /// </summary>
    private void OnResultEffectDone(int hashCode)
    {
        mFightFinish.setResult(eventData.bWin);
        WaitEnd(2.9f);
    }

    private void WaitEnd(float fWaitTime)
    {
        Dictionary<byte, object> parame = new Dictionary<byte, object>();
        parame[2] = fWaitTime * FightEffectManager.GetInst().FightEffectSpeedScale;
        FightEffectBase eftBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mFightFinish.gameObject, parame, true, true);
        eftBase.EvnFightEffectDone += OnEffectDone;
    }

    /// <summary>
    /// Last step of both sequences. It hides the panel and both result objects, then reports
    /// completion with this component's own hash code, not the wait effect's.
    /// </summary>
    private void OnEffectDone(int hashCode)
    {
        mFightFinish.gameObject.SetActive(false);
        mFightFinish.mSucObj.SetActive(false);
        mFightFinish.mFaildObj.SetActive(false);

        ComponentDone(mHashCode);
    }

    public void OnKeyFrame(AnimationEvent et)
    {
        // The key frame's intParameter is used as a 1-based slot, while GetZhenResult is 0-based:
        // a key frame with parameter 2 shows GetZhenResult(1).
        mFightFinish.setZhenResult(et.intParameter, BattleManager.GetInst().GetCurrentBattle().GetZhenResult(et.intParameter - 1));
    }
}
