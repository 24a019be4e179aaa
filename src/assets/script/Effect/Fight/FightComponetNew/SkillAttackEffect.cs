/*
 * Plays one skill attack on the fight screen from a FightEventAttackNormal. It looks up the
 * skill's EffectInfo, scales the attacker and moves it forward, then plays the trigger,
 * dodge-trigger and attack animations and up to six configured effect slots on the target, showing
 * floating numbers as each slot starts. Playback is chained through FightEffectManager: a wait
 * effect is created per step, and its EE_TimeOut starts the real particle, path or animation. The
 * bitmask nPlayLogo tracks which counted effects are still running. Each done handler clears its
 * bit and calls CheckResult, and when the mask is zero the attack ends through
 * HandleMgr.AttackEnd, OnWaitEffectDone, refFightData and ComponentDone. Tag codes up to
 * SkillManager.BaseTargetNum are the red side and higher codes are the blue side.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Effect.Fight.FightComponetNew;
using Assets.Script.Effect.Fight;
using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using Assets.Script.Common;
using Assets.Script.Controls.Controls;
using Assets.Script.Controls.NewUICode.Fight;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    /// <summary>
    /// A fight component created per attack event. Construction only gathers data, and all playback
    /// begins in ActiveComponent, so a constructed but never activated instance shows nothing.
    /// </summary>
    class SkillAttackEffect : ComponentBase
    {
        // 技能用到的条件(用于技能会飘字)
        public static int PlayLogo_Trigger = 1; // 触发技能时
        /// <summary>
        /// Each PlayLogo value is a distinct power of two, so any set of them can be OR-ed into
        /// nPlayLogo and cleared one at a time with &amp;= ~flag without disturbing the others.
        /// </summary>
        public static int PlayLogo_Attack = 4;  // 技能攻击时
        public static int PlayLogo_Effect1 = 8; // 技能效果时
        public static int PlayLogo_Effect2 = 16; // 技能效果时
        public static int PlayLogo_Effect3 = 32; // 技能效果时
        public static int PlayLogo_Buff1 = 64;  // 技能Buff表现
        public static int PlayLogo_Buff2 = 128;  // 技能Buff表现
        public static int PlayLogo_Buff3 = 256;  // 技能Buff表现
        public static int PlayLogo_ShanBi = 512;  // 技能闪避表现
        public static int PlayLogo_Effect4 = 1024; // 技能效果时
        public static int PlayLogo_Effect5 = 2048; // 技能效果时
        public static int PlayLogo_Effect6 = 4096; // 技能效果时
        public static int PlayLogo_TriggerDodge = 8192; // 触发技能被闪避时
        // 攻击表现缩放时间
        public static float fAttackScaleTimes = 1.3f;
        //技能heven 1 时候 digits 配置
        static string sNumberHp = "Skill_Number_Hp";

        private const string mNomalShader = "Unlit/Transparent Colored";
        private const string mBlockShader = "Custom/HightLightColor";
        private const string mHitShader = "Custom/HightLightColor";
        // 怒气槽光效
        static string szAngerSlotEffect = "Effect/TX_UI_nuqicao";
        // 格挡效果
        static string szBlockEffect = "Effect/TX_Hit_Block";
        // 克制技能效果
        static string szKeZhi2 = "Effect/TX_hit_font_kezhi2";
        /// <summary>
        /// ShowHpWord picks szKeZhi2 when this component's tag code is on the red side (at most
        /// BaseTargetNum) and szKeZhi1 otherwise.
        /// </summary>
        static string szKeZhi1 = "Effect/TX_hit_font_kezhi";
        // 技能预设
        private FightEffectData mEffectData = new FightEffectData();

        // 技能名字 (ImageInfo.txt中配置)
        private string sSkillName1 = string.Empty;
        /// <summary>
        /// Both names are built in the constructor as GetImageInfoPath() plus image1 or image2, and
        /// they stay empty when the skill has no ImageInfoData. OnTriggerEffectStart applies them
        /// to the trigger particle.
        /// </summary>
        private string sSkillName2 = string.Empty;


        // 攻击目标  A(进攻者 ，B(受到攻击者)
        // 因为进攻者是通过位置来控制,故真正的攻击目标是effectPosB
        private GameObject mTargetPlayerA;
        /// <summary>
        /// The target card root. Hit tinting, push-back, dodge sliding and the block panel lookup
        /// all work on this object.
        /// </summary>
        private GameObject mTargetPlayerB;
        // 技能特效 A,B代表各闪
        private GameObject mEffectPosA;
        /// <summary>
        /// Anchor for everything shown on the target: hit particles, the frameAni attack animation,
        /// damage numbers and the dodge particle. Slots whose type value is even use mEffectPosA
        /// instead.
        /// </summary>
        private GameObject mEffectPosB;
        // 伤害数字特效
        private GameObject mEffectDigitalA;
        private GameObject mEffectDigitalB;
        // 技能起始动画
        private GameObject mEffectPosAni;
        /// <summary>
        /// Bitmask of counted effects still playing. PlayAttack resets it to 0, each playing effect
        /// ORs in its PlayLogo bit, and the attack can end only after every bit has been cleared
        /// again.
        /// </summary>
        private int nPlayLogo = 0;
        // 闪避
        private bool bHit = true;
        // 技能效果
        private EffectInfo mEffectInfo;
        // 职业特效起始动画
        private bool bPlayProgressEffect = false;
        private GameObject mMidEffectPosA;
        private GameObject mMidEffectPosB;
        /// <summary>
        /// True when the attacker's profession counters the defender's, as reported by
        /// UIHelper.IsKeZhi. A non-blocked number then also gets a counter overlay effect.
        /// </summary>
        bool bKeZhi = false;
        /// <summary>
        /// True only when the result is HR_Block. It switches slot 0 to the crit particle,
        /// suppresses screen shake in TargetHpChange, and routes numbers to the block display.
        /// </summary>
        bool bBlock = false;
        /// <summary>
        /// Set only by the second constructor.
        /// </summary>
        bool bTest = false;
        /// <summary>
        /// The second constructor fills all three entries with 30. The first constructor leaves
        /// them at 0.
        /// </summary>
        protected float[] effectValue = new float[3];
        /// <summary>
        /// Profession index of the attacker. initJob turns it into the attack animation path and
        /// the timing values.
        /// </summary>
        private int nJob = 0;
        /// <summary>
        /// Delay between SkillAttackBegin in StartAttackAction and PlayAttackEffect. initJob sets
        /// it per profession.
        /// </summary>
        float mBeHittenWaitTime = 0.0f;
        /// <summary>
        /// Set per profession by initJob together with mBeHittenWaitTime.
        /// </summary>
        float mHitEffectWaitTime = 0.0f;

        // 攻击者移动偏移值 
        private Vector3 mAttackMoveOffset = Vector3.zero;
        // 受击者移动偏移值 
        private Vector3 mTargetMoveOffset = Vector3.zero;
        // 攻击者A原始位置
        private Vector3 mPlayerATargetPos = Vector3.zero;
        // 受击者原始位置
        private Vector3 mPlayerBTargetPos = Vector3.zero;

        // 受击者技能附加Buff所处下标
        private int nAddBuffIndex = -1;
        /// <summary>
        /// Texture animation path played by PlayAttackEffect. It stays empty for any job other than
        /// 1, 2, 4 or 5.
        /// </summary>
        private string mAttackEffect = string.Empty;

        // 攻击属性改变
        public delegate void Delegate_AttChanged(int nTagCode, int nChangeValue, EffectType eventType);
        /// <summary>
        /// Static, so every subscriber hears every instance's changes. It is raised with a tag
        /// code, a signed change and an EffectType from HitStart, PlayEffectStart and
        /// OnHanldeJumpWord.
        /// </summary>
        public static event Delegate_AttChanged EvnAttChanged;

        /// <summary>
        /// Builds the component from live battle data. The attacker's profession is read from the
        /// red or blue battle queue by its tag code.
        /// </summary>
        public SkillAttackEffect(FightEventData fd, GameObject attackPlayer, GameObject defensePlayer, int iTagCode, GameObject effectPosA, GameObject effectPosB, Vector3 playerATargetPos, Vector3 playerBTargetPos, Vector3 targetMoveOffset, Vector3 attackMoveOffset, GameObject midEffectPosA, GameObject midEffectPosB)
            : base(fd)
        {
            SetTagCode(iTagCode);
            mTargetPlayerA = attackPlayer;
            mTargetPlayerB = defensePlayer;
            mEffectPosA = effectPosA;
            mEffectPosB = effectPosB;
            mMidEffectPosA = midEffectPosA;
            mMidEffectPosB = midEffectPosB;
            // Vector3 is a struct, so copying x, y and z one by one gives the same result as a
            // direct assignment.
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
            
            // The cast throws InvalidCastException if fd is not a FightEventAttackNormal. Every
            // later cast of eventData relies on this same type.
            FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)fd;
            this.mEffectInfo = NewSkillManager.GetInst().GetEffectInfo(fightEventAttack.nSkillId);
            // On a missing EffectInfo the constructor returns before the names, bHit and the job
            // are set. CreateComponent then sees the null mEffectInfo and ends the attack at once.
            if (this.mEffectInfo == null)
            {
                UIDebug.LogUI("没有技能效果, 效果Id 为" + fightEventAttack.nSkillId);
                return;
            }
            
            ImageInfoData info = NewSkillManager.GetInst().GetImageInfo (this.mEffectInfo.skillNameImg);
            if (info != null)
            {
                sSkillName1 = NewSkillManager.GetInst().GetImageInfoPath() + info.image1;
                sSkillName2 = NewSkillManager.GetInst().GetImageInfoPath() + info.image2;
            }
            // For example, a result of HR_MISS or 0 gives false, and HR_Block gives true, so a
            // blocked hit still plays the effect slots.
            bHit = fightEventAttack.mResult != (byte)HitResult.HR_MISS && fightEventAttack.mResult != 0;

            // Tag codes from 1 to BaseTargetNum map to red queue index tag-1, and higher codes map
            // to blue index tag-1-BaseTargetNum. For example, tag BaseTargetNum+1 becomes blue
            // index 0.
            if (fd.iSourcePlayerID <= SkillManager.BaseTargetNum)
            {
                nJob = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Red,fd.iSourcePlayerID-1);
            }
            else
            {
                nJob = BattleManager.GetInst().GetCurrentBattle().GetCardProfessionIndex(BattleQueueInfo.BattleQueueInfoType.BQIT_Blue, fd.iSourcePlayerID - 1-SkillManager.BaseTargetNum);
            }

            initJob(nJob);

        }

        /// <summary>
        /// Variant that takes the profession and EffectInfo from the caller instead of the battle
        /// queue. It does not call SetTagCode and does not store the mid effect positions.
        /// </summary>
        public SkillAttackEffect(FightEventData fd, int job, GameObject attackPlayer, GameObject defensePlayer,  GameObject effectPosA, GameObject effectPosB, EffectInfo effectInfo, Vector3 playerATargetPos, Vector3 playerBTargetPos, Vector3 targetMoveOffset, Vector3 attackMoveOffset)
            : base(fd)
        {
            mTargetPlayerA = attackPlayer;
            mTargetPlayerB = defensePlayer;
            mEffectPosA = effectPosA;
            mEffectPosB = effectPosB;
    
            FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)fd;
            this.mEffectInfo = NewSkillManager.GetInst().GetEffectInfo( fightEventAttack.nSkillId);
            if (this.mEffectInfo == null)
            {
                UIDebug.LogError("没有技能效果, 效果Id 为" + fightEventAttack.nSkillId);
                return;
            }

            ImageInfoData info = NewSkillManager.GetInst().GetImageInfo(this.mEffectInfo.skillNameImg);
            if (info != null)
            {
                sSkillName1 = NewSkillManager.GetInst().GetImageInfoPath() + info.image1;
                sSkillName2 = NewSkillManager.GetInst().GetImageInfoPath() + info.image2;
            }

            // The skill-name images were already read from the EffectInfo looked up by nSkillId,
            // and only then is the caller's effectInfo stored. If that lookup failed, the early
            // return above means the caller's effectInfo is never stored.
            this.mEffectInfo = effectInfo;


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

            // Fills all three effectValue entries with 30.
            for (int i = 0; i < 3; i++)
            {
                effectValue[i] = 30;
            }
        

            bHit = fightEventAttack.mResult != (byte)HitResult.HR_MISS && fightEventAttack.mResult != 0;
            bTest = true;
            nJob = job;
            initJob(job);
        }

        /// <summary>
        /// Only jobs 1, 2, 4 and 5 have a case. Any other job keeps an empty mAttackEffect and zero
        /// waits, so PlayAttackEffect follows SkillAttackBegin immediately. For example, job 4
        /// waits 0.7 s before the attack animation.
        /// </summary>
        private void initJob(int job)
        {
            switch (job)
            {
                case 1://骑兵
                    mAttackEffect = PlayAttackProcess.mAttackProgressEffect_QiBing;
                    mBeHittenWaitTime = 0.6f;
                    mHitEffectWaitTime = 0.35f;
                    break;
                case 2://步兵
                    mAttackEffect = PlayAttackProcess.mAttackProgressEffect_BuBing;
                    mBeHittenWaitTime = 0.2f;
                    mHitEffectWaitTime = 0.3f;
                    break;
                case 4://谋士
                    mAttackEffect =  PlayAttackProcess.mAttackProgressEffect_MouShi1;
                    mBeHittenWaitTime = 0.7f;
                    mHitEffectWaitTime = 0.2f;
                    break;
                case 5://弓兵
                    mAttackEffect = PlayAttackProcess.mAttackProgressEffect_GongBing;
                    mBeHittenWaitTime = 0.6f;
                    mHitEffectWaitTime = 0.5f;
                    break;
            }

        }
        #region Component 实现
        /// <summary>
        /// Activation runs ActiveComponent, then Init, then CreateComponent.
        /// </summary>
        override public void ActiveComponent()
        {
            Init();
        }

        override public void Init()
        {
            CreateComponent();
            //下面有实现
        }
		
        override public void CreateComponent()
        {
            this.mComponentType = ComponentType.CT_EffectAttack;
            base.CreateComponent();

			// Both professions are read before the null-EffectInfo check, so bKeZhi is set even
			// for attacks that end immediately.
			this.bKeZhi = UIHelper.IsKeZhi(BattleManager.GetInst().GetCurrentBattle().GetCardProfession(this.eventData.iSourcePlayerID),	BattleManager.GetInst().GetCurrentBattle().GetCardProfession(this.eventData.iTargetPlayerID));

			// Updates the round display to this event's round before any playback or early exit.
			FightManager.GetInst().GetFightForm().setRound(this.eventData.iRoundID);
			if(this.mEffectInfo == null)
			{
				// Without EffectInfo nothing is played. OnAttackEnd still runs the normal end
				// chain, which refreshes card data and completes the component.
				OnAttackEnd();
				return;
			}
			FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
			this.bBlock = fightEventAttack.mResult == (byte)HitResult.HR_Block;
            // A defender that is hidden, escaped or dead gets no animation. Card data is still
            // refreshed by the end chain.
            if (fightEventAttack.nState == (byte)AttackState.AS_Hide || fightEventAttack.nState == (byte)AttackState.AS_Escape || fightEventAttack.nState == (byte)AttackState.AS_Die)
            {
                PlaySkipAttack();
            }
            else
            {
                // PlayMpBlock makes both cards visible before PlayAttack scales and moves the
                // attacker.
                PlayMpBlock();
                PlayAttack();
            }
        }

        /// <summary>
        /// Shows both cards, plays the anger-slot effect at the attacker's effect position for 0.65
        /// s, and stops the card's MP effect.
        /// </summary>
        protected void PlayMpBlock()
        {
            ((Component)FightManager.GetInst().getCardInfo(eventData.iSourcePlayerID)).gameObject.SetActive(true);
            ((Component)FightManager.GetInst().getCardInfo(eventData.iTargetPlayerID)).gameObject.SetActive(true);
            GameObject relativeEffectPos = FightManager.GetInst().getCardInfo(eventData.iSourcePlayerID).GetEffectPos();

            HandleMgr.getInstance()
                .OnlyEffect(
                    relativeEffectPos,
                    szAngerSlotEffect,
                    0.65f,
                    true);
            FightManager.GetInst().getCardInfo(eventData.iSourcePlayerID).StopMpEffectPlay();
        }

        /// <summary>
        /// 播放攻击逻辑
        /// </summary>
        protected void PlayAttack()
        {
            // Starts from an empty mask so flags left by an earlier run cannot hold up or end this
            // attack.
            nPlayLogo = 0;
            // Setting the Attack bit up front keeps the attack alive during the attStartTime and
            // mBeHittenWaitTime delays, before PlayAttackEffect creates the animation.
            if (this.mEffectInfo.attEffect1.Length != 0)
            {
                this.nPlayLogo |= (PlayLogo_Attack);
            }
            nAddBuffIndex = -1;
            // Passes no completion callback, so shot buffs play alongside the attack and never
            // delay its end.
            CheckBuffShot(null);
            // StartAttack moves the attacker at once. The trigger effects only queue waits, which
            // start their particles later.
            StartAttack();
            PlayTriggerEffect();
            PlayTriggerDodgeEffect();

            // The attack animation starts after attStartTime plus mBeHittenWaitTime. For example,
            // 0.3 s plus 0.6 s for job 1 gives 0.9 s.
            HandleMgr.getInstance().WaitTimes(mEffectInfo.attStartTime, StartAttackAction);
            // Runs right away, so each slot's start time counts from now and not from
            // StartAttackAction.
            OnHitEnemy();            
        }

        /// <summary>
        /// Tells HandleMgr to begin the attacker's attack motion. The direction comes from IsRToB,
        /// and the attack animation is then delayed by the job's mBeHittenWaitTime.
        /// </summary>
        void StartAttackAction()
        {
            HandleMgr.getInstance().SkillAttackBegin(eventData, mTargetPlayerA, mAttackMoveOffset, nJob, IsRToB(), 0, null);            
            HandleMgr.getInstance().WaitTimes(mBeHittenWaitTime, PlayAttackEffect);
        }
        /// <summary>
        /// 播放被攻击逻辑
        /// </summary>
        void OnHitEnemy()
        {
            // A hit plays every configured slot. A miss plays only the dodge, and no slot effects
            // or numbers are shown.
            if (this.bHit)
            {
                // Six slots are tried. PlaySkillEffect drops indices at or above
                // NEWSKILLEFFECTPARTICLEMAXINDEX and slots with an empty or "0" effect name.
                for (int i = 0; i < 6; i++)
                {
                    PlaySkillEffect(i);
                }
            }
            else
            {
                UIDebug.LogUI("技能闪避了===============================");
                PlayShanBi();
            }
        }


        /// <summary>
        /// 跳过攻击逻辑
        /// </summary>
        protected void PlaySkipAttack()
        {
            OnAttackEnd();
        }

        /// <summary>
        /// Refreshes card data and then ends. OnWaitEffectDone refreshes the data a second time at
        /// the end.
        /// </summary>
        private void OnEffectStop(int hashCode)
        {
            refFightData();
            OnAttackEnd();
        }
        private void OnMiss(int hashCode)
        {
        }
        private void OnFinsh(int hashCode)
        {
            OnAttackEnd();
        }

        /// <summary>
        /// Every done handler calls this after clearing its bit. For example, a mask of
        /// Trigger|Effect1 = 9 becomes 8 when the trigger finishes, so nothing ends yet; it becomes
        /// 0 when slot 0 finishes, and the attack ends.
        /// </summary>
        private void CheckResult()
        {
            if (this.nPlayLogo == 0)
            {
                OnEffectEnd(0);
            }
        }

        private void OnEffectEnd(int hashCode)
        {
            OnAttackEnd();
        }
        /// <summary>
        /// 特效播放通用方法
        /// </summary>
        public void PlayTriggerEffect()
        {
            
            // Key 2 of the wait effect is its duration. The particle is started when the wait
            // sends EE_TimeOut.
            Dictionary<byte, object> initParams = new Dictionary<byte, object>();
            // Key 2 of the wait is triggerStartTime, measured on the attacker object.
            initParams[2] = this.mEffectInfo.triggerStartTime;
            FightEffectBase waitBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, this.mTargetPlayerA, initParams, true);
            
            initParams = new Dictionary<byte, object>();
            initParams[3] = this.mEffectInfo.triggerEffect;
            initParams[2] = this.mEffectPosA;
            // Key 3 is the particle path, key 2 its anchor and key 4 its play time. The particle
            // is created unstarted, with false as the last argument.
            initParams[4] = this.mEffectInfo.triggerTime;
            FightEffectBase skillEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, this.mEffectPosA, initParams, false);

            waitBase.RegisterEvent((byte)WaitEffect.EffectEvent.EE_TimeOut, skillEffect.HashCode);
            // Subscriptions are made before the bit is set. The Trigger bit is always set, so
            // every attack waits for its trigger particle to finish.
            skillEffect.EvnFightEffectDone += OnTriggerEffectDone;
            ((ParticleEffect)skillEffect).EvnParticleEffectLoad += OnTriggerEffectStart;
            this.nPlayLogo |= (PlayLogo_Trigger);
        }

        /// <summary>
        /// Runs when the trigger particle has loaded. It puts the skill-name images on the
        /// UIEffectName of the loaded object, if it has one.
        /// </summary>
        public void OnTriggerEffectStart(GameObject mParticle, object loadParam1, object loadParam2)
        {
            GameObject effect = mParticle;
            if(effect != null)
            {
                UIEffectName uiName = effect.GetComponent<UIEffectName>();
                if(uiName != null)
                {
                    uiName.setName1Image(sSkillName1);
                    uiName.setName2Image(sSkillName2);
                }
            }
        }

        /// <summary>
        /// Clears the Trigger bit and checks whether the attack can end.
        /// </summary>
        public void OnTriggerEffectDone(int hashCode)
        {
            this.nPlayLogo &= ~PlayLogo_Trigger;
            CheckResult();
        }
        /// <summary>
        /// 特效闪避播放通用方法
        /// </summary>
        public void PlayTriggerDodgeEffect()
        {
            //如果技能没有闪避效果则直接跳过
            if (string.Empty == this.mEffectInfo.triggerDodgeEffect)
            {
                // A skill with no dodge trigger neither sets the TriggerDodge bit nor schedules
                // its floating number.
                return;
            }
            Dictionary<byte, object> initParams = new Dictionary<byte, object>();
            initParams[2] = this.mEffectInfo.triggerDodgeStartTime;

            FightEffectBase waitBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, this.mTargetPlayerA, initParams, true);
            // The dodge number shows when the wait ends, at the same moment the dodge particle
            // starts.
            waitBase.EvnFightEffectDone += this.PlayDodgeJumpWord;
            initParams = new Dictionary<byte, object>();
            initParams[3] = this.mEffectInfo.triggerDodgeEffect;
            initParams[2] = this.mEffectPosA;
            initParams[4] = this.mEffectInfo.triggerDodgeTime;
            FightEffectBase skillEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, this.mEffectPosA, initParams, false);

            waitBase.RegisterEvent((byte)WaitEffect.EffectEvent.EE_TimeOut, skillEffect.HashCode);
            skillEffect.EvnFightEffectDone += OnTriggerDodgeEffectDone;
            ((ParticleEffect)skillEffect).EvnParticleEffectLoad += OnTriggerDodgeEffectStart;
            this.nPlayLogo |= (PlayLogo_TriggerDodge); 

        }

        /// <summary>
        /// Shows slot 1's value (0 when the value list has fewer than two entries) above the
        /// attacker. It stays for triggerDodgeJumpTime, or 10 when that time is not positive.
        /// </summary>
        private void PlayDodgeJumpWord(int hashCode)
        {
            float waitTime = 10;
            if (this.GetJumpWordWaitTime(FightConstant.NEWSKILLEFFECTPARTICLEMAXINDEX) > 0)
            {
                waitTime = this.GetJumpWordWaitTime(FightConstant.NEWSKILLEFFECTPARTICLEMAXINDEX);
            }


            //播放飘字的时候播放效果
            int n = this.getEffectValue(1);
            HandleMgr.getInstance().JumpWord(mEffectPosA, n, "Skill_Attack_HP_Changed", waitTime);

        }

        public void OnTriggerDodgeEffectStart(GameObject mParticle, object loadParam1, object loadParam2)
        {
            
        }

        /// <summary>
        /// Clears the TriggerDodge bit and checks whether the attack can end.
        /// </summary>
        public void OnTriggerDodgeEffectDone(int hashCode)
        {
            this.nPlayLogo &= ~PlayLogo_TriggerDodge;
            CheckResult();
        }


        #endregion
        #region 播放技能攻击效果
        /// <summary>
        /// Plays the job's attack texture animation on the target's frameAni child. Key 5 is
        /// !IsRToB(), so it is set only when the attacker is on the blue side.
        /// </summary>
        public void PlayAttackEffect()
        {
            Dictionary<byte, object> initParams = new Dictionary<byte, object>();
            FightEffectBase skillEffect = null;
            if (this.mEffectInfo.attEffect1.Length != 0)
            {
                // If mEffectPosB has no frameAni child, null is stored as the anchor.
                GameObject attackAni = UIHelper.GetChildByName(mEffectPosB, "frameAni", false, false); ;
                initParams[2] = attackAni;
                initParams[3] = this.mAttackEffect;
                initParams[4] = this.mEffectInfo.attTime;
                initParams[5] = !IsRToB();
                initParams[6] = true;
                initParams[7] = ResUse.EmFight_NormalAttack;
                skillEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_TextureAni, mEffectPosB, initParams, false);
            }

            // Only a created effect is started. The Attack bit is set in PlayAttack when
            // attEffect1 is non-empty, so the end waits for it.
            if (skillEffect != null)
            {
                skillEffect.EvnFightEffectDone += OnAttackEffectDone;
                skillEffect.StartEffect();
                this.nPlayLogo |= (PlayLogo_Attack);
            }
        }

        /// <summary>
        /// Clears the Attack bit and checks whether the attack can end.
        /// </summary>
        private void OnAttackEffectDone(int hashCode)
        {
            nPlayLogo &= ~PlayLogo_Attack;
            CheckResult();
        }


        /// <summary>
        /// Chooses what an HP-change slot shows. When slot 0's name holds '|'-separated variants,
        /// slot 0 picks a variant by value count, a zero value shows the dodge particle, and later
        /// non-zero slots get only a timing wait. A single-name skill keeps sEffect, except that a
        /// blocked slot 0 shows the crit particle.
        /// </summary>
        protected FightEffectBase TargetHpChange(int nIndex, float fTime, string sEffect, int nValue)
        {
            FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;			 
            string[] names = this.getEffectName(0).Split('|');						
            if (names.Length != 1)
            {				
                // A slot with no matching value returns null, so no bit is set and the slot does
                // not hold up the end.
                if (nIndex >= fightEventAttack.mValueList.Count)
                {					
                    return null;
                }
                if (nIndex == 0)
                {
                    if (nValue != 0)
                    {
                        // For example, with names "a|b|c", 2 values pick "b", 3 values pick "c",
                        // and 4 values pick names[2], also "c".
                        if (fightEventAttack.mValueList.Count == 4)
                        {
                            sEffect = names[fightEventAttack.mValueList.Count - 2];
                        }
                        else
                        {
                            sEffect = names[fightEventAttack.mValueList.Count - 1];
                        }
                    }
                    else
                    {						
                        sEffect = "Effect/TX_JN_buff_shanbi";
                    }					
                }
                else
                {					
                    if (nValue == 0)
                    {
                        sEffect = "Effect/TX_JN_buff_shanbi";
                    }
                    else
                    {
                        // A plain wait of fTime stands in for the particle, so the slot still
                        // raises start and done. The start shows its number, and the done clears
                        // its bit.
                        Dictionary<byte, object> _initParams = new Dictionary<byte, object>();
                        _initParams[2] = fTime;
                        FightEffectBase _fightWait = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mEffectPosB, _initParams, false);
                        return _fightWait;
                    }
                }
            }
            else
            {				
                if (nIndex == 0 && this.bBlock)
                {					
                    sEffect = "Effect/TX_JN_hit_baoJi";
                }
            }


            Dictionary<byte, object> initParams = new Dictionary<byte, object>();
            initParams[3] = sEffect;
            initParams[2] = mEffectPosB;
            initParams[4] = fTime;
            FightEffectBase skillEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectPosB, initParams, false);
            // 播放受伤音效
            PlaySound("Media/Music/Fitht_Dead");

			// A blocked hit shakes in ShowHpWord instead, so it is not shaken twice.
			if(this.mEffectInfo.bIsHitShake && !this.bBlock)
			{
				HandleMgr.getInstance().ShakeEffect(10,0.1f,5,fTime);
			}
			
			return skillEffect;
		}


        /// <summary>
        /// Builds one slot: a wait of the slot's start time on the attacker, plus the slot's
        /// effect, which that wait's timeout starts. It returns null for an out-of-range or empty
        /// slot, and then no bit is set.
        /// </summary>
        protected FightEffectBase PlaySkillEffect(int index)
		{
			if (index < 0 || index >= FightConstant.NEWSKILLEFFECTPARTICLEMAXINDEX)
			{
				return null;
			}
			
			// The value is read as int, held as float, and cast back to int for TargetHpChange.
			float _fNum = this.getEffectValue(index);
			// Taken from value index 3 when there are four or more values, or from index 2 when
			// there are exactly three (see getSpeedValue).
			float _fSpeedValue = this.getSpeedValue();
			string _sEffName = this.getEffectName(index);
			// Returns before any wait is created, so an unused slot leaves no trace.
			if (_sEffName.Length == 0 || _sEffName.Equals("0"))
			{
				return null;
			}
			
			float _fTime = this.getEffectTime(index);
			Dictionary<byte, object> initParams = new Dictionary<byte, object>();
			initParams[2] = this.getEffectStartTime(index);
           
			FightEffectBase waitBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, this.mTargetPlayerA, initParams,true);
			
			FightEffectBase skillEffectBase = null;
			initParams = new Dictionary<byte, object>();
			EffectType eEffectType = getEffectType(index);
			switch (eEffectType)
			{
				case EffectType.EffectType_TargetHp:					
					skillEffectBase = this.TargetHpChange(index, _fTime, _sEffName, (int)_fNum);
					this.AddEffectHandle(skillEffectBase, index);					
					break;
				case EffectType.EffectType_AttackSpeedPosToZero:
				case EffectType.EffectType_TargetSpeedPosToZero:
					// The side whose speed is reset is the source for the Attack type and the
					// target for the Target type. Tags above BaseTargetNum count as blue.
					bool _bAttackIsRed = true;
					if (eEffectType == EffectType.EffectType_AttackSpeedPosToZero)
					{
						if (eventData.iSourcePlayerID > SkillManager.BaseTargetNum)
						{
							_bAttackIsRed = false;
						}
					}
					else
					{
						if (eventData.iTargetPlayerID > SkillManager.BaseTargetNum)
						{
							_bAttackIsRed = false;
						}
					}
					
					
					// The speed reset plays only outside boss battles and only when the speed
					// value is exactly 1. Otherwise a zero-length wait lets the slot finish at
					// once with its number.
					if(BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss
					   && _fSpeedValue == 1)
					{
						HandleMgr.getInstance().SpeedPosToZero(_bAttackIsRed, getEffectStartTime(index));
					}
					else
					{
						_fTime = 0.0f;
					}
					
					initParams = new Dictionary<byte, object>();
					initParams[2] = _fTime;
					
					skillEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, this.mTargetPlayerA, initParams, false);
					this.AddEffectHandle(skillEffectBase, index);
					break;
				case EffectType.EffectType_AttackMpNeedle:
				case EffectType.EffectType_TargetMpNeedle:
					// The needle's side is the source for the Attack type and the target for the
					// Target type. The MP loss itself is reported in PlayEffectStart when the slot
					// starts.
					bool _bIsRed = true;
					if (eEffectType == EffectType.EffectType_AttackMpNeedle)
					{
						if (eventData.iSourcePlayerID > SkillManager.BaseTargetNum)
						{
							_bIsRed = false;
						}
					}
					else
					{
						if (eventData.iTargetPlayerID > SkillManager.BaseTargetNum)
						{
							_bIsRed = false;
						}
					}
					
					HandleMgr.getInstance().MpNeedle(_bIsRed, getEffectStartTime(index));
					initParams = new Dictionary<byte, object>();
					initParams[2] = _fTime;
					
					skillEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, this.mTargetPlayerA, initParams, false);
					this.AddEffectHandle(skillEffectBase, index);
					
					break;
				default:
					// Other types play a particle on the target, or on the attacker when the
					// type's enum value is even (see isSelfEffect).
					GameObject _effectPos = mEffectPosB;
					if (isSelfEffect(index))
					{
						_effectPos = mEffectPosA;
					}
					
					initParams[3] = _sEffName;
					initParams[2] = _effectPos;
					initParams[4] = _fTime;
					
					skillEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle,
					                                                         _effectPos,
					                                                         initParams, false);
					
					
					this.AddEffectHandle(skillEffectBase, index);
					break;
			}
			
			// When no effect was created, the wait still runs but starts nothing.
			if (skillEffectBase != null)
			{
				waitBase.RegisterEvent((byte)WaitEffect.EffectEvent.EE_TimeOut, skillEffectBase.HashCode);
			}
			return skillEffectBase;
		}

		/**
		 * 绑定技能特效和伤害
		 **/
		protected void AddEffectHandle(FightEffectBase effectBase, int index)
		{
			// A null effect gets no bit, so the attack's end does not wait for that slot.
			if (effectBase == null)
			{
				return;
			}
			
			// Each slot index from 0 to 5 gets its own PlayLogo bit and handler set. A load
			// handler is added only to particles, because only particles carry the UIEffectName
			// images.
			switch (index)
			{
				case 0:
					if (effectBase is ParticleEffect)
					{
						((ParticleEffect)effectBase).EvnParticleEffectLoad += OnOneEffectLoad;
					}
					nPlayLogo |= PlayLogo_Effect1;
					effectBase.EvnFightEffectStart += OnOneEffectStart;
					effectBase.EvnFightEffectDone += OnOneEffectDone;
					break;
				case 1:
					if (effectBase is ParticleEffect)
					{
						((ParticleEffect)effectBase).EvnParticleEffectLoad += OnTwoEffectLoad;
					}
					nPlayLogo |= PlayLogo_Effect2;
					effectBase.EvnFightEffectStart += OnTwoEffectStart;
					effectBase.EvnFightEffectDone += OnTwoEffectDone;
					break;
				case 2:
					if (effectBase is ParticleEffect)
					{
						((ParticleEffect)effectBase).EvnParticleEffectLoad += OnThreeEffectLoad;
					}
					nPlayLogo |= PlayLogo_Effect3;
					effectBase.EvnFightEffectStart += OnThreeEffectStart;
					effectBase.EvnFightEffectDone += OnThreeEffectDone;
					break;
				case 3:
					if (effectBase is ParticleEffect)
					{
						((ParticleEffect)effectBase).EvnParticleEffectLoad += OnFourEffectLoad;
					}
					nPlayLogo |= PlayLogo_Effect4;
					effectBase.EvnFightEffectStart += OnFourEffectStart;
					effectBase.EvnFightEffectDone += OnFourEffectDone;
					break;
				case 4:
					if (effectBase is ParticleEffect)
					{
						((ParticleEffect)effectBase).EvnParticleEffectLoad += OnFiveEffectLoad;
					}
					nPlayLogo |= PlayLogo_Effect5;
					effectBase.EvnFightEffectStart += OnFiveEffectStart;
					effectBase.EvnFightEffectDone += OnFiveEffectDone;
					break;
				case 5:
					if (effectBase is ParticleEffect)
					{
						((ParticleEffect)effectBase).EvnParticleEffectLoad += OnSixEffectLoad;
					}
					nPlayLogo |= PlayLogo_Effect6;
					effectBase.EvnFightEffectStart += OnSixEffectStart;
					effectBase.EvnFightEffectDone += OnSixEffectDone;
					break;
			}
		}

		/// <summary>
		/// Clears the Buff1 bit and checks whether the attack can end. The Buff2 and Buff3 handlers
		/// below work the same way.
		/// </summary>
		public void OnBuff1Done(int hashCode)
		{
			nPlayLogo &= ~PlayLogo_Buff1;
			CheckResult();
		}
		public void OnBuff2Done(int hashCode)
		{
			nPlayLogo &= ~PlayLogo_Buff2;
			CheckResult();
		}
		public void OnBuff3Done(int hashCode)
		{
			nPlayLogo &= ~PlayLogo_Buff3;
			CheckResult();
		}

		/// <summary>
		/// 设置特效名字
		/// </summary>
		/// <param name='index'>
		/// Index.
		/// </param>
		/// <param name='mParticle'>
		/// M particle.
		/// </param>
		protected void SetEffectName(int index, GameObject mParticle)
		{
			// Looks up the slot's word image id. When image data exists, both name images, with
			// the path prefix, go onto the loaded particle's UIEffectName.
			int _iImage = this.getEffectImage(index);
			ImageInfoData _imageInfo = NewSkillManager.GetInst().GetImageInfo(_iImage);
			if (_imageInfo != null)
			{
				EffectType _eType = this.getEffectType(index);
				GameObject pos = null;
				if ((int)_eType % 2 == 0)
				{
					pos = mEffectPosA;
				}
				else
				{
					pos = mEffectPosB;
				}

				GameObject effect = mParticle;
				if (effect != null)
				{
					UIEffectName uiName = effect.GetComponent<UIEffectName>();
					if (uiName != null)
					{
						uiName.setName1Image(NewSkillManager.GetInst().GetImageInfoPath() + _imageInfo.image1);
						uiName.setName2Image(NewSkillManager.GetInst().GetImageInfoPath() + _imageInfo.image2);
					}
				}
			}
		}
        /// <summary>
        ///  跳出下一行伤害数字
        /// </summary>
        protected void OnOneJumpWord()
        {
			// Each JumpWord wrapper forwards its fixed slot index, from 0 to 5, to
			// OnHanldeJumpWord.
			OnHanldeJumpWord(0);
        }
        
        /// <summary>
        /// 跳出下一行伤害数值
        /// </summary>
        protected void OnTwoJumpWord()
        {
			OnHanldeJumpWord(1);
        }

        /// <summary>
        /// 跳出下一行伤害数值
        /// </summary>
        protected void OnThreeJumpWord()
        {
			OnHanldeJumpWord(2);
        }
        protected void OnFourJumpWord()
        {
			OnHanldeJumpWord(3);
        }

        protected void OnFiveJumpWord()
        {
			OnHanldeJumpWord(4);
        }
		
		protected void OnSixJumpWord()
		{
			OnHanldeJumpWord(5);
		}

        /// <summary>
        /// Every start handler runs the same order: hit reaction and MP needle reporting, then the
        /// slot 0 hit buffs, then the floating number.
        /// </summary>
        protected void OnOneEffectStart(int hashCode)
        {
			OnHandleEffectStart(0);
			OnHandleEffect(0);
			OnOneJumpWord();
        }
        
        protected void OnTwoEffectStart(int hashCode)
        {
			OnHandleEffectStart(1);
			OnHandleEffect(1);
			OnTwoJumpWord();
        }
        
        protected void OnThreeEffectStart(int hashCode)
        {
			OnHandleEffectStart(2);
			OnHandleEffect(2);
			OnThreeJumpWord();
        }
        protected void OnFourEffectStart(int hashCode)
        {
			OnHandleEffectStart(3);
			OnHandleEffect(3);
			OnFourJumpWord();
        }

        protected void OnFiveEffectStart(int hashCode)
        {
			OnHandleEffectStart(4);
			OnHandleEffect(4);
			OnFiveJumpWord();
        }
		protected void OnSixEffectStart(int hashCode)
		{
			OnHandleEffectStart(5);
			OnHandleEffect(5);
			OnSixJumpWord();
		}

		
		/// <summary>
		/// Each load handler forwards its fixed slot index to SetEffectName.
		/// </summary>
		protected void OnOneEffectLoad(GameObject mParticle, object loadParam1, object loadParam2)
		{
			SetEffectName(0, mParticle);
		}
		
		protected void OnTwoEffectLoad(GameObject mParticle, object loadParam1, object loadParam2)
		{
			SetEffectName(1, mParticle);
		}
		
		protected void OnThreeEffectLoad(GameObject mParticle, object loadParam1, object loadParam2)
		{			
			SetEffectName(2, mParticle);
		}
        protected void OnFourEffectLoad(GameObject mParticle, object loadParam1, object loadParam2)
        {
			SetEffectName(3, mParticle);
        }

        protected void OnFiveEffectLoad(GameObject mParticle, object loadParam1, object loadParam2)
        {
			SetEffectName(4, mParticle);
        }
		
		protected void OnSixEffectLoad(GameObject mParticle, object loadParam1, object loadParam2)
		{
			SetEffectName(5, mParticle);
		}
        
        /// <summary>
        /// Each done handler clears its slot's bit before CheckResult, so the slot that finishes
        /// last ends the attack.
        /// </summary>
        protected void OnOneEffectDone(int hashCode)
        {
            nPlayLogo &= ~PlayLogo_Effect1;
			OnHandleEffectDone(0);
            CheckResult();
        }

        protected void OnTwoEffectDone(int hashCode)
        {
            nPlayLogo &= ~PlayLogo_Effect2;
			OnHandleEffectDone(1);
            CheckResult();
        }
        
        protected void OnThreeEffectDone(int hashCode)
        {
            nPlayLogo &= ~PlayLogo_Effect3;
			
			OnHandleEffectDone(2);
            CheckResult();
        }
        protected void OnFourEffectDone(int hashCode)
        {
            nPlayLogo &= ~PlayLogo_Effect4;
			OnHandleEffectDone(3);
            CheckResult();
        }

        protected void OnFiveEffectDone(int hashCode)
        {
            nPlayLogo &= ~PlayLogo_Effect5;
			OnHandleEffectDone(4);
            CheckResult();
        }

		protected void OnSixEffectDone(int hashCode)
		{
			nPlayLogo &= ~PlayLogo_Effect6;
			OnHandleEffectDone(5);
			CheckResult();
		}


		#endregion

        /// <summary>
        /// 技能自身的特效,暂时没有用到
        /// </summary>
        public void PlaySelfEffect()
        {
            // This effect sets no bit and registers no done handler, so it never delays the end of
            // the attack.
            if(mEffectInfo.selfEffect.Length == 0)
            {
                return;
            }
            Dictionary<byte, object> initParams = new Dictionary<byte, object>();
            initParams[2] = this.mEffectInfo.selfStartTime;
            FightEffectBase waitBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, this.mTargetPlayerA, initParams, true);


            initParams = new Dictionary<byte, object>();
            initParams[3] = this.mEffectInfo.selfEffect;
            initParams[2] = this.mEffectPosA;
            initParams[4] = this.mEffectInfo.selfTime;
            FightEffectBase skillEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, this.mEffectPosA, initParams, false);
            
            
            waitBase.RegisterEvent((byte)WaitEffect.EffectEvent.EE_TimeOut, skillEffect.HashCode);
        }

		/**
		 * 特效开始时的处理
		 **/
		private void OnHandleEffectStart(int index)
		{
			// An HP-change slot pushes the target back, plays a normal or heavy-hit sound, tints
			// every UITexture under the target, and starts the hit timer. Every slot then goes on
			// to PlayEffectStart.
			EffectType eType = getEffectType(index);
			if (eType == EffectType.EffectType_TargetHp)
			{
                // 播放受伤动画
                TargetPlayBack();
                if (!bBlock)
                {
                    PlaySound("Media/Music/Fight_Beaten");
                }
                else
                {
                    AudioPlayer.GetIns().PlayEffectSound("Media/Music/Fight_Bash_Beaten");
                    NewCardInfo _pCard = BattleManager.GetInst().GetCardData(eventData.iTargetPlayerID);
                    if (_pCard != null)
                    {
                        // A blocked hit also broadcasts the target card's heavy-hit random sound,
                        // when the card data exists.
                        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam(_pCard.m_nSoundId, AudioPlayer.RandomSoundType.EmHeaveHit));
                    }
                }



				//播放打击受伤
				UITexture[] uts = mTargetPlayerB.GetComponentsInChildren<UITexture>();
				foreach (UITexture ut in uts)
				{
					// An existing TweenColor is reused instead of adding a second one.
					TweenColor tc = ut.gameObject.GetComponent<TweenColor>();
					if (tc == null)
					{
						tc = ut.gameObject.AddComponent<TweenColor>();
					}
					// The tint fades from dark red to white over 1 / (speed scale × target scale).
					// For example, a speed scale of 1 with a multi-hit scale of 5 gives 0.2 s.
					tc.from = new Color(0.61f, 0.02f, 0.02f);
					tc.to =  new Color(1.0f,1.0f,1.0f);

					//获得打击的倍数
					tc.duration = 1.0f / FightEffectManager.GetInst().FightEffectSpeedScale / this.GetTargetScale();
				}
					
				this.HitStart();
			}
			
			this.PlayEffectStart(index);
		}

		/// <summary>
		/// 打击开始的处理
		/// </summary>
		private void HitStart()
		{			
			Dictionary<byte,object> initParams = new Dictionary<byte, object>();
			// The wait matches the hit scale. For example, 1 / 5 = 0.2 s for multi-hit and 1 s
			// otherwise, after which HitEnd clears the tint.
			initParams[2] = 1.0f / this.GetTargetScale();
		
			FightEffectBase wait = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerB, initParams, true);
			wait.EvnFightEffectDone += this.HitEnd;

			// The MP report is only computed when EvnAttChanged has listeners. The early returns
			// below do not cancel the HitEnd wait already registered.
			if(ReferenceEquals(EvnAttChanged, null) == false)
			{
				FightEventAttackNormal _pFightAttackEvent = (FightEventAttackNormal)this.eventData;
				if(_pFightAttackEvent == null)
				{
					return;
				}

				if(_pFightAttackEvent.mAttAdjust.Count <= 0)
				{
					return;
				}

				AttribAdjust _paraAtt = _pFightAttackEvent.mAttAdjust[0];
				if(_paraAtt != null)
                {
                    OCardInfo pOCardInfo = _pFightAttackEvent.iSourcePlayerID <= SkillManager.BaseTargetNum ? FightManager.GetInst().GetFightForm().GetRedCardInfo() : FightManager.GetInst().GetFightForm().GetBlueCardInfo();
                    if (pOCardInfo == null)
                    {
                        return;
                    }

					// Reports the attacker's MP change as the adjusted value minus the value on
					// screen. For example, an adjusted 60 with 40 shown sends +20.
					int nChangeValue = _paraAtt.nMp - pOCardInfo.getCurMp();
					EvnAttChanged(this.GetTagCode(), nChangeValue, EffectType.EffectType_AttackMp);
				}
			}
		}

		/// <summary>
		/// Mp needle slots report a loss of half the needle side's current rage. With integer division,
		/// a current 7 sends -3.
		/// </summary>
		private void PlayEffectStart(int index)
		{
			EffectType eType = getEffectType(index);
			if (eType == EffectType.EffectType_AttackMpNeedle 
			    || eType == EffectType.EffectType_TargetMpNeedle)
			{
				FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
				// The needle's side comes from the source tag for the Attack type and from the
				// target tag otherwise. That tag is also what the event reports.
				int nNeedleTag = eType == EffectType.EffectType_AttackMpNeedle ? fightEventAttack.iSourcePlayerID : fightEventAttack.iTargetPlayerID;
				OCardInfo pOCardInfo = nNeedleTag <= SkillManager.BaseTargetNum ? FightManager.GetInst().GetFightForm().GetRedCardInfo() : FightManager.GetInst().GetFightForm().GetBlueCardInfo();
				if (pOCardInfo == null)
				{
					return;
				}
				
				EvnAttChanged(nNeedleTag, -pOCardInfo.getCurMp() / 2, EffectType.EffectType_AttackMp);
			}
		}

		/// <summary>
		/// 打击结束的处理
		/// </summary>
		void HitEnd(int hashCode)
		{
			// Restores every texture under the target to opaque white and removes its TweenColor,
			// so the next hit starts with a fresh tween.
			UITexture[] uts = mTargetPlayerB.GetComponentsInChildren<UITexture>();
			foreach (UITexture ut in uts)
			{
				UITexture renderer = ut.gameObject.GetComponent<UITexture>();
				if (renderer != null)
				{
					renderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
				TweenColor tc = ut.gameObject.GetComponent<TweenColor>();
				if (tc != null)
				{
					GameObject.Destroy(tc);
				}
			}
		}

        /// <summary>
        /// 特效结束的处理
        /// </summary>
		private void OnHandleEffectDone(int index)
		{
			EffectType eType = getEffectType(index);
			if (eType == EffectType.EffectType_TargetHp)
			{
			}
		}

		/// <summary>
		/// 获得打击的倍数
		/// </summary>
		/// <returns>The target scale.</returns>
		private float GetTargetScale()
		{
			// Returns 5 only when slot 0's name has '|' variants and there is more than one value,
			// and 1 otherwise. The tint, push-back and hit wait are divided by it.
			float _fScale = 1.0f;
			string [] names = this.getEffectName(0).Split('|');
			if (names.Length != 1)
			{
				FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
				if (fightEventAttack.mValueList.Count > 1)
				{
					_fScale = 5.0f;
				}
			}
			return _fScale;
		}

        /// <summary>
        /// 将受到伤害的目标退回原位置
        /// </summary>
        private void TargetPlayBack()
        {
            // Slides the target from its pushed-out spot (original minus mTargetMoveOffset) back
            // to its original position over 0.4 / scale seconds. For example, 0.08 s for
            // multi-hit.
            Dictionary<byte, object> initParams = new Dictionary<byte, object>();

			initParams[2] = mPlayerBTargetPos - mTargetMoveOffset;
			initParams[3] = mPlayerBTargetPos;
			initParams[7] = true;
			initParams[8] = 0.4f / GetTargetScale();
			
			FightEffectBase initialize = FightEffectManager.GetInst().AddEffect(
				FightEffectManager.FightEffectType.FET_LinePath,
				mTargetPlayerB,
				initParams,
				true);
        }

        /// <summary>
        /// 技能闪避攻击的处理
        /// </summary>
        void PlayShanBi()
        {
            // After slot 0's start time, the target slides 100 units aside over 0.2 s while the
            // dodge particle plays for 1 s.
            Dictionary<byte, object> initParams = new Dictionary<byte, object>();
            initParams[2] = getEffectStartTime(0);
            FightEffectBase wait = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerB, initParams, true);
            float _nPlaceX = -100;
            if (this.GetTagCode() >= 7)
            {
                // Tags below 7 slide to x + 100, and tags 7 and above slide to x - 100.
                _nPlaceX *= -1;
            }
            //播放左右闪避声音
            AudioPlayer.GetIns().PlayEffectSound("Media/Sound/Fight_dodge");

            initParams = new Dictionary<byte, object>();
            initParams[2] = mPlayerBTargetPos;
            initParams[3] = new Vector3(mPlayerBTargetPos.x - _nPlaceX, mPlayerBTargetPos.y, mPlayerBTargetPos.z);
            initParams[7] = true;
			initParams[8] = 0.2f;
            initParams[9] = false;
            FightEffectBase skillEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath,
                                                                                 mTargetPlayerB,
                                                                                 initParams, false);
            
            wait.RegisterEvent((byte)WaitEffect.EffectEvent.EE_TimeOut, skillEffect.HashCode);
            
            initParams = new Dictionary<byte, object>();
            initParams[3] = "Effect/TX_JN_buff_shanbi";
            initParams[2] = mEffectPosB;
            initParams[4] = 1.0f;
            // Key 16 is set only for targets at or above FightEventData.BlueStart.
            if (eventData.iTargetPlayerID >= FightEventData.BlueStart)
            {
                initParams[16] = true;
            }
            FightEffectBase skeEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectPosB, initParams, false);
            wait.RegisterEvent((byte)WaitEffect.EffectEvent.EE_TimeOut, skeEffect.HashCode);
            skeEffect.EvnFightEffectStart += this.OnEscapeStart;
            skeEffect.EvnFightEffectDone += this.OnEscapeFinish;
            
            // The ShanBi bit makes the end wait for the dodge particle, plus the return move in
            // OnEscapeFinish.
            nPlayLogo |= PlayLogo_ShanBi;
        }

        /// <summary>
        /// 闪避开始
        /// </summary>
        /// <param name="HashCode"></param>
        void OnEscapeStart(int HashCode)
        {
			// Hit buffs are checked when the dodge starts, just as slot 0 checks them on a hit.
			CheckBuffHit();
        }


        /// <summary>
        /// 逃跑结束
        /// </summary>
        /// <param name="HashCode"></param>
       void OnEscapeFinish(int HashCode)
       {
            UIDebug.LogError("技能闪避归位");
            // Moves the target from wherever it is now back to its original position over 0.2 s.
            HandleMgr.getInstance().MoveObject(mTargetPlayerB,
                                               mTargetPlayerB.transform.localPosition,
                                               mPlayerBTargetPos,
                                               0.2f);

            // CheckResult is deferred by the same 0.2 s, so the attack ends only after the target
            // is back. The bit is cleared now, so the deferred check finds it already clear.
            HandleMgr.getInstance().WaitTimes(0.2f, this.CheckResult);
            nPlayLogo &= ~PlayLogo_ShanBi;
        }

		/// <summary>
		/// Enlarges the attacker to fAttackScaleTimes and places it at its original position plus
		/// mAttackMoveOffset. It schedules the return after 0.8 s and broadcasts the attacker's
		/// skill-cast random sound.
		/// </summary>
		void StartAttack()
		{
            //攻击者放大
            this.mTargetPlayerA.transform.localScale = new Vector3(fAttackScaleTimes, fAttackScaleTimes, fAttackScaleTimes);
            //攻击者的坐标
            this.mTargetPlayerA.transform.localPosition = this.mPlayerATargetPos + mAttackMoveOffset;


            Dictionary<byte, object> initParams = new Dictionary<byte, object>();
            initParams[2] = 0.8f;
            FightEffectBase wait = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, (GameObject)this.mTargetPlayerA, initParams, true);
            wait.EvnFightEffectDone += AttackPlayerBack;

            NewCardInfo pCard = BattleManager.GetInst().GetCardData(this.eventData.iSourcePlayerID); 
            if (pCard != null)
            {
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam(pCard.m_nSoundId, AudioPlayer.RandomSoundType.EmSkillCast));
            }

		}

        /// <summary>
        /// Scales the attacker back from 1.3 to 1 and slides it home over 0.2 s. Neither step sets
        /// a bit, so they can overlap the end of the attack.
        /// </summary>
        void AttackPlayerBack(int hashCode)
        {
            Dictionary<byte, object> initParams = new Dictionary<byte, object>();

            initParams[0] = null;
			initParams[2] = new Vector3(fAttackScaleTimes, fAttackScaleTimes, fAttackScaleTimes);
			initParams[3] = new Vector3(1.0f, 1.0f, 1.0f);
			initParams[8] = 1.0f;
			initParams[5] = 1;
			initParams[6] = 0.2f;
			FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, (GameObject)this.mTargetPlayerA, initParams, true);

            initParams = new Dictionary<byte, object>();
			initParams[2] = mPlayerATargetPos + this.mAttackMoveOffset;
			initParams[3] = mPlayerATargetPos;
			initParams[7] = true;
			initParams[8] = 0.2f;
			FightEffectBase attackBack = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, (GameObject)this.mTargetPlayerA, initParams, true);
        }
        /// <summary>
        /// 飘跳字
        /// </summary>
        /// <param name="index"></param>
		private void OnHanldeJumpWord(int index)
		{
			// A zero value shows nothing and raises no event. Child number slots are used for
			// multi-variant skills with more than one value, and for blocked single-name skills.
			FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;

			int n = this.getEffectValue(index);

			bool _isChild = false;
			string[] names = this.getEffectName(0).Split('|');							
			if (names.Length != 1)
			{
				if (fightEventAttack.mValueList.Count != 1)
				{
					_isChild = true;
				}
			}
			else
			{
				_isChild = this.bBlock;
			}

            if (n != 0)
            {//策划不想显示0了.

				if (this.getEffectType(index) == EffectType.EffectType_TargetHp)
				{
					// HP-change values show on the target and AttackHp values on the attacker.
					// Listeners get every non-zero value with its type, whatever that type is.
					this.ShowTargetHp(n,  _isChild, index);				
				}
				
				if (this.getEffectType(index) == EffectType.EffectType_AttackHp)
				{
					this.ShowAttackHp(n, index);
				}

				if (EvnAttChanged != null)
				{
					EvnAttChanged(this.GetTagCode(), n, this.getEffectType(index));
				}
			}
		}

        private void OnHandleEffect(int index)
        {
			// Only slot 0 of an HP-change type triggers the hit buffs, so a multi-slot skill
			// applies them once.
			if (index == 0 && this.getEffectType(index) == EffectType.EffectType_TargetHp)
			{
				this.CheckBuffHit();
			}
        }

        /// <summary>
        /// 是否为自身特效
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		private bool isSelfEffect(int index)
		{
			// An even enum value means the effect plays on the attacker and an odd value means it
			// plays on the target. SetEffectName applies the same parity rule.
			EffectType _type = this.getEffectType(index);
			return ((int)_type) % 2 == 0;
		}

        /// <summary>
        /// 获得技能特效类型
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		private EffectType getEffectType(int index)
		{
			// Slots 0 to 2 read flat fields and slots 3 to 5 read the nested effect records. Any
			// other index gives AttackNone.
			switch (index)
			{
				case 0:
					return (EffectType)((byte)this.mEffectInfo.oneType);
					
				case 1:
					return (EffectType)((byte)this.mEffectInfo.twoType);
					
				case 2:
					return (EffectType)((byte)this.mEffectInfo.threeType);
				case 3:
					return (EffectType)((byte)this.mEffectInfo.FourEffect.iType);
				case 4:
					return (EffectType)((byte)this.mEffectInfo.FiveEffect.iType);
				case 5:					
					return (EffectType)((byte)this.mEffectInfo.SixEffect.iType);
			}
			return EffectType.EffectType_AttackNone;
		}

        /// <summary>
        /// 获得技能特效的路劲
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		private string getEffectName(int index)
		{
			// An index outside 0 to 5 gives an empty name, which PlaySkillEffect treats as an
			// unused slot.
			string _sEffName = string.Empty;
			switch (index)
			{
				case 0:
					_sEffName = this.mEffectInfo.oneEffect;
					break;
				case 1:
					_sEffName = this.mEffectInfo.twoEffect;
					break;
				case 2:
					_sEffName = this.mEffectInfo.threeEffect;
					break;
				case 3:
					_sEffName = this.mEffectInfo.FourEffect.strPath;
					break;
				case 4:
					_sEffName = this.mEffectInfo.FiveEffect.strPath;
					break;
				case 5:
					_sEffName = this.mEffectInfo.SixEffect.strPath;
					break;
			}
			
			return _sEffName;
		}
		
		/// <summary>
		/// Play time per slot, and 0 for an index outside 0 to 5.
		/// </summary>
		private float getEffectTime(int index)
		{
			float _fTime = 0;
			switch (index)
			{
				case 0:
					_fTime = this.mEffectInfo.oneTime;
					break;
				case 1:
					_fTime = this.mEffectInfo.twoTime;
					break;
				case 2:
					_fTime = this.mEffectInfo.threeTime;
					break;
				case 3:
					_fTime = this.mEffectInfo.FourEffect.iPlayTime;
					break;
				case 4:
					_fTime = this.mEffectInfo.FiveEffect.iPlayTime;
					break;
				case 5:
					_fTime = this.mEffectInfo.SixEffect.iPlayTime;
					break;
			}
			return _fTime;
		}
		
		/// <summary>
		/// Start delay per slot, used as the wait length before the slot plays. An index outside 0
		/// to 5 gives 0.
		/// </summary>
		private float getEffectStartTime(int index)
		{
			float _fTime = 0;
			switch (index)
			{
				case 0:
					_fTime = this.mEffectInfo.oneStartTime;
					break;
				case 1:
					_fTime = this.mEffectInfo.twoStartTime;
					break;
				case 2:
					_fTime = this.mEffectInfo.threeStartTime;
					break;
				case 3:
					_fTime = this.mEffectInfo.FourEffect.iStartTime;
					break;
				case 4:
					_fTime = this.mEffectInfo.FiveEffect.iStartTime;
					break;
				case 5:
					_fTime = this.mEffectInfo.SixEffect.iStartTime;
					break;
			}
			return _fTime;
		}
		
        /// <summary>
        /// 获得技能效果对应的图片
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		private int getEffectImage(int index)
		{
			// Word image id per slot, and 0 for an index outside 0 to 5.
			int word = 0;
			switch (index)
			{
				case 0:
					word = this.mEffectInfo.oneWord;
					break;
				case 1:
					word = this.mEffectInfo.twoWord;
					break;
				case 2:
					word = this.mEffectInfo.threeWord;
					break;
				case 3:
					word = this.mEffectInfo.FourEffect.iWord;
					break;
				case 4:
					 word = this.mEffectInfo.FiveEffect.iWord;
					break;
				case 5:
					word = this.mEffectInfo.SixEffect.iWord;
					break;
			}
			return word;
		}
		
		
		/// <summary>
		/// Resolves the slot's word id to image1 without the path prefix, or to an empty string
		/// when no image data exists.
		/// </summary>
		private string getEffectImage1(int index)
		{
			int word = 0;
			switch (index)
			{
				case 0:
					word = this.mEffectInfo.oneWord;
					break;
				case 1:
					word = this.mEffectInfo.twoWord;
					break;
				case 2:
					word = this.mEffectInfo.threeWord;
					break;
				case 3:
					word = this.mEffectInfo.FourEffect.iWord;
					break;
				case 4:
					word = this.mEffectInfo.FiveEffect.iWord;
					break;
				case 5:
					word = this.mEffectInfo.SixEffect.iWord;
					break;
			}
			string ret = string.Empty;
			ImageInfoData _imageInfo = NewSkillManager.GetInst().GetImageInfo(word);
			if (!ReferenceEquals(_imageInfo, null))
			{
				ret = _imageInfo.image1;
			}
			return ret;
		}
		
		/// <summary>
		/// Same as getEffectImage1, but returns image2.
		/// </summary>
		private string getEffectImage2(int index)
		{
			int word = 0;
			switch (index)
			{
				case 0:
					word = this.mEffectInfo.oneWord;
					break;
				case 1:
					word = this.mEffectInfo.twoWord;
					break;
				case 2:
					word = this.mEffectInfo.threeWord;
					break;
				case 3:
					word = this.mEffectInfo.FourEffect.iWord;
					break;
				case 4:
					word = this.mEffectInfo.FiveEffect.iWord;
					break;
				case 5:
					word = this.mEffectInfo.SixEffect.iWord;
					break;
			}
			string ret = string.Empty;
			ImageInfoData _imageInfo = NewSkillManager.GetInst().GetImageInfo(word);
			if (!ReferenceEquals(_imageInfo, null))
			{
				ret = _imageInfo.image2;
			}
			return ret;
		}
		
		
        /// <summary>
        /// 获得Buff的消息ID
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		private int GetBuffLogo(int index)
		{
			// Maps buff indices 0 to 2 to their PlayLogo bits, and any other index to 0.
			switch (index)
			{
				case 0:
					return PlayLogo_Buff1;
				case 1:
					return PlayLogo_Buff2;
				case 2:
					return PlayLogo_Buff3;
			}
			return 0;
		}
		
		/// <summary>
		/// Buff times for indices 0 to 2, and 0 for any other index.
		/// </summary>
		private float GetBuffWaitTime(int index)
		{
			switch (index)
			{
				case 0:
					return mEffectInfo.buff1Time;
				case 1:
					return mEffectInfo.buff2Time;
				case 2:
					return mEffectInfo.buff3Time;
			}
			return 0;
		}
		
        /// <summary>
        /// 飘跳字的间隔时间
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		private float GetJumpWordWaitTime(int index)
		{
			// Slots 0 to 5 give their jump times, and index NEWSKILLEFFECTPARTICLEMAXINDEX gives
			// the dodge-trigger jump time. Callers treat 0 or less as the 10 s default.
			switch (index)
			{
				case 0:
					return this.mEffectInfo.oneJumpTime;
				case 1:
					return this.mEffectInfo.twoJumpTime;
				case 2:
					return this.mEffectInfo.threeJumpTime;
				case 3:
					return this.mEffectInfo.FourEffect.iJumpTime;
				case 4:
					return this.mEffectInfo.FiveEffect.iJumpTime;
				case 5:
					return this.mEffectInfo.SixEffect.iJumpTime;
				case FightConstant.NEWSKILLEFFECTPARTICLEMAXINDEX:
					return this.mEffectInfo.triggerDodgeJumpTime;
			}
			return 0;
		}
		
        /// <summary>
        /// 获得技能效果对应的特效值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
		private int getEffectValue(int index)
		{
			// Gives 0 for a negative index or one past the end of the value list, so missing
			// values read as "show nothing".
			FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
			if (ReferenceEquals(fightEventAttack, null) || index < 0 || index >= fightEventAttack.mValueList.Count)
			{
				return 0;
			}
			return fightEventAttack.mValueList[index];
		}
		
		/// <summary>
		/// For example, values [120, 0, 1] give 1, values [120, 0, 1, 2] give 2, and two or fewer
		/// values give 0.
		/// </summary>
		private int getSpeedValue()
		{
			FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
			if (fightEventAttack.mValueList == null || fightEventAttack.mValueList.Count < 4)
			{
				if (fightEventAttack.mValueList == null || fightEventAttack.mValueList.Count < 3)
				{
					return 0;
				}
				else
				{
					return fightEventAttack.mValueList[2];
				}
			}
			return fightEventAttack.mValueList[3];
		}
		
		/// <summary>
		/// With no buff events the callback, if any, runs at once. Otherwise HandleMgr checks shot
		/// buffs from list index 0.
		/// </summary>
		protected void CheckBuffShot(PlayBase.Delegate_PlayDone done)
		{
			FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
			if (fightEventAttack == null || fightEventAttack.mBuffEventList.Count <= 0)
			{
				if (done != null)
				{
					done();
				}
				
				return;
			}
			HandleMgr.getInstance().CheckBuff(BufferAction.BufferAction_Shot, fightEventAttack.mBuffEventList, 0, done);
		}
		
		/// <summary>
		/// Like CheckBuffShot but for hit buffs, and without a callback.
		/// </summary>
		protected void CheckBuffHit()
		{
			FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
			if (fightEventAttack == null || fightEventAttack.mBuffEventList.Count <= 0)
			{
				return;
			}
			HandleMgr.getInstance().CheckBuff(BufferAction.BufferAction_Hit, fightEventAttack.mBuffEventList, 0, null);
		}
		
		private void refFightData()
		{
            // Writes the server-adjusted attributes to the card panels: entry 0 goes to the
            // attacker and entry 1 to the target.
            FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
            if (fightEventAttack == null)
            {
                return;
            }

			if(fightEventAttack.mAttAdjust.Count <= 0)
			{
				return;
			}

			if(fightEventAttack.mAttAdjust.Count >= 1)
			{
				AttribAdjust _att = fightEventAttack.mAttAdjust[0];
				if(_att != null)
				{
					refFightData(fightEventAttack.iSourcePlayerID, _att);
				}
			}

			if(fightEventAttack.mAttAdjust.Count >= 2)
			{
				AttribAdjust _att = fightEventAttack.mAttAdjust[1];
				if(_att != null)
				{
					refFightData(fightEventAttack.iTargetPlayerID, _att);
				}
			}
		}

		private void refFightData(int nTagCode, AttribAdjust attAdjust)
		{
			// Picks the side panel by tag and writes its max and current MP, max and current HP,
			// and speed. The speed is then mirrored into the battle queue. For example, tag
			// BaseTargetNum+2 updates blue index 1.
			OCardInfo pOCardInfo = nTagCode <= SkillManager.BaseTargetNum ? FightManager.GetInst().GetFightForm().GetRedCardInfo() : FightManager.GetInst().GetFightForm().GetBlueCardInfo();
			if (pOCardInfo == null)
			{
				return;
			}
			
			//刷新怒气
			pOCardInfo.setMaxMp(attAdjust.nMaxMp);
			pOCardInfo.setCurMp(attAdjust.nMp);
			
			//刷新生命
            pOCardInfo.SetMaxHp(attAdjust.nMaxHp);
            pOCardInfo.SetCurHp(attAdjust.nHp, "SkillAttackEffect refFightData");
			pOCardInfo.SetSpeed(attAdjust.nSpeed);

			BattleQueueInfo.BattleQueueInfoType eType = nTagCode <= SkillManager.BaseTargetNum ? BattleQueueInfo.BattleQueueInfoType.BQIT_Red : BattleQueueInfo.BattleQueueInfoType.BQIT_Blue;
			int index = nTagCode <= SkillManager.BaseTargetNum ? nTagCode - 1 : nTagCode - SkillManager.BaseTargetNum-1;
			BattleManager.GetInst().GetCurrentBattle().SetCardSpeed(eType, index, attAdjust.nSpeed);
		}
		
		/// <summary>
		/// Shows the attacker's number, then removes its HP child when the returned 0.8 s wait
		/// finishes.
		/// </summary>
		private void ShowAttackHp(int nValue, int Index)
		{			
			FightEffectBase effectBase = this.ShowHpWord(mEffectPosA, nValue,false, Index);
			effectBase.EvnFightEffectDone += this.HideAttackHp;
		}
		private void HideAttackHp(int hashCode)
		{
			this.HideHpWord(mEffectPosA);
		}
		
		/// <summary>
		/// Shows the target's number, then removes its HP child when the returned wait finishes.
		/// </summary>
		private void ShowTargetHp(int nValue,bool bChild = false, int nIndex=0)
		{
			FightEffectBase effectBase = this.ShowHpWord(mEffectPosB, nValue,bChild, nIndex);
			effectBase.EvnFightEffectDone += this.HideTargetHp;
		}
		private void HideTargetHp(int hashCode)
		{
			this.HideHpWord(mEffectPosB);
		}

		/// <summary>
		/// 获得子节点数字项目
		/// </summary>
		/// <returns> Node. </returns>
		/// <param name='numberObj'>
		/// Number object.
		/// </param>
		/// <param name='nIndex'>
		/// N index.
		/// </param>
		public GameObject GetChildNumObj(GameObject numberObj, int nIndex)
		{
			// Slot 0 uses Number1 and slot 2 uses Number3. Other slots use Number3 when there are
			// exactly two values, otherwise Number2. For example, in a two-hit attack slot 1 lands
			// on Number3.
			if (nIndex == 0)
			{
				return UIHelper.GetChildByName(numberObj, "Number1", false, false);
			}
			if (nIndex == 2)
			{				
				return UIHelper.GetChildByName(numberObj, "Number3", false, false);				
			}
			FightEventAttackNormal fightEventAttack = (FightEventAttackNormal)this.eventData;
			if (fightEventAttack.mValueList.Count == 2)
			{
				return UIHelper.GetChildByName(numberObj, "Number3", false, false);
			}
			else
			{
				return UIHelper.GetChildByName(numberObj, "Number2", false, false);
			}
		}
		
		/// <summary>
		/// Returns null when the anchor has no "Number" child. Otherwise it shows the block or
		/// counter visuals and the jump word, and returns a 0.8 s wait that callers use to hide the
		/// number.
		/// </summary>
		private FightEffectBase ShowHpWord(GameObject effectPos, int nValue, bool bChild = false, int nIndex = 0)
		{     
			GameObject numObj = UIHelper.GetChildByName(effectPos, "Number", false, false);
			if (numObj == null)
			{
				return null;
			}

			if (this.bBlock)
			{		
				Dictionary<byte, object> initParams = new Dictionary <byte, object> ();								
				initParams[3] = szBlockEffect; 
				initParams[2] = numObj; 
				// The block particle is raised 50 units on the number object for 0.8 s. The block
				// panel is hidden after the same 0.8 s, and the screen shakes once.
				initParams[5] = new Vector3(0, 50, 0);
				initParams[4] = 0.8f; 
				FightEffectBase skillEffect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, numObj, initParams, true);
				
				this.PlayBlockBack();
				HandleMgr.getInstance().WaitTimes(0.8f, this.OnPlayBlockBackDone);
				HandleMgr.getInstance().ShakeEffect(10, 0.1f, 5);
			}
			else if (bKeZhi)
			{
				string sEffect = string.Empty;
				if (GetTagCode() <= SkillManager.BaseTargetNum)
				{
					sEffect = szKeZhi2;
				}
				else
				{
					sEffect = szKeZhi1;
				}

				HandleMgr.getInstance().OnlyEffect(mEffectPosB, sEffect, 0.8f, true);
			}



			if (bChild)
			{

				if (!this.bBlock)
				{
					numObj = GetChildNumObj(numObj, nIndex);
				}
				else
				{
					// A blocked child number uses the nested "Number" object instead of a
					// slot-specific one.
					numObj = UIHelper.GetChildByName(numObj, "Number", false, false);
				}

			}

			// The number stays for the slot's jump time, or 10 when that time is not positive.
			float waitTime = 10;
			if (this.GetJumpWordWaitTime(nIndex) > 0)
			{
				waitTime = this.GetJumpWordWaitTime(nIndex);
			}
			HandleMgr.getInstance().JumpWord(numObj, nValue, "Skill_Attack_HP_Changed", waitTime);
            Dictionary<byte, object> waitParams = new Dictionary<byte, object>();
            waitParams[2] = 0.8f;
            FightEffectBase _fightWait = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, effectPos, waitParams, true);	
            
			return _fightWait;
		}

		/// <summary>
		/// Finds the UIFightBack under the target's parent, shows its block panel, and runs an
		/// alpha effect on mBlockFightBack.
		/// </summary>
		private void PlayBlockBack()
		{
			if (mTargetPlayerB == null)
			{
				return;
			}
			GameObject parentObj = mTargetPlayerB.transform.parent.gameObject;

			UIFightBack pFightBack = parentObj.GetComponentInChildren<UIFightBack>();
			if (pFightBack == null)
			{
				return;
			}

			pFightBack.ShowBlockFightBack();

			Dictionary<byte, object> initParams = new Dictionary<byte, object>();
			initParams[2] = 1.0f;
			initParams[3] = 0.0f;
			initParams[4] = 1.0f;
			initParams[5] = 0.0f;
			FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, pFightBack.mBlockFightBack, initParams, true);

		}

		/// <summary>
		/// Also called from OnWaitEffectDone, so the block panel is hidden at the end even if the
		/// 0.8 s timer has not fired.
		/// </summary>
		private void OnPlayBlockBackDone()
		{
			if (mTargetPlayerB == null)
			{
				return;
			}

			GameObject parentObj = mTargetPlayerB.transform.parent.gameObject;
			
			UIFightBack pFightBack = parentObj.GetComponentInChildren<UIFightBack>();
			if (pFightBack == null)
			{
				return;
			}
			
			pFightBack.HideFightBack();
		}

        /// <summary>
        /// Destroys only the child named by sNumberHp under "Number", if it exists.
        /// </summary>
        private void HideHpWord(GameObject effectPos)
        {
			GameObject numObj = UIHelper.GetChildByName(effectPos, "Number", false, false);
			if (numObj == null)
			{
				return;
			}
			GameObject objHarm2 = UIHelper.GetChildByName(numObj, sNumberHp, false, false);
			if (objHarm2 == null)
			{
				return;
			}

			GameObject.Destroy(objHarm2);
        }

		public void OnAttackEnd()
		{
			// HandleMgr finishes the attack and then calls OnWaitEffectDone.
			HandleMgr.getInstance().AttackEnd(eventData, 0, OnWaitEffectDone);
		}

        /// <summary>
        /// 技能效果结束
        /// </summary>
		private void OnWaitEffectDone()
		{
			// Data is refreshed and the block panel hidden before ComponentDone reports this
			// component finished.
			refFightData();
			OnPlayBlockBackDone();

			ComponentDone(mHashCode);
		}

		/// <summary>
		/// 清除资源
		/// </summary>
		public override void OnClearRes()
		{
			// Hides the block panel found under the target's parent when resources are cleared.
			GameObject parentObj = mTargetPlayerB.transform.parent.gameObject;
			if (parentObj == null)
			{
				return;
			}
			
			UIFightBack pFightBack = parentObj.GetComponentInChildren<UIFightBack>();
			if (pFightBack == null)
			{
				return;
			}
			
			pFightBack.HideFightBack();
		}

		/// <summary>
		/// True when the attacker is on the red side (tag at most BaseTargetNum). It drives the
		/// attack direction in SkillAttackBegin and the animation flag in PlayAttackEffect.
		/// </summary>
		private bool IsRToB()
		{
            if (eventData.iSourcePlayerID > SkillManager.BaseTargetNum)
            {
				return false;
            }

			return true;
		}
	}
}
