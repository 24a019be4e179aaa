/*
 * Plays one normal attack between two cards as a chain of timed callbacks. CreateComponent reads
 * the event state: the normal state starts the attack once shot-phase buffs have had their time,
 * the forbid state first scales the attacker, and the death, dizzy and sleep states end the
 * component at once. PlayAttack waits the job's two delays and then branches on nResult into a
 * dodge move, a block effect or a plain hit effect. The start of that effect shows the HP number
 * and raises EvnAttChanged. When it ends, OnPlayerBack hands over to AttackEnd, whose callback
 * OnEffectDone refreshes card stats from the event and finishes the component, unless the new-hand
 * flag defers that to GoOnBattle. nResult, bBlock and bKeZhi are set before the chain starts and
 * are read along the whole path.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using Assets.Script.Controls.Controls;
using UnityEngine;
using Object = System.Object;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    class NormalAttackNew : ComponentBase
    {
        /// <summary>
        /// Name given to the spawned HP number. ShowHpWord destroys children with this name before
        /// attaching a new one, and HideHpWord finds the number by it, so only one number sits
        /// under a "Number" node at a time.
        /// </summary>
        private static string sNumberHp = "Normal_Number_Hp";
        private const string mTextEffect_NormalAttack = "NoramlAttackNormalTextEffect";
        private const string mTextEffect_MissAttack = "NoramlAttackMissTextEffect";
        private const string mNomalShader = "Unlit/Transparent Colored";
        
        private const string mBlockShader = "Custom/HightLightColor";
        private const string mHitShader = "Custom/HightLightColor";
       
        /// <summary>
        /// The forbid path sets the attacker to this scale on every axis. AttackPlayerBack scales
        /// from it back to 1.
        /// </summary>
        public static float fAttackScaleTimes = 1.3f;
        
        /// <summary>
        /// The attacker: it is scaled in the forbid path and passed to NormalAttackBegin.
        /// </summary>
        private GameObject mTargetPlayerA;
        /// <summary>
        /// The defender: it is knocked back, tinted red, moved aside on a dodge, and its parent
        /// holds the UIFightBack overlay.
        /// </summary>
        private GameObject mTargetPlayerB;
        /// <summary>
        /// TargetPlayBack starts the defender at mPlayerBTargetPos minus this offset and slides it
        /// back to mPlayerBTargetPos.
        /// </summary>
        private Vector3 mTargetMoveOffset = Vector3.zero;
        private Vector3 mAttackMoveOffset = Vector3.zero;
        private Vector3 mPlayerATargetPos = Vector3.zero;
        /// <summary>
        /// The defender's resting position. A dodge starts from it, and OnEscapeFinish and
        /// TargetPlayBack both end on it.
        /// </summary>
        private Vector3 mPlayerBTargetPos = Vector3.zero;
        /// <summary>
        /// Copied from the event's mResult in the constructor. OnBlueHitEffect treats 0 and 3 as a
        /// dodge, 2 as a block, and any other value as a hit.
        /// </summary>
        private int nResult;
        /// <summary>
        /// Holds the return value of SetCurHp from the last refFightData call.
        /// </summary>
        private bool m_bNewHandLead;
        
        private FightEffectData mEffectData = new FightEffectData();
        private FightEffectData mEffectDataIn = new FightEffectData();
        /// <summary>
        /// The constructor fills this through initJob. It is the wait between NormalAttackBegin and
        /// AttackProcess; a job with no entry in GetHitEffectTime leaves it at 0.
        /// </summary>
        private float mBeHittenWaitTime;
        /// <summary>
        /// The wait between AttackProcess and the start of the hit, block or dodge effect; it is
        /// also 0 for an unlisted job.
        /// </summary>
        private float mHitEffectWaitTime;
        //攻击位置
        private GameObject mAttackPos;

        //攻击动画
        private string mAttackEffect = String.Empty;
        private int nJob;

        //描述文字
        private GameObject mNumberObj;
        private GameObject mMidEffectPosA;
        private GameObject mMidEffectPosB;
        private GameObject mMidEffectPos;
        /// <summary>
        /// True when the source card's profession counters the target's, as computed in
        /// CreateComponent. ShowHpWord then adds a counter text effect, but only when the attack
        /// was not blocked.
        /// </summary>
        private Boolean bKeZhi;
        /// <summary>
        /// True when mResult is 2. ShowHpWord then needs a nested "Number" child and plays a block
        /// particle.
        /// </summary>
        private Boolean bBlock;
        /// <summary>
        /// Passed unchanged to every HandleMgr attack call.
        /// </summary>
        private bool isRtoB = true;
        /// <summary>
        /// Receives the tag code of this component, a value and the kind of change. The hit passes
        /// the first damage value with EffectType_TargetHp.
        /// </summary>
        public delegate void Delegate_AttChanged(int nTagCode, int nChangeValue, EffectType eventType);
        /// <summary>
        /// Static, so every subscriber hears changes from all NormalAttackNew instances.
        /// </summary>
        public static event Delegate_AttChanged EvnAttChanged;
        

        /// <summary>
        /// 左右攻击
        /// </summary>
        public NormalAttackNew(FightEventData fd, GameObject targetPlayerA, GameObject targetPlayerB, Vector3 playerATargetPos, Vector3 playerBTargetPos, Vector3 targetMoveOffset, Vector3 attackMoveOffset, int iTagCode, int job, GameObject effectObj, Boolean isRtoB, GameObject midEffectPosA, GameObject midEffectPosB)
            : base(fd)
        {
            mTargetPlayerA = targetPlayerA;
            mTargetPlayerB = targetPlayerB;

            mMidEffectPosA = midEffectPosA;
            mMidEffectPosB = midEffectPosB;

            // Vector3 is a value type, so these fields keep their own copies of the offsets and
            // positions passed in.
            mTargetMoveOffset.x = targetMoveOffset.x;
            mTargetMoveOffset.y = targetMoveOffset.y;
            mTargetMoveOffset.z = targetMoveOffset.z;

            mAttackMoveOffset.x = attackMoveOffset.x;
            mAttackMoveOffset.y = attackMoveOffset.y;
            mAttackMoveOffset.z = attackMoveOffset.z;

            mPlayerATargetPos.x = playerATargetPos.x;
            mPlayerATargetPos.y = playerATargetPos.y;
            mPlayerATargetPos.z = playerATargetPos.z;

            mPlayerBTargetPos.x = playerBTargetPos.x;
            mPlayerBTargetPos.y = playerBTargetPos.y;
            mPlayerBTargetPos.z = playerBTargetPos.z;

            mAttackPos = effectObj;
            nJob = job;
            // Fills both wait fields from the job table before any callback can read them.
            initJob(job);
            this.isRtoB = isRtoB;
            SetTagCode(iTagCode);

            // The cast throws InvalidCastException if fd is another event type, so only
            // attack-normal events can build this component.
            FightEventAttackNormal fen = (FightEventAttackNormal)fd;
            nResult = fen.mResult;
        }

        private void initJob(int job)
        {
            GetHitEffectTime(job, ref mBeHittenWaitTime, ref mHitEffectWaitTime);
        }

        /// <summary>
        /// Looks up the two delays for a job. Jobs 1, 2, 4 and 5 each set both values, for example
        /// job 1 gives 0.7 and 0.35. Any other job leaves both ref arguments as the caller passed
        /// them.
        /// </summary>
        public static void GetHitEffectTime(int nJob, ref float fBeHittenTime, ref float fHitEffectWaitTime)
        {
            switch (nJob)
            {
                case 1:
                    fBeHittenTime = 0.7f;
                    fHitEffectWaitTime = 0.35f;
                    break;                                                                    

                case 2:
                    fBeHittenTime = 0.2f;
                    fHitEffectWaitTime = 0.3f;
                    break;

                case 4:
                    fBeHittenTime = 0.7f;
                    fHitEffectWaitTime = 0.2f;
                    break;

                case 5:
                    fBeHittenTime = 0.6f;
                    fHitEffectWaitTime = 0.5f;
                    break;

            }
        }

        /// <summary>
        /// Total delay from the start of the attack to the start of the hit effect, counting from
        /// zero. Job 1 gives 0.7 + 0.35 = 1.05, and an unlisted job such as 3 gives 0.
        /// </summary>
        public static float GetBeHitEffectWaitTime(int nJob)
        {
            float fBeHittenTime = 0;
            float fHitEffectWaitTime = 0;
            GetHitEffectTime(nJob, ref fBeHittenTime, ref fHitEffectWaitTime);
            return fBeHittenTime + fHitEffectWaitTime;
        }

        public override void CreateComponent()
        {
            // The type is set before base.CreateComponent runs, so the base sees this component as
            // a normal attack.
            mComponentType = ComponentType.CT_NormalAttack;
            base.CreateComponent();

            bKeZhi = UIHelper.IsKeZhi(BattleManager.GetInst().GetCurrentBattle().GetCardProfession(this.eventData.iSourcePlayerID), BattleManager.GetInst().GetCurrentBattle().GetCardProfession(this.eventData.iTargetPlayerID));
            // With no buff events PlayAttackInfo runs at once. Otherwise it runs after the longest
            // shot-phase buff time, and it only plays the attack when the state is Normal.
            CheckBuffShot(PlayAttackInfo);

            //播放回合
            FightManager.GetInst().GetFightForm().setRound(eventData.iRoundID);

            FightEventAttackNormal nmlEvent = (FightEventAttackNormal)eventData;
            // A block is result 2, the same value that sends OnBlueHitEffect to the block branch.
            bBlock = (nmlEvent.mResult == 2);

            // Forbidden attack: shot buffs are checked again without a callback and hit buffs are
            // applied with the shot action. The attacker then scales up, and PlayAttack starts
            // when the scale effect is done.
            if(nmlEvent.nState == (int)FightEventAttackNormal.AttackNormal.State.ForbidAttack)
            {
                CheckBuffShot();
                CheckBuffHit(BufferAction.BufferAction_Shot);
                PlayForbidAction();
            }
            else if((nmlEvent.nState == (int)FightEventAttackNormal.AttackNormal.State.Death)
                || (nmlEvent.nState == (int)FightEventAttackNormal.AttackNormal.State.Dizz)
                || (nmlEvent.nState ==(int)FightEventAttackNormal.AttackNormal.State.Sleep))
            {
                // A dead, dizzy or sleeping attacker still runs its shot-phase buffs, but the
                // component ends without an attack.
                CheckBuffShot();
                CheckBuffHit(BufferAction.BufferAction_Shot);
                PlaySkipAttack();
            }
        }

        private void PlayAttackInfo()
        {
            UIDebug.LogError("PlayAttackInfo:::::::::::::::::::::::::::::;");
            //播放攻击
            FightEventAttackNormal nmlEvent = (FightEventAttackNormal)eventData;
            // Only the Normal state attacks here. Forbid plays through PlayForbidAction, and the
            // other states have already ended in CreateComponent.
            if (nmlEvent.nState == (int)FightEventAttackNormal.AttackNormal.State.Normal)
            {
                PlayAttack(0);
            }
        }

        protected void PlayForbidAction()
        {
            // The scale is set directly before the effect is queued. The effect itself gets 1 as
            // its origin scale and fAttackScaleTimes as its target scale.
            mTargetPlayerA.transform.localScale = new Vector3(fAttackScaleTimes, fAttackScaleTimes, fAttackScaleTimes);
            Dictionary<Byte, Object> dic = new Dictionary<byte, object>();

            dic[(byte)FightEffectParam.FEParam_DestPos] = mEffectDataIn;
            dic[(byte)FightEffectParam.FEParam_TargetScale] = new Vector3(fAttackScaleTimes, fAttackScaleTimes, fAttackScaleTimes);
            dic[(byte)FightEffectParam.FEParam_OriginScale] = new Vector3(1, 1, 1);
            dic[(byte)FightEffectParam.FEParam_Duration] = 1.0f;
            dic[(byte)FightEffectParam.FEParam_EaseIn] = 1;
            dic[(byte)FightEffectParam.FEParam_EaseOut] = 0.02f;

            FightEffectBase feBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mTargetPlayerA, dic);
            // PlayAttack has the int hash-code signature of the done event, so the attack starts
            // when the scale effect finishes.
            feBase.EvnFightEffectDone += PlayAttack;
        }

        /// <summary>
        /// 跳过攻击
        /// </summary>
        protected void PlaySkipAttack()
        {
            // Ends the component at once; no attack animation or stat refresh runs.
            ComponentDone(HashCode);
        }

        protected void PlayAttack(int hashCode)
        {
            // Starts the attacker's animation, then waits mBeHittenWaitTime before
            // OnAttackProgress.
            HandleMgr.getInstance().NormalAttackBegin(eventData, mTargetPlayerA, nJob, isRtoB);

            HandleMgr.getInstance().WaitTimes(mBeHittenWaitTime, this.OnAttackProgress);
        }

        private void OnAttackProgress()
        {
            // Plays the attack at mAttackPos, then waits mHitEffectWaitTime before the result
            // effect starts.
            HandleMgr.getInstance().AttackProcess(mAttackPos, nJob, isRtoB);
            HandleMgr.getInstance().WaitTimes(mHitEffectWaitTime, this.OnBlueHitEffect);
        }

        private void OnBlueHitEffect()
        {
            // Dodge: the defender slides 100 units along x. speed starts at -100 and flips to +100
            // for tag codes of 7 and above. MoveTo x is x - speed, so tag 3 moves to x + 100 and
            // tag 8 moves to x - 100.
            if (nResult == 3 || nResult == 0)
            {
                float speed = -100;
                if (GetTagCode() >= 7)
                {
                    speed *= (-1);
                }

                AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Fight_dodge");

                Dictionary<Byte, Object> dic2 = new Dictionary<byte, object>();
                dic2[(byte)FightEffectParam.FEParam_MoveFrom] = mPlayerBTargetPos;
                dic2[(byte)FightEffectParam.FEParam_MoveTo] = new Vector3(mPlayerBTargetPos.x - speed, mPlayerBTargetPos.y, mPlayerBTargetPos.z);
                // The move waits 0.2 s before starting and does not shake the camera.
                dic2[(byte)FightEffectParam.FEParam_WaitToMove] = true;
                dic2[(byte)FightEffectParam.FEParam_Delay] = 0.2f; ;
                dic2[(byte)FightEffectParam.FEParam_CameraShake] = false;
                // The effect is created with false and started by hand after OnMoveFinish is
                // attached, so the done handler is in place before the effect runs.
                FightEffectBase feBase2 = FightEffectManager.GetInst().AddEffect(
                    FightEffectManager.FightEffectType.FET_LinePath, mTargetPlayerB, dic2, false);

                feBase2.EvnFightEffectDone += this.OnMoveFinish;
                feBase2.StartEffect();
            }
            else
            {
                FightEffectBase feBase = null;
                Dictionary<Byte, object> dic = new Dictionary<byte, object>();
                // A hit plays the hit particle and HitStart. A block (2) plays a different
                // particle whose start runs blockStart and whose end runs blockEnd.
                if (nResult != 2)
                {
                    dic[(byte)FightEffectParam.FEParam_AssetPath] = "Effect/TX_JN_hit_mingzhong";
                    dic[(byte)FightEffectParam.FEParam_TargetName] = mAttackPos;
                    dic[(byte)FightEffectParam.FEParam_Duration] = 1.0f;
                    dic[(byte)FightEffectParam.FEParam_OffsetLife] = 0.66f;
                    feBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mAttackPos, dic, false);
                    feBase.EvnFightEffectStart += this.HitStart;
                }
                else
                {
                    dic[(byte)FightEffectParam.FEParam_AssetPath] = "Effect/TX_JN_hit_baoJi";
                    dic[(byte)FightEffectParam.FEParam_TargetName] = mAttackPos;
                    dic[(byte)FightEffectParam.FEParam_Duration] = 1.0f;
                    dic[(byte)FightEffectParam.FEParam_OffsetLife] = 1f;
                    feBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mAttackPos, dic, false);
                    feBase.EvnFightEffectStart += blockStart;
                    feBase.EvnFightEffectDone += this.blockEnd;
                }
                // Both branches share these handlers: the number appears when the particle starts,
                // and the attack ends when it finishes.
                feBase.EvnFightEffectStart += this.OnAttackHit;
                feBase.EvnFightEffectDone += this.OnPlayerBack;
                feBase.StartEffect();
            }
        }

        /// <summary>
        /// Does nothing without a subscriber, and also does nothing when the event carries no
        /// values. Only mValueList[0] is shown and reported.
        /// </summary>
        private void OnAttackHit(int iHashCode)
        {
            if (EvnAttChanged != null)
            {
                FightEventAttackNormal nmlEvent = (FightEventAttackNormal)(eventData);
                if (nmlEvent.mValueList.Count <= 0)
                    return;
                int nAttackValue = nmlEvent.mValueList[0];
                ShowHpWord(nAttackValue);
                EvnAttChanged(GetTagCode(), nAttackValue, EffectType.EffectType_TargetHp);
            }
        }

        /// <summary>
        /// Anger gain for a hit: 10, plus 5 when countered, plus 2, 4, 6, 8 or 10 for each
        /// STPhysique1 to STPhysique5 buff update. For example, a countered hit with one
        /// STPhysique3 update gives 10 + 5 + 6 = 21, reported as EffectType_AttackMp.
        /// </summary>
        private void OnHitCheckAngerSlot()
        {
            int iSlotGain = 10;
            if (bKeZhi)
            {
                iSlotGain += 5;
            }

            FightEventAttackNormal nmlEvent = (FightEventAttackNormal)(eventData);
            if (nmlEvent != null && nmlEvent.mBuffEventList.Count > 0)
            {
                foreach (BuffEvent be in nmlEvent.mBuffEventList)
                {
                    // Only buff events with action 2 count. Each matching event adds its amount,
                    // so two STPhysique1 events add 4.
                    if (be.nBuffAction != 2)
                    {
                        continue;
                    }

                    switch (be.nBuffId)
                    {
                        case (int)BufferID.STPhysique1:
                            iSlotGain += 2;
                            break;

                        case (int)BufferID.STPhysique2:
                            iSlotGain += 4;
                            break;

                        case (int)BufferID.STPhysique3:
                            iSlotGain += 6;
                            break;

                        case (int)BufferID.STPhysique4:
                            iSlotGain += 8;
                            break;

                        case (int)BufferID.STPhysique5:
                            iSlotGain += 10;
                            break;
                    }
                }
            }
            EvnAttChanged(GetTagCode(), iSlotGain, EffectType.EffectType_AttackMp);
        }

        /// <summary>
        /// Plays the hit sound, knocks the defender back, applies hit-phase buffs and tints every
        /// UITexture of the defender. A 1 s wait then runs HitEnd to remove the tints.
        /// </summary>
        private void HitStart(int hashCode)
        {
            AudioPlayer.GetIns().PlaySoundAlone("Media/Sound/Fight_normal_by");
            TargetPlayBack();

            CheckBuffHit(BufferAction.BufferAction_Hit);

            UITexture[] ut = mTargetPlayerB.GetComponentsInChildren<UITexture>();
            foreach (UITexture play in ut)
            {
                TweenColor tweenColor = play.gameObject.GetComponent<TweenColor>();
                if (tweenColor == null)
                    tweenColor = play.gameObject.AddComponent<TweenColor>();
                tweenColor.from = new Color(0.61f, 0.02f, 0.02f);
                tweenColor.to = new Color(1, 1, 1);
                // The tint lasts 1 / FightEffectSpeedScale seconds, so a speed scale of 2 gives
                // 0.5 s.
                tweenColor.duration = (1.0f / FightEffectManager.GetInst().FightEffectSpeedScale);
            }

            Dictionary<Byte, Object> dic = new Dictionary<byte, object>();
            dic[(byte)FightEffectParamPDF.paramWaitTime] = 1.0f;
            FightEffectBase feBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerB, dic);
            feBase.EvnFightEffectDone += this.HitEnd;
        }

        /// <summary>
        /// Values of zero or less use red digits as written, for example -35 gives "-35" and 0
        /// gives "0". Positive values use yellow digits with a plus sign, for example 20 gives
        /// "+20". The result is also stored in mNumberObj.
        /// </summary>
        protected GameObject CreateHpWord(int nValue)
        {
            if (nValue <= 0)
            {
                mNumberObj = UIHelper.CreateSpriteText(nValue.ToString(), "NewUI/Atlas/战斗/Num_Red", "red_");
            }
            else
            {
                mNumberObj = UIHelper.CreateSpriteText("+" + nValue.ToString(), "NewUI/Atlas/战斗/Num_Yellow", "Yellow_");
            }
            return mNumberObj;
        }

        /// <summary>
        /// Needs a "Number" child under mAttackPos and returns quietly without one. On a block it
        /// also needs a second "Number" under that child and plays the block particle on the outer
        /// node, 50 units up. Otherwise, when countered, it plays the counter text.
        /// </summary>
        protected void ShowHpWord(int nValue)
        {
            mNumberObj = CreateHpWord(nValue);
            if (mNumberObj == null)
                return;
            GameObject obj = UIHelper.GetChildByName(mAttackPos, "Number", false);
            if (obj == null)
                return;
            GameObject numberObj = obj;
            if (bBlock)
            {
                numberObj = UIHelper.GetChildByName(obj, "Number", false);
                if (numberObj == null)
                    return;
                Dictionary<Byte, Object> dicBlock = new Dictionary<byte, object>();
                dicBlock[(byte)FightEffectParam.FEParam_AssetPath] = "Effect/TX_Hit_Block";
                dicBlock[(byte)FightEffectParam.FEParam_TargetName] = obj;
                dicBlock[(byte)FightEffectParam.FEParam_TextOffset] = new Vector3(0, 50, 0);
                dicBlock[(byte)FightEffectParam.FEParam_Duration] = 0.8f;
                FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, obj, dicBlock);
            }
            else if (bKeZhi)
            {
                string kezhieff = string.Empty;
				// Tag codes 1 to 6 belong to the red side, as in refFightData, and each side gets
				// its own counter text asset.
				if(GetTagCode() <= 6)
				{
					kezhieff = "Effect/TX_hit_font_kezhi2";
				}
				else
				{
					kezhieff = "Effect/TX_hit_font_kezhi";
				}
                HandleMgr.getInstance().OnlyEffect(mAttackPos, kezhieff, 0.8f, false, ResUse.EmNormal);
            }

            // Removes any earlier number first, so repeated hits never stack numbers under the
            // same node.
            UIHelper.DestroyChildren(obj, sNumberHp);

            mNumberObj.transform.parent = obj.transform;
            mNumberObj.transform.localScale = new Vector3(1, 1, 1);
            mNumberObj.transform.localPosition = new Vector3(0, 0, 0);
            mNumberObj.name = sNumberHp;

            // Plays the jump animation on the "Number" node. The number itself gets a 0.6 s wait
            // and an alpha effect between 0 and 1 over 1 s.
            Dictionary<Byte, Object> dicDamage = new Dictionary<byte, object>();
            dicDamage[(byte)FightEffectParamPDF.paramRes] = "Fight/TX_hit_tiaozi";
            dicDamage[(byte)FightEffectParamPDF.paramFather] = obj;
            FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Ani, obj, dicDamage);

            Dictionary<Byte, Object> dic2 = new Dictionary<byte, object>();
            dic2[(byte)FightEffectParamPDF.paramWaitTime] = 0.6f;
            FightEffectBase feBase2 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mNumberObj, dic2);

            Dictionary<Byte, Object> dic3 = new Dictionary<byte, object>();
            dic3[(byte)FightEffectParam.FEParam_TargetAlpha] = 1.0f;
            dic3[(byte)FightEffectParam.FEParam_OriginAlpha] = 0.0f;
            dic3[(byte)FightEffectParam.FEParam_EaseOut] = 0.0f;
            dic3[(byte)FightEffectParam.FEParam_EaseIn] = 5.0f;
            dic3[(byte)FightEffectParam.FEParam_Duration] = 1f;
            // Created with false and tied to the wait effect through RegisterEvent, so it does not
            // run on its own. When it is done, HideHpWord destroys the number.
            FightEffectBase feBase3 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, mNumberObj, dic3, false);
            feBase2.RegisterEvent(3, feBase3.HashCode);
            feBase3.EvnFightEffectDone += this.HideHpWord;
    
        }

        /// <summary>
        /// Finds the number through the same two names ShowHpWord used and destroys it. A missing
        /// node or number is ignored.
        /// </summary>
        private void HideHpWord(int hashCode)
        {
            GameObject obj = UIHelper.GetChildByName(mAttackPos, "Number", false);
            if (obj == null)
                return;
            GameObject numberObj = UIHelper.GetChildByName(obj, sNumberHp, false);
            if (numberObj == null)
                return;
            GameObject.Destroy(numberObj);
        }

        /// <summary>
        /// Calls HideHpWord with a placeholder hash code.
        /// </summary>
        private void OnDisable()
        {
            HideHpWord(0);
        }

        /// <summary>
        /// 受击结束
        /// </summary>
        private void HitEnd(int hashCode)
        {
            UITexture[] ut = mTargetPlayerB.GetComponentsInChildren<UITexture>();
            foreach (UITexture play in ut)
            {

                TweenColor tweenColor = play.gameObject.GetComponent<TweenColor>();
                if (tweenColor != null)
                    GameObject.Destroy(tweenColor);
            }
        }

        /// <summary>
        /// Block start: plays the heavy-hit sound, asks for a random voice for the target card when
        /// its data exists, knocks the defender back, applies hit buffs, shows the block overlay
        /// and shakes. It then tints the defender red and runs blockRedEnd after 1 s.
        /// </summary>
        private void blockStart(int hashCode)
        {
            AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_Bash_Beaten");
            NewCardInfo cardData = BattleManager.GetInst().GetCardData(eventData.iTargetPlayerID);
            if (cardData != null)
            {
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam((long)cardData.m_nSoundId, AudioPlayer.RandomSoundType.EmHeaveHit));
            }
            TargetPlayBack();

            CheckBuffHit(BufferAction.BufferAction_Hit);
            PlayBlockBack();

            HandleMgr.getInstance().ShakeEffect(10, 0.1f, 5);

            UITexture[] ut = mTargetPlayerB.GetComponentsInChildren<UITexture>();

            foreach (UITexture play in ut)
            {
                TweenColor tweenColor = play.gameObject.GetComponent<TweenColor>();
                if (tweenColor == null)
                    tweenColor = play.gameObject.AddComponent<TweenColor>();
                tweenColor.from = new Color(0.61f, 0.02f, 0.02f);
                tweenColor.to = new Color(1, 1, 1);
                // Same tint length as a hit: 1 / FightEffectSpeedScale seconds.
                tweenColor.duration = (1.0f / FightEffectManager.GetInst().FightEffectSpeedScale);
            }

            Dictionary<Byte, Object> dic = new Dictionary<byte, object>();
            dic[(byte)FightEffectParamPDF.paramWaitTime] = 1.0f;
            FightEffectBase feBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerB, dic);
            feBase.EvnFightEffectDone += this.blockRedEnd;
        }

        /// <summary>
        /// Shows the block overlay from the UIFightBack under the defender's parent and plays an
        /// alpha effect on it. When that effect is done, OnPlayDeadBackDone hides it again. It
        /// returns quietly if there is no defender or no overlay.
        /// </summary>
        private void PlayBlockBack()
        {
            if (mTargetPlayerB == null)
                return;
            // The defender must have a parent transform, because the overlay is searched from that
            // parent.
            GameObject cardObj = mTargetPlayerB.transform.parent.gameObject;
            UIFightBack fightBack = cardObj.GetComponentInChildren<UIFightBack>();
            if (fightBack == null)
                return;

            fightBack.ShowBlockFightBack();

            Dictionary<byte, object> dic = new Dictionary<byte, object>();
            dic[(byte)FightEffectParam.FEParam_TargetAlpha] = 1.0f;
            dic[(byte)FightEffectParam.FEParam_OriginAlpha] = 0.0f;
            dic[(byte)FightEffectParam.FEParam_EaseIn] = 1.0f;
            dic[(byte)FightEffectParam.FEParam_EaseOut] = 0.0f;
            FightEffectBase feBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, fightBack.mBlockFightBack, dic, true);
            feBase.EvnFightEffectDone += OnPlayDeadBackDone;
        }

        /// <summary>
        /// Hides the overlay. OnEffectDone also calls it with 0, so it is hidden at the end of
        /// every attack path that reaches AttackEnd.
        /// </summary>
        private void OnPlayDeadBackDone(int hashCode)
        {
            if (mTargetPlayerB == null)
                return;
            GameObject cardObj = mTargetPlayerB.transform.parent.gameObject;
            UIFightBack fightBack = cardObj.GetComponentInChildren<UIFightBack>();
            if (fightBack == null)
                return;

            fightBack.HideFightBack();
        }

        /// <summary>
        /// 受击结束
        /// </summary>
        private void blockEnd(int hashCode)
        {
            UITexture[] ut = mTargetPlayerB.GetComponentsInChildren<UITexture>();
            foreach (UITexture play in ut)
            {
                UITexture texture =  play.gameObject.GetComponent<UITexture>();
                if(texture != null)
                    texture.color = new Color(1, 1, 1, 1);

                TweenColor tweenColor = play.gameObject.GetComponent<TweenColor>();
                if (tweenColor != null)
                    GameObject.Destroy(tweenColor);
            }
        }

        /// <summary>
        /// Runs 1 s after blockStart and does the same reset as blockEnd; whichever runs second
        /// finds the tweens already gone.
        /// </summary>
        private void blockRedEnd(int hashCode)
        {
            UITexture[] ut = mTargetPlayerB.GetComponentsInChildren<UITexture>();
            foreach (UITexture play in ut)
            {
                UITexture texture = play.gameObject.GetComponent<UITexture>();
                if(texture != null)
                {
                    texture.color = new Color(1, 1, 1, 1);
                }
                TweenColor tweenColor = play.gameObject.GetComponent<TweenColor>();
                if (tweenColor != null)
                    GameObject.Destroy(tweenColor);
            }
        }

        /// <summary>
        /// Both the hit and block particles and the dodge return end here. AttackEnd receives
        /// OnEffectDone as its completion callback.
        /// </summary>
        private void OnPlayerBack(int HashCode)
        {
            HandleMgr.getInstance().AttackEnd(eventData, 0, OnEffectDone);
        }

        /// <summary>
        /// Applies the stat adjustments and hides the overlay. It then completes the component,
        /// unless the new-hand flag is set, in which case GoOnBattle must complete it later.
        /// </summary>
        private void OnEffectDone()
        {
            refFightData();
            OnPlayDeadBackDone(0);
            
            if (!NewhandLeadManager.GetInstance().isMpChangedChange)
                ComponentDone(mHashCode);
        }

        /// <summary>
        /// Clears the new-hand flag before completing, so the next attack's OnEffectDone can
        /// complete normally.
        /// </summary>
        public override void GoOnBattle()
        {
            NewhandLeadManager.GetInstance().isMpChangedChange = false;
            ComponentDone(mHashCode);
        }

        /// <summary>
        /// Dodge move finished: plays the dodge sound and particle, flips the particle when the
        /// target ID is at or above BlueStart, and applies hit buffs. It continues to
        /// OnEscapeFinish when the particle is done.
        /// </summary>
        private void OnMoveFinish(int HashCode)
        {
            UIDebug.LogUI("OnMoveFinish");
            AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Fight_dodge");

            Dictionary<byte, object> dic = new Dictionary<byte, object>();
            dic[(byte)FightEffectParam.FEParam_AssetPath] = "Effect/TX_JN_buff_shanbi";
            dic[(byte)FightEffectParam.FEParam_TargetName] = mAttackPos;
            dic[(byte)FightEffectParam.FEParam_Duration] = 1.0f;

            if (eventData.iTargetPlayerID >= FightEventData.BlueStart)
            {
                dic[(byte)FightEffectParam.FEParam_InvertedEffect] = true;
            }
            FightEffectBase feBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mAttackPos, dic);
            CheckBuffHit(BufferAction.BufferAction_Hit);
            feBase.EvnFightEffectDone += this.OnEscapeFinish;

        }

        private void OnEscapeFinish(int HashCode)
        {
            // Slides the defender back to its resting position over 0.2 s, and after the same 0.2
            // s calls the OnPlayerBack overload that takes no parameters.
            HandleMgr.getInstance().MoveObject(mTargetPlayerB, mTargetPlayerB.transform.localPosition, mPlayerBTargetPos, 0.2f);
            HandleMgr.getInstance().WaitTimes(0.2f, this.OnPlayerBack);
        }

        //回到原始点.然后播受击.
        private void OnPlayerBack()
        {
            // Adapts the timer callback, which takes no arguments, to the hash-code handler that
            // starts AttackEnd.
            OnPlayerBack(0);
        }

        #region------BufferEffect------
        /// <summary>
        /// With no buff events, or an event of another type, the callback runs at once. Otherwise
        /// the shot-phase buffs play, and the callback runs after the longest matching buff time.
        /// </summary>
        protected void CheckBuffShot(PlayBase.Delegate_PlayDone PlayDone = null)
        {
            FightEventAttackNormal fmEvt = eventData as FightEventAttackNormal;
            if (fmEvt == null || fmEvt.mBuffEventList.Count <= 0)
            {
                if (PlayDone != null)
	        		PlayDone();
                return;
            }
            UIDebug.LogError("-----------normal attack skill id:" + fmEvt.iSkillID);
            UIDebug.LogError("normal attack end-----------");

            HandleMgr.getInstance().CheckBuff(BufferAction.BufferAction_Shot, fmEvt.mBuffEventList);
            // The wait comes from GetWaitTime, so buffs with no matching timing give a wait of 0.
            HandleMgr.getInstance().WaitTimes(GetWaitTime(fmEvt.mBuffEventList, BufferAction.BufferAction_Shot), PlayDone);
        }

        /// <summary>
        /// Returns the largest time among buffs that match the action: action 1 uses fAddTime with
        /// triggerPos, action 2 uses fUpdateTime with updatePos, and action 3 uses fDelTime with
        /// updatePos. Buffs with no info are skipped. Add 0.5 and update 0.8 give 0.8; an empty
        /// list gives 0.
        /// </summary>
        private float GetWaitTime(List<BuffEvent> listEvent, BufferAction action)
        {
            float fTime = 0;
            for (int i = 0; i < listEvent.Count; i++)
            {
                BuffEffectInfo info = BuffManager.getInstance().GetBuffEffectInfo(listEvent[i].nBuffId);
                if (info == null)
                {
                    continue;
                }
                if (listEvent[i].nBuffAction == 1 && info.IsNameRight(BuffEffectInfo.BuffEffectType.TypeAdd) && info.triggerPos == (int)action)
                {
                    if (fTime < info.fAddTime)
                        fTime = info.fAddTime;

                }
                else if (listEvent[i].nBuffAction == 2 && info.IsNameRight(BuffEffectInfo.BuffEffectType.TypeUpdate) && info.updatePos == (int)action)
                {
                    if (fTime < info.fUpdateTime)
                        fTime = info.fUpdateTime;
                }
                else if (listEvent[i].nBuffAction == 3 && info.IsNameRight(BuffEffectInfo.BuffEffectType.TypeDelete) && info.updatePos == (int)action)
                {
                    if (fTime < info.fDelTime)
                        fTime = info.fDelTime;
                }
            }
            return fTime;
        }

        //受击buff
        protected void CheckBuffHit(BufferAction buffaction)
        {
            FightEventAttackNormal fmEvt = eventData as FightEventAttackNormal;

            if (fmEvt == null || fmEvt.mBuffEventList.Count <= 0)
                return;

            HandleMgr.getInstance().CheckBuff(buffaction, fmEvt.mBuffEventList);

        }
        #endregion

        /// <summary>
        /// Shown in the hit and block paths. With rest (200,0,0) and offset (30,0,0), the defender
        /// jumps to (170,0,0) and slides back to (200,0,0) over 0.4 s.
        /// </summary>
        private void TargetPlayBack()
        {
            //被攻击方后退
            HandleMgr.getInstance().MoveObject(mTargetPlayerB, mPlayerBTargetPos - mTargetMoveOffset,
                mPlayerBTargetPos, 0.4f);
        }

        /// <summary>
        /// Shrinks the attacker from fAttackScaleTimes back to 1 over 0.02 s.
        /// </summary>
        private void AttackPlayerBack()
        {
            HandleMgr.getInstance().ScaleObject(mTargetPlayerA,
                new Vector3(fAttackScaleTimes, fAttackScaleTimes, fAttackScaleTimes), new Vector3(1, 1, 1), 0.02f);
        }

        /// <summary>
        /// Plays the job's attack process on the "frameAni" child of mAttackPos instead of on
        /// mAttackPos itself.
        /// </summary>
        public void PlayAttackEffect()
        {
            GameObject frameAni = UIHelper.GetChildByName(mAttackPos, "frameAni");
            HandleMgr.getInstance().AttackProcess(frameAni, nJob, isRtoB);
        }


        /// <summary>
        /// mAttAdjust[0] updates the source card and mAttAdjust[1] updates the target card. Entries
        /// beyond the second are ignored, and null entries are skipped.
        /// </summary>
        private void refFightData()
        {
            FightEventAttackNormal nmlEvent = (FightEventAttackNormal)eventData;
            if (nmlEvent == null)
                return;

            if (nmlEvent.mAttAdjust.Count <= 0)
                return;
            if (nmlEvent.mAttAdjust.Count >= 1)
            {
                AttribAdjust adjust = nmlEvent.mAttAdjust[0];
                if (adjust != null)
                {
                    refFightData(nmlEvent.iSourcePlayerID, adjust);
                }
            }

            if (nmlEvent.mAttAdjust.Count >= 2)
            {
                AttribAdjust adjust = nmlEvent.mAttAdjust[1];
                if (adjust != null)
                {
                    refFightData(nmlEvent.iTargetPlayerID, adjust);
                }
            }

        }
        /// <summary>
        /// Tag codes 1 to 6 map to the red card info and red index tag - 1, for example tag 3 gives
        /// index 2. Higher codes map to blue and tag - 7, for example tag 9 gives index 2.
        /// </summary>
        private void refFightData(int nTagCode, AttribAdjust attAdjust)
        {
            Controls.Controls.OCardInfo oCardInfo = null;
            if (nTagCode <= 6)
            {
                oCardInfo = FightManager.GetInst().GetFightForm().GetRedCardInfo();
            }
            else
            {
                oCardInfo = FightManager.GetInst().GetFightForm().GetBlueCardInfo();
            }
            if (oCardInfo == null)
                return;
            // Max MP and max HP are set before the current values. The speed goes both to the card
            // info and to the battle queue.
            oCardInfo.setMaxMp(attAdjust.nMaxMp);
            oCardInfo.setCurMp(attAdjust.nMp);
            oCardInfo.SetMaxHp(attAdjust.nMaxHp);
            m_bNewHandLead = oCardInfo.SetCurHp(attAdjust.nHp, "NormalAttack refFightData");
            oCardInfo.SetSpeed(attAdjust.nSpeed);
            BattleQueueInfo.BattleQueueInfoType battleType = nTagCode <= 6 ? BattleQueueInfo.BattleQueueInfoType.BattleQueueInfoType_Red : BattleQueueInfo.BattleQueueInfoType.BattleQueueInfoType_Blue;
            int nTagIndex = nTagCode <= 6 ? nTagCode - 1 : nTagCode - 6 - 1;
            BattleManager.GetInst().GetCurrentBattle().SetCardSpeed(battleType, nTagIndex, attAdjust.nSpeed);
        }

        /// <summary>
        /// Same first step as PlayAttack, but without starting the timed chain.
        /// </summary>
        private void StartAttack()
        {
            HandleMgr.getInstance().NormalAttackBegin(eventData, mTargetPlayerA, nJob, isRtoB);
        }

        /// <summary>
        /// Hides the block overlay when resources are cleared. This reads the defender's parent
        /// directly, so the defender must still exist.
        /// </summary>
        public override void OnClearRes()
        {
            GameObject cardObj = mTargetPlayerB.transform.parent.gameObject;
            UIFightBack fightBack = cardObj.GetComponentInChildren<UIFightBack>();
            if (fightBack == null)
                return;

            fightBack.HideFightBack();
        }
    }
}
