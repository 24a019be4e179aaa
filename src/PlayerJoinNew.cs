/*
 * Plays a card's entry animation in a fight, then reports the component done. CreateComponent
 * builds a chain of FightEffectManager effects on the player object: two line-path legs, a
 * scale-up and a rotation, then a wait, a pop to 1.3, a second wait, and a shrink back to 1
 * alongside a final line-path move to the target. The effects are linked by registering one
 * effect's hash code on another's ET_OnBegin or ET_Update event. Handlers on their start and done
 * events toggle camera motion blur, spawn a particle, slide the side's mini board roles and update
 * MP. Completion runs from OnPlayerScaleSmallStop through MpCheck, a 0.5 second wait, OnEffectDone
 * and GoOnBattle.
 */
using UnityEngine;
using Assets.Script.Effect.Fight.FightEvent;
using System.Collections.Generic;

public class PlayerJoinNew : ComponentBase
{
    private GameObject mTargetPlayer;
    private GameObject mEffectPos;
    private Vector3 mMidPos = Vector3.zero;
    private Vector3 mTargetPos = Vector3.zero;
    private Vector3 mInitPos = Vector3.zero;
    private FightEffectData mEffectData = new FightEffectData();

    public PlayerJoinNew(FightEventData fd, GameObject player, Vector3 midPos, Vector3 initPos, Vector3 targetPos, int iTag,GameObject effectPos)
        : base(fd)
    {
        mTargetPlayer = player;
        mMidPos = midPos;
        mInitPos = initPos;
        mTargetPos = targetPos;
        SetTagCode(iTag);
        mEffectPos = effectPos;

        // Every child under the player is switched on before any effect is built, so children left
        // inactive show again for the entry.
        List<GameObject> childs = UIHelper.GetAllChildren(mTargetPlayer);
        foreach( GameObject child in childs )
        {
            child.SetActive(true);
        }
    }
    /// <summary>
    /// Board-slot positions and scale used by OnPlayerMoveToTarget. The role in focus ends at
    /// mMoveInPos (x = -128) at scale 1, and the other role ends at mMoveOutPos (x = -110), shrunk
    /// to mOutScale.
    /// </summary>
    public static Vector3 mStartPos = new Vector3(-120, 0, 0);
    public static Vector3 mMoveInPos = new Vector3(-128, 0, 0);
    public static Vector3 mMoveOutPos = new Vector3(-110, 0, 0);
    public static Vector3 mOutScale = new Vector3(0.95f, 0.95f, 0.95f);
    public override void CreateComponent()
    {
        mComponentType = ComponentType.CT_PlayerJoin;
        base.CreateComponent();
        // The round display is only updated when the component was built with event data.
        if (eventData != null )
        {
            FightManager.GetInst().GetFightForm().setRound(eventData.iRoundID);
        }
        SetPlayerVisible();
        SetPlayerAlpha();
        PlaySound();

        Dictionary<byte, object> argDic = new Dictionary<byte, object>();

        //第一段：曲线划入
        argDic.Clear();

        Vector3 mMidPos2 = mMidPos;
        Vector3 mInitPos2 = mInitPos;
        Vector3 v122 = Vector3.zero;
        // The turning point overshoots the middle position. Its x lies seven times the init-to-mid
        // distance from init, and its y is halfway between the two. With init (0, 0) and mid (10,
        // 4) it is (70, 2), so the card swings past mid and comes back to it on the second leg.
        v122.x = mInitPos2.x + (mMidPos2.x - mInitPos2.x) * 7;
        v122.y = (mInitPos2.y + mMidPos2.y) / 2;

        argDic[2] = mInitPos2;
        argDic[3] = v122;
        argDic[7] = true;
        argDic[9] = false;
        argDic[8] = 0.325f;

        FightEffectBase linepathEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetPlayer, argDic, true);

        argDic[2] = v122;
        argDic[3] = mMidPos2 ;
        argDic[7] = true;
        argDic[9] = false;
        argDic[8] = 0.325f;

        FightEffectBase linepathEffect2 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetPlayer, argDic, false);

        // The second leg is registered on the first leg's ET_OnBegin event by hash code. The wait
        // that opens the fourth phase is hooked to the second leg the same way further down.
        linepathEffect.RegisterEvent((int)EventType.ET_OnBegin, linepathEffect2.HashCode);
        
        
        // Motion blur is switched on directly rather than from an effect event. OnPlayerScaleStop
        // on the second leg's done event switches it off, and OnClearRes does the same if the
        // component is cleared first.
        OnPlayerMoveStart(0);
        linepathEffect2.EvnFightEffectDone += OnPlayerScaleStop;
        // OnPlayerMoveStop only walks the player's children and changes nothing.
        linepathEffect2.EvnFightEffectDone += OnPlayerMoveStop;

        //第二段：缩放
        Dictionary<byte, object> scaleArgDic = new Dictionary<byte, object>();
        // mEffectData goes to both the scale-in and the rotate effect at key 0, so the two share
        // one FightEffectData object. BezierEffectLerpPosUpdate writes into its FloatData.
        scaleArgDic[0] = mEffectData;
        scaleArgDic[2] = new Vector3(0.0f, 0.0f, 0.0f);
        scaleArgDic[3] = new Vector3(1.0f, 1.0f, 1.0f);
        scaleArgDic[8] = 1.0f;
        scaleArgDic[5] = 1;
        scaleArgDic[6] = 0.65f;
        FightEffectBase scaleEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mTargetPlayer, scaleArgDic, true);

        //第三段：旋转
        Dictionary<byte, object> rotateArgDic = new Dictionary<byte, object>();
        rotateArgDic[0] = mEffectData;
        rotateArgDic[6] = new Vector3(0.0f, 1.0f, 0.0f);
        rotateArgDic[7] = true;
        rotateArgDic[5] = false;
        rotateArgDic[3] = 720f;
        rotateArgDic[9] = 1.0f;
        rotateArgDic[2] = 0.65f;
        FightEffectBase rotateEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Rotate, mTargetPlayer, rotateArgDic, true);


        //第四段：停0.2秒，机缩放到1.3倍，然后再缩放到1倍,最后是曲线移动到目的地
        Dictionary<byte, object> waitArgDic = new Dictionary<byte, object>();
        waitArgDic[2] = 0.2f;
        // Like every effect in this phase, the wait is added with false as its last argument and
        // is linked to linepathEffect2's ET_OnBegin below.
        FightEffectBase WaitEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayer, waitArgDic, false);

        linepathEffect2.RegisterEvent((int)EventType.ET_OnBegin, WaitEffect.HashCode);

        // Besides turning blur off, the end of the second leg spawns the particle effect at
        // mEffectPos.
        linepathEffect2.EvnFightEffectDone += PlayChuPaiEffect;

        Dictionary<byte, object> scaleArgDic2 = new Dictionary<byte, object>();
        scaleArgDic2[2] = new Vector3(1.0f, 1.0f, 1.0f);
        scaleArgDic2[3] = new Vector3(1.3f, 1.3f, 1.3f);
        scaleArgDic2[5] = 1;
        scaleArgDic2[6] = 0.15f;
        FightEffectBase scaleEffect2 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mTargetPlayer, scaleArgDic2, false);
        // OnPlayerScaleStop only sets enabled to false, so calling it here after the second leg
        // already did leaves blur off.
        scaleEffect2.EvnFightEffectDone += OnPlayerScaleStop;
        // Each step of this phase hangs on the previous effect's ET_Update event. WaitEffect
        // drives scaleEffect2, which drives WaitEffect2, which drives scaleEffect3 and
        // linepathEffect3 together.
        WaitEffect.RegisterEvent((int)EventType.ET_Update, scaleEffect2.HashCode);

        Dictionary<byte, object> waitArgDic2 = new Dictionary<byte, object>();
        waitArgDic2[2] = 0.2f;
        FightEffectBase WaitEffect2 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayer, waitArgDic2, false);
        scaleEffect2.RegisterEvent((int)EventType.ET_Update, WaitEffect2.HashCode);


        Dictionary<byte, object> scaleArgDic3 = new Dictionary<byte, object>();
        scaleArgDic3[2] = new Vector3(1.3f, 1.3f, 1.3f);
        scaleArgDic3[3] = new Vector3(1.0f, 1.0f, 1.0f);
        scaleArgDic3[5] = 1;
        scaleArgDic3[6] = 0.12f;
        FightEffectBase scaleEffect3 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mTargetPlayer, scaleArgDic3, false);

        // Final leg from mMidPos to mTargetPos. It reuses argDic with key 8 set to 0.12f, the same
        // value the shrink gets at key 6.
        argDic[2] = mMidPos;
        argDic[3] = mTargetPos;
        argDic[7] = true;
        argDic[9] = false;
        argDic[8] = 0.12f;
        FightEffectBase linepathEffect3 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetPlayer, argDic, false);

        WaitEffect2.RegisterEvent((int)EventType.ET_Update, scaleEffect3.HashCode);
        WaitEffect2.RegisterEvent((int)EventType.ET_Update, linepathEffect3.HashCode);

        // The mini board slide starts with the shrink, so it runs alongside the final line-path
        // move.
        scaleEffect3.EvnFightEffectStart += OnPlayerMoveToTarget;

        scaleEffect3.EvnFightEffectDone += OnPlayerScaleSmallStop;


    }

    private void PlayerShow()
    {
        // Fades the player's alpha from 0 to 1 on a separate FET_Alpha effect.
        Dictionary<byte, object> argDic = new Dictionary<byte, object>();
        argDic[2] = 0.0f;
        argDic[3] = 1.0f;
        argDic[4] = 300.0f;
        argDic[5] = 0.0f;

        FightEffectBase FadeEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, mTargetPlayer, argDic, true);
    }
	
    private void SetPlayerAlpha()
    {
        // The fade is added first. Then every UITexture under the player is reset to white at
        // alpha 1, clearing any tint left on the textures.
        PlayerShow();
        UITexture[] texArray = mTargetPlayer.GetComponentsInChildren<UITexture>();

        foreach (UITexture child in texArray)
        {
            child.color = new Color(1, 1, 1);
            child.alpha = 1;
        }
    }
	
    private void SetPlayerVisible()
    {
        mTargetPlayer.SetActive(true);

        // BuffEffect is optional, and a player without that child is simply shown.
        GameObject buffEffect = UIHelper.GetChildByName(mTargetPlayer, "BuffEffect");
        if (buffEffect != null)
            buffEffect.SetActive(true);
    }
	
    private void PlayChuPaiEffect(int hashCode)
    {
        // Unity's object truth test also treats a destroyed mEffectPos as missing, so no particle
        // is spawned for it.
        if (!mEffectPos)
        {
            return;
        }
        Dictionary<byte, object> argDic = new Dictionary<byte, object>();
        argDic[3] = "Effect/TX_chupai";
        argDic[2] = mEffectPos;
        argDic[4] = 0.6f;

        // The particle is added on mEffectPos with resource path Effect/TX_chupai. A null result
        // is only logged, and the join carries on.
        FightEffectBase particleEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectPos, argDic, true);
        if (particleEffect == null)
        {
            UIDebug.Log("出牌特效没有出来", UIDebugLogType.Debug);
        }
    }
	
    private void BezierEffectLerpPosUpdate(float lerpPos)
    {
        if (mEffectData != null)
        {
            mEffectData.FloatData = lerpPos;
        }
    }
	
    private void OnPlayerMoveStart(int hashCode)
    {
        // Camera.current can be null outside rendering, so blur is only toggled when a current
        // camera has a MotionBlur component.
        if(Camera.current && Camera.current.gameObject.GetComponent<MotionBlur>())
            Camera.current.gameObject.GetComponent<MotionBlur>().enabled = true;
    }
	
    private void OnPlayerMoveStop(int hashCode)
    {
        List<GameObject> childs = UIHelper.GetAllChildren(mTargetPlayer);
        foreach (GameObject child in childs)
        {
        }

    }
	
    private void PlaySound()
    {
        // A missing clip is skipped silently; the animation does not depend on the sound.
        AudioClip ac = Resources.Load("Media/Music/Fight_PlayerJoin") as AudioClip;
        if (ac == null)
        {
            return;
        }
        NGUITools.PlaySound(ac);
    }
	
    private void OnPlayerScaleStop(int hashCode)
    {
        if(Camera.current && Camera.current.gameObject.GetComponent<MotionBlur>())
            Camera.current.gameObject.GetComponent<MotionBlur>().enabled = false;
    }
	
    private void OnPlayerMoveToTarget(int hashCode)
    {
        // Tags 1 to 6 belong to the red side, and every other tag is handled as blue, counted from
        // 7. Each board has two slots: iTag / 2 picks the board and iTag % 2 picks the slot. Tag 4
        // gives iTag 3, which is board 1, second slot.
        if (GetTagCode() >= 1 && GetTagCode() <= 6)
        {
            FightManager.GetInst().GetFightForm().GetRedCardInfo().gameObject.SetActive(true);
        	FightManager.GetInst().GetFightForm().GetRedCardInfo().addAni("Fight/Fight_RoleInfoLeft_MoveIn", FightEffectManager.GetInst().FightEffectSpeedScale);
            int iTag = GetTagCode() - 1;
            Assets.Script.Controls.Controls.OFightPositionBoard fightPositionBoard = FightManager.GetInst().GetFightForm().GetRedMiniBoard(iTag / 2);
            // Joining into the first slot: the first role slides from mStartPos to mMoveInPos,
            // while the second slides to mMoveOutPos and shrinks to mOutScale.
            if (iTag % 2 == 0)
            {
                fightPositionBoard.setFirstColorA(1f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mFirstRole, mStartPos, mMoveInPos, 0.2f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mSecondRole, mStartPos, mMoveOutPos, 0.2f);
                HandleMgr.getInstance().ScaleObject(fightPositionBoard.mSecondRole, new Vector3(1.0f, 1.0f, 1.0f), mOutScale, 0.2f);
            }
            else
            {
                // Joining into the second slot swaps the roles: the first moves out and shrinks,
                // and the second moves in and grows back to scale 1.
                fightPositionBoard.setSecondColorA(1f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mFirstRole, mMoveInPos, mMoveOutPos, 0.2f);
                HandleMgr.getInstance().ScaleObject(fightPositionBoard.mFirstRole, new Vector3(1.0f, 1.0f, 1.0f), mOutScale, 0.2f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mSecondRole, mMoveOutPos, mMoveInPos, 0.2f);
                HandleMgr.getInstance().ScaleObject(fightPositionBoard.mSecondRole, mOutScale, new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
            }
        }
        else
        {
            FightManager.GetInst().GetFightForm().GetBlueCardInfo().gameObject.SetActive(true);
            FightManager.GetInst().GetFightForm().GetBlueCardInfo().addAni("Fight/Fight_RoleInfoRight_MoveIn", FightEffectManager.GetInst().FightEffectSpeedScale);
            // Blue tags start at 7, so tag 7 maps to board 0, first slot, and tag 12 gives iTag 5,
            // board 2, second slot.
            int iTag = GetTagCode() - 7;
            Assets.Script.Controls.Controls.OFightPositionBoard fightPositionBoard = FightManager.GetInst().GetFightForm().GetBlueMiniBoard(iTag / 2);
            if (iTag % 2 == 0)
            {
                fightPositionBoard.setFirstColorA(1f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mFirstRole, mStartPos, mMoveInPos, 0.2f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mSecondRole, mStartPos, mMoveOutPos, 0.2f);
                HandleMgr.getInstance().ScaleObject(fightPositionBoard.mSecondRole, new Vector3(1.0f, 1.0f, 1.0f), mOutScale, 0.2f);
            }
            else
            {
                fightPositionBoard.setSecondColorA(1f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mFirstRole, mMoveInPos, mMoveOutPos, 0.2f);
                HandleMgr.getInstance().ScaleObject(fightPositionBoard.mFirstRole, new Vector3(1.0f, 1.0f, 1.0f), mOutScale, 0.2f);
                HandleMgr.getInstance().MoveObject(fightPositionBoard.mSecondRole, mMoveOutPos, mMoveInPos, 0.2f);
                HandleMgr.getInstance().ScaleObject(fightPositionBoard.mSecondRole, mOutScale, new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
            }
        }
    }
	
    private void OnPlayerScaleSmallStop(int hashCode)
    {
        FightManager.GetInst().GetFightForm().GetFightSpeed().resetHead();

        MpCheck();
    }

    private void MpCheck()
    {
        // Only a positive MP is pushed to the card's info panel. Zero or negative MP, or no card
        // info for the source player, leaves the panel unchanged.
        int CurMp = BattleManager.GetInst().GetCurrentBattle().GetCardMp(eventData.iSourcePlayerID);
        if (CurMp > 0)
        {
            Assets.Script.Controls.Controls.OCardInfo target = FightManager.GetInst().getCardInfo(eventData.iSourcePlayerID);
            if (target != null)
            {
                target.ChangeCurMp(CurMp);
            }
        }
        UIDebug.LogError("PlayJointNew MpCheck");
        // OnEffectDone, and with it ComponentDone, runs 0.5 seconds after the scale-down ends.
        HandleMgr.getInstance().WaitTimes(0.5f, OnEffectDone);
    }
	
    private void OnEffectDone()
    {
        // Already_Join_Card counts joined cards with a ceiling of 2: from 1 it becomes 2, and from
        // 2 it would become 3 and is set back to 2. PlayerLeave lowers it with a floor of 0.
        if (++FightSimulator.GetInstance().Already_Join_Card >= 2)
        {
            FightSimulator.GetInstance().Already_Join_Card = 2;
        }
        GoOnBattle();
    }

    public override void GoOnBattle()
    {
        UIDebug.LogError("PlayJointNew OnEffectDone!!!!!!!!!!!!");
        // Reports completion with the component's own hash code.
        ComponentDone(mHashCode);
    }

    public override void OnClearRes()
    {
        // Turns motion blur off in case the component is cleared while the entry movement still
        // has it on.
        OnPlayerScaleStop(0);
    }
}
