/*
 * Plays a multi-card strike for one fight event. An opening effect and a first hit on the target
 * come first; then cards from the event's list take turns sliding in, striking and knocking the
 * target back; finally the attacker returns and the fight stats are refreshed. Work is chained
 * through callbacks on FightEffectManager and HandleMgr effects, so each step starts from the done
 * or start event of the step before. mPlayLogo is the shared cursor over mCardList, mBingZhongList
 * and the event's value list, and two card objects, A1 and A2, alternate by its parity.
 * OnShowBackGround must run before the card loop, since it records the positions the loop moves
 * between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Controls.Controls;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    /// <summary>
    /// A fight component driven by a FightEventAttackNormal. It is built with the attacker card
    /// (A1), a second card object (A2) that takes turns with it, the target (B) and the effect
    /// anchors. Start it through ActiveComponent; it reports completion with ComponentDone once the
    /// closing move ends.
    /// </summary>
    class AngerSkill: ComponentBase
    {
        private const float mAttackEffect_BuBingTime = 0.3f;
        private const float mAttackEffect_QiBingTime = 0.3f;
        private const float mAttackEffect_GongBingTime = 0.3f;
        private const float mAttackEffect_Next = 0.2f;
        
        private const string mNomalShader = "Unlit/Transparent Colored";
        private const string mBlockShader = "Custom/HightLightColor";
        private const string mHitShader = "Custom/HightLightColor";
        /// <summary>
        /// Hit particle path used both for the first hit and for each card's hit.
        /// </summary>
        private const string m_szHitEffect = "Effect/TX_JN_hit_mingzhong";

        /// <summary>
        /// Listeners get the acting player's tag code, the value applied and EffectType_TargetHp.
        /// The event is static, so every AngerSkill instance raises to the same subscribers; with
        /// no subscriber, neither the hit number nor the change is produced.
        /// </summary>
        public delegate void Delegate_AttChanged(int nTagCode, int nChangeValue, EffectType eventType);
        public static event Delegate_AttChanged EvnAttChanged;

        /// <summary>
        /// A1 starts as the attacker's card and A2 is the second card object: even turn indices
        /// show A2 and odd ones show A1.
        /// </summary>
        private GameObject mTargetPlayerA1;
        private GameObject mTargetPlayerA2;
        private GameObject mTargetPlayerB;

        /// <summary>
        /// mEffectPosA anchors the opening effect and holds the Fight_AngerSkill_Word child;
        /// mEffectPosB anchors strike processes, hit particles and the Number child that holds
        /// damage text.
        /// </summary>
        private GameObject mEffectPosA;
        private GameObject mEffectPosB;
        private GameObject mMidEffectPosA;
        private GameObject mMidEffectPosB;

        /// <summary>
        /// A1's own main and alpha textures, saved in OnShowBackGround before any card image is
        /// swapped in, and put back in AttackBack and DataRecover.
        /// </summary>
        private Texture mPlayerTexture;
        private Texture mPlayerAlpha;
        
        /// <summary>
        /// Filled once by initData in the order of the event's mSp100List. Cards with no
        /// NewCardInfo are skipped in both mCardList (image IDs) and mBingZhongList (mProfession),
        /// so those two stay the same length.
        /// </summary>
        public List<int> mCardList             = new List<int>();
        public List<int> mBingZhongList        = new List<int>();
        public List<int> mDemageList           = new List<int>();

        /// <summary>
        /// Offsets from the constructor: mAttackMoveOffset shifts A1 when the background shows, and
        /// mTargetMoveOffset sets how far TargetPlayBack displaces B.
        /// </summary>
        public Vector3 mAttackMoveOffset      = Vector3.zero;
        public Vector3 mTargetMoveOffset      = Vector3.zero;
        /// <summary>
        /// mCardStart is A1's local position before the offset and the point CardMoveToStart
        /// returns to. mCardMoveStart and mCardMoveEnd are the two spots the alternating cards
        /// slide between, and mCardMoveAdd is the short lunge PlayerMove adds.
        /// </summary>
        private Vector3 mCardStart             = Vector3.zero;
        private Vector3 mCardMoveStart         = Vector3.zero;
        private Vector3 mCardMoveEnd           = Vector3.zero;
        private Vector3 mCardMove              = Vector3.zero;
        private Vector3 mCardMoveAdd           = Vector3.zero;

        /// <summary>
        /// Index of the card being played: -1 before the first NextAttack raises it to 0, and equal
        /// to mCardList.Count when the loop ends.
        /// </summary>
        private int mPlayLogo                   = -1;
        private string sSelfEffect              = string.Empty;

        public static string sEffect_NuQi = "Effect/TX_JN_nuqi";//特效资源路径
        public static float fTriggerEffect_Time = 2;//触发技能播放时间
        /// <summary>
        /// Wait before OnShowBackGround switches the screen to the skill panel.
        /// </summary>
        public static float fShowBack_Time = 0.83f;
        public static float fScale_Times = 1.3f;//英雄切图后放大
        public static float fMove_Dis = 10;//播放时移动的距离

        /// <summary>
        /// The tag code is the source player ID, which OnAttackHit and OnAttackSelfHit pass to
        /// EvnAttChanged.
        /// </summary>
        public AngerSkill(FightEventData fd, GameObject targetPlayerA1, GameObject targetPlayerA2, GameObject targetPlayerB, GameObject effectPosA, GameObject effectPosB, Vector3 attackMoveOffset, Vector3 targetMoveOffset, GameObject midEffectPosA, GameObject midEffectPosB) : base(fd)
        {
            SetTagCode(fd.iSourcePlayerID);
            mTargetPlayerA1 = targetPlayerA1;
            mTargetPlayerA2 = targetPlayerA2;
            mTargetPlayerB = targetPlayerB;
            mEffectPosA = effectPosA;
            mEffectPosB = effectPosB;
            mMidEffectPosA = midEffectPosA;
            mMidEffectPosB = midEffectPosB;

            mAttackMoveOffset = attackMoveOffset;
            mTargetMoveOffset = targetMoveOffset;
            initData();
        }

        /// <summary>
        /// Does nothing when the event is not a FightEventAttackNormal, leaving all three lists
        /// empty; NextAttack then goes straight to AngerSkillEffectDone.
        /// </summary>
        private void initData()
        {
            FightEventAttackNormal fea = (this.eventData as FightEventAttackNormal);
            if (fea != null)
            {
                foreach (int card100 in fea.mSp100List)
                {
                    NewCardInfo cardinfo = NewCardManager.GetInst().GetCard(card100);
                    if (cardinfo != null)
                    {
                        mBingZhongList.Add(cardinfo.mProfession);
                        mCardList.Add(cardinfo.mImageID);
                    }

                }

                foreach (int damage in fea.mValueList)
                {
                    mDemageList.Add(damage);
                }
            }
        }

        /// <summary>
        /// Resets mPlayLogo to -1 so the first NextAttack starts at card 0, runs the shot-time buff
        /// check, then starts the opening effect that drives the rest of the chain.
        /// </summary>
        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_AngerSkill;//基础组件类型
            base.CreateComponent();

            /* 战场信息 */
            FightManager.GetInst().GetFightForm().setRound(eventData.iRoundID);

            mPlayLogo = -1;
            CheckBuffShot();

            PlayTriggerEffect();
        }

        /// <summary>
        /// 播放自身英雄聚气
        /// </summary>
        public void PlayTriggerEffect()
        {
            // The sound is broadcast only when the source card's data is found; the effects below
            // run either way.
            NewCardInfo nci = BattleManager.GetInst().GetCardData(eventData.iSourcePlayerID);
            if (nci != null)
            {
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam(nci.m_nSoundId, AudioPlayer.RandomSoundType.EmAllHit));
            }

            OnPlayTriggerEffect();

            // PlaySelfAttack is the callback of this opening effect, and it leads into the first
            // hit and then the card loop.
            HandleMgr.getInstance().OnlyEffect(mEffectPosA, sEffect_NuQi, fTriggerEffect_Time, true, ResUse.EmNormal, 0.0f, PlaySelfAttack);
            HandleMgr.getInstance().ShakeEffect(10, 0.1f, 5, 0.85f, null);
        }

        /// <summary>
        /// The wait of fShowBack_Time is attached to A1, and its done event calls OnShowBackGround.
        /// </summary>
        public void OnPlayTriggerEffect()
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = fShowBack_Time;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerA1, dataSet, true, true);
            feb.EvnFightEffectDone += OnShowBackGround;
        }

        /// <summary>
        /// Switches the field to the skill panel by hiding both card info bars and the top UI, then
        /// enlarges both card objects and records the positions the card loop moves between.
        /// mCardStart is captured before the offset is added so the closing move can return A1 to
        /// where it was.
        /// </summary>
        private void OnShowBackGround(int hashCode)
        {
            FightManager.GetInst().GetFightForm().GetAngerSkill().activePanel(true);
            FightManager.GetInst().GetFightForm().GetRedCardInfo().gameObject.SetActive(false);
            FightManager.GetInst().GetFightForm().GetBlueCardInfo().gameObject.SetActive(false);
            FightManager.GetInst().GetFightForm().GetFightTopUI().SetActive(false);

            mCardStart = mTargetPlayerA1.transform.localPosition;

            mTargetPlayerA1.transform.localScale = new Vector3(fScale_Times, fScale_Times, fScale_Times);
            mTargetPlayerA2.transform.localScale = new Vector3(fScale_Times, fScale_Times, fScale_Times);

            mTargetPlayerA1.transform.localPosition = mCardStart + mAttackMoveOffset;

            mCardMoveStart = mTargetPlayerA1.transform.localPosition;
            mCardMoveEnd = mTargetPlayerA2.transform.localPosition;

            // Saves A1's current textures so its own image can be restored after other cards'
            // images have been put on it.
            mPlayerTexture = GetPlayerTexture(mTargetPlayerA1).material.GetTexture("_MainTex");
            mPlayerAlpha = GetPlayerTexture(mTargetPlayerA1).material.GetTexture("_AlphaTex");
            // mCardMoveAdd points from A1's spot toward A2's along x. For example, a start x of
            // 100 with A2 at x -50 gives (-10, 0, 0), so the lunge takes the card from 100 to 90.
            if (mCardMoveStart.x > mCardMoveEnd.x)
            {
                mCardMoveAdd = new Vector3(-fMove_Dis, 0, 0);
                mCardMove = new Vector3(0.0f, 0, 0);
            }
            else
            {
                mCardMoveAdd = new Vector3(fMove_Dis, 0, 0);
                mCardMove = new Vector3(0.0f, 0, 0);
            }

            mCardMoveStart += mCardMove;
            mTargetPlayerA1.transform.localPosition = mCardMoveStart;
        }

        /// <summary>
        /// Returns null when the object has no DynImage_Role child or no Texture child.
        /// OnShowBackGround uses the result without a check, so A1 needs both children.
        /// </summary>
        private UITexture GetPlayerTexture(GameObject targetPlayer)
        {
            GameObject targetPlayerRole = UIHelper.GetChildByName(targetPlayer, "DynImage_Role");
            if (targetPlayerRole == null)
            {
                return null;
            }

            GameObject target = UIHelper.GetChildByName(targetPlayer, "Texture");
            if (target == null)
            {
                return null;
            }
            UITexture ut = target.GetComponent<UITexture>();
            return ut;
        }

        /// <summary>
        /// Works on a new Material built from the current one, so the textures change only on this
        /// UITexture; returns quietly if the object has no texture.
        /// </summary>
        private void setPlayerTexture(GameObject targetPlayer, Texture texture, Texture txAlpha)
        {
            UITexture ut = GetPlayerTexture(targetPlayer);
            if (ut == null)
            {
                return;
            }
            Material m = new Material(ut.material);
            m.SetTexture("_MainTex", texture);
            m.SetTexture("_AlphaTex", txAlpha);
            ut.material = m;
        }

        /// <summary>
        /// Puts the card image with ID nImage on the object's UITexture through
        /// UIHelper.SetRoleTexture.
        /// </summary>
        private void setPlayerTexture(GameObject targetPlayer, int nImage)
        {
            Texture texture = UIHelper.LoadTextureById(nImage, ResUse.EmNormal);
            UIHelper.SetRoleTexture(GetPlayerTexture(targetPlayer), nImage, ResUse.EmNormal);
        }

        /// <summary>
        /// Builds a line-path effect between the two recorded spots. bActive swaps which spot goes
        /// under key 2 and which under key 3, so the incoming and outgoing cards travel in opposite
        /// directions. The effect is returned so ActivePlayer can hand back the incoming card's
        /// move.
        /// </summary>
        private FightEffectBase MovePosition(GameObject targetPlayer, bool bActive)
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = bActive ?  mCardMoveEnd : mCardMoveStart;
            dataSet[3] = bActive ?  mCardMoveStart : mCardMoveEnd;
            dataSet[7] = true;
            dataSet[8] = mAttackEffect_Next;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, targetPlayer, dataSet, true, true);

            return feb;
        }

        /// <summary>
        /// Fades a card; bActive swaps 0 and 1 between keys 2 and 3, so the active card and the
        /// inactive one fade in opposite directions.
        /// </summary>
        private void MoveAlpha(GameObject targetPlayer, bool bActive)
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = bActive ?  0.0f : 1f;
            dataSet[3] = bActive ?  1f : 0.0f;
            dataSet[4] = 5.0f;
            dataSet[5] = 0.0f;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, targetPlayer, dataSet, true, true);
        }

        /// <summary>
        /// Swaps the two card objects for a turn index: even shows A2 and odd shows A1. For
        /// example, index 0 gives bB true, so A2 is active and A1 inactive. Returns the active
        /// card's move effect, whose done event the caller hooks.
        /// </summary>
        private FightEffectBase ActivePlayer(int index)
        {
            OnActivePlayer(index);
            bool bB = (index % 2) == 0;  
            MoveAlpha(mTargetPlayerA1, !bB);
            MoveAlpha(mTargetPlayerA2, bB);

            MovePosition(mTargetPlayerA1, !bB);

            return MovePosition(mTargetPlayerA2, bB);
        }
        /// <summary>
        /// Both cards are enabled so both fades can show, and the profession word for the current
        /// mPlayLogo is displayed.
        /// </summary>
        private void OnActivePlayer(int index)
        {
            mTargetPlayerA1.SetActive(true);
            mTargetPlayerA2.SetActive(true);
            ShowWord();
        }
        /// <summary>
        /// Runs once the incoming card has arrived, starting its strike with that card's profession
        /// and its short lunge.
        /// </summary>
        private void OnAfterActiveBrother(int hashCode)
        {
            PlayProcessEffect(GetBrotherProfesser(mPlayLogo));
            PlayerMove();
        }
        /// <summary>
        /// Moves the card shown for the current turn (A2 on an even mPlayLogo, A1 on an odd one)
        /// from mCardMoveStart by mCardMoveAdd.
        /// </summary>
        private void PlayerMove()
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = mCardMoveStart;
            dataSet[3] = mCardMoveStart + mCardMoveAdd;
            dataSet[7] = true;
            dataSet[8] = 0.4f;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, (mPlayLogo % 2) == 0 ?  mTargetPlayerA2 : mTargetPlayerA1, dataSet, true, true);
        }
        /// <summary>
        /// First hit of the skill, before any card turn: a strike process with job 4 at B, then the
        /// hit particle after time2 from NormalAttackNew.GetHitEffectTime, whose callback continues
        /// the chain. bAttackA is true for source IDs up to 6, the same side refFightData treats as
        /// red.
        /// </summary>
        private void PlaySelfAttack()
        {
            float f1 = 0; float time2 = 0;
            NormalAttackNew.GetHitEffectTime(4, ref f1, ref time2);

            FightEventAttackNormal fightEvent = (this.eventData as FightEventAttackNormal);
            bool bAttackA = fightEvent.iSourcePlayerID <= 6;
            HandleMgr.getInstance().AttackProcess(mEffectPosB, 4, bAttackA, 0, null);
            HandleMgr.getInstance().OnlyEffect(mEffectPosB, m_szHitEffect, 0.4f, true, ResUse.EmNormal, time2, OnPlaySelfHitEffect);
        }
        /// <summary>
        /// Ends any earlier hit tint, schedules the first NextAttack after mAttackEffect_Next,
        /// knocks B back, applies the self-hit value and hit-time buffs, then tints B again. HitEnd
        /// must come before HitStart, because HitEnd destroys the TweenColor components that
        /// HitStart sets up.
        /// </summary>
        private void OnPlaySelfHitEffect()
        {
            HitEnd(0);
            HandleMgr.getInstance().WaitTimes(mAttackEffect_Next, NextAttack);
            TargetPlayBack();
            OnAttackSelfHit();
            CheckBuffHit();//交给分离好的组件播放
            HitStart(0);
        }

        /// <summary>
        /// Advances to the next card. With three cards, successive calls move mPlayLogo to 0, 1 and
        /// 2 and play those cards, and the fourth call sees 3 &gt;= 3 and goes to AttackDone. With
        /// an empty list, the first call sees 0 &gt;= 0 and ends through AngerSkillEffectDone,
        /// which has no swap back.
        /// </summary>
        private void NextAttack()
        {
            mPlayLogo++;
            if (mPlayLogo >= mCardList.Count)
            {
                if (mCardList.Count > 0) 
                {
                    AttackDone();
                }
                else
                {
                    AngerSkillEffectDone();
                }
                return;
            }
            // The image is set just after the swap starts, on the card that is fading in; the
            // strike waits for the swap's done event.
            FightEffectBase feb = ActivePlayer(mPlayLogo);
            OnActiveBrotherStart();
            feb.EvnFightEffectDone += OnAfterActiveBrother;
        }
        /// <summary>
        /// Puts card mPlayLogo's image on the object that ActivePlayer makes active for that index.
        /// </summary>
        private void OnActiveBrotherStart()
        {
            int nImage = mCardList[mPlayLogo];
            if ((mPlayLogo % 2) == 0)
            {
                setPlayerTexture(mTargetPlayerA2, nImage);
            }
            else
            {
                setPlayerTexture(mTargetPlayerA1, nImage);
            }
        }
        /// <summary>
        /// Profession of a card index, or -1 outside the list; PlayProcessEffect passes it on as
        /// the job.
        /// </summary>
        private int GetBrotherProfesser (int index)
        {
            if (index < 0 || index >= mBingZhongList.Count)
            {
                return -1;
            }

            return mBingZhongList[index];
        }

        /// <summary>
        /// Starts the strike for the current card with its profession as the job, then waits time2
        /// plus 0.1 seconds on A1 before the hit particle. The particle is made as a
        /// non-independent effect and bound to the wait through RegisterEvent with its HashCode,
        /// the same pattern ShowHpWord uses for its fade.
        /// </summary>
        private void PlayProcessEffect(int nJob)
        {
            float f1 = 0; float time2 = 0;
            NormalAttackNew.GetHitEffectTime(4, ref f1, ref time2);
            time2 += 0.1f;

            FightEventAttackNormal fightEvent = (this.eventData as FightEventAttackNormal);
            bool bAttackA = fightEvent.iSourcePlayerID <= 6;
            HandleMgr.getInstance().AttackProcess(mEffectPosB, nJob, bAttackA, 0, null);

            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = time2;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerA1, dataSet, true, true);

            FightEffectBase Hit = PlayHitEffect(mPlayLogo);
            feb.RegisterEvent(3, Hit.HashCode);
        }
        /// <summary>
        /// Builds the hit particle at mEffectPosB. Its start event, not its done event, triggers
        /// OnPlayHitEffect, so the next turn is queued as soon as the hit appears; its done event
        /// clears the tint.
        /// </summary>
        private FightEffectBase PlayHitEffect(int hashCode)
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[3] = m_szHitEffect;
            dataSet[2] = mEffectPosB;
            dataSet[4] = 0.4f;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectPosB, dataSet, false, true);
            feb.EvnFightEffectStart += OnPlayHitEffect;
            feb.EvnFightEffectDone += HitEnd;
            return feb;
        }

        /// <summary>
        /// Per-card counterpart of OnPlaySelfHitEffect: queues the next NextAttack after
        /// mAttackEffect_Next, knocks B back, applies this card's value and tints B.
        /// </summary>
        private void OnPlayHitEffect(int hashCode)
        {
            HandleMgr.getInstance().WaitTimes(mAttackEffect_Next, NextAttack);
            TargetPlayBack();
            OnAttackHit(mPlayLogo);
            HitStart(0);
        }

        /// <summary>
        /// Runs a line path on B between its current position less mTargetMoveOffset and its
        /// current position, so each hit shows as a recoil that ends where B stood.
        /// </summary>
        private void TargetPlayBack()
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = mTargetPlayerB.transform.localPosition - mTargetMoveOffset;
            dataSet[3] = mTargetPlayerB.transform.localPosition;
            dataSet[7] = true;
            dataSet[8] = mAttackEffect_Next;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetPlayerB, dataSet, true, true);
        }

        /// <summary>
        /// Maps the profession of a card index to a word slot: Attack 0, Cure 1, Defend 2, any
        /// other profession 0, and -1 for an index outside the list.
        /// </summary>
        private int getWordIndex(int index)
        {
            if (index < 0 || index >= mBingZhongList.Count)
            {
                return -1;
            }
            int nJob = mBingZhongList[index];
            int retValue = 0;
            switch (nJob)
            {
                case (int)Profession.Attack:
                    {
                        retValue = 0;
                        break;
                    }
                case (int)Profession.Cure:
                    {
                        retValue = 1;
                        break;
                    }
                case (int)Profession.Defend:
                    {
                        retValue = 2;
                        break;
                    }
            }
            return retValue;
        }

        /// <summary>
        /// Looks up the UIAngerWord under mEffectPosA and shows the word for the current card. It
        /// then runs an alpha effect on the word with the same values ShowHpWord uses for its fade.
        /// Does nothing if the child or the component is missing.
        /// </summary>
        private void ShowWord()
        {
            GameObject WordParent = UIHelper.GetChildByName(mEffectPosA, "Fight_AngerSkill_Word");
            if (WordParent == null) { return; }
            UIAngerWord uiw = WordParent.GetComponent<UIAngerWord>();
            if (uiw == null) { return; }
            int wordIndex = getWordIndex(mPlayLogo);
            uiw.showWordParent(wordIndex);
            GameObject word = uiw.getWord(wordIndex);
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = 1f;
            dataSet[3] = 0f;
            dataSet[4] = 10.0f;
            dataSet[5] = 0.0f;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, word, dataSet, true, true);
        }

        /// <summary>
        /// Runs the closing swap and, when it finishes, restores the field through
        /// OnAttackBackDone.
        /// </summary>
        private void AttackDone()
        {
            FightEffectBase feb = AttackBack();
            feb.EvnFightEffectDone += OnAttackBackDone;
        }

        /// <summary>
        /// Closing path when there are no cards: no swap back is needed, so it only restores the UI
        /// and waits mAttackEffect_Next before the final move.
        /// </summary>
        private void AngerSkillEffectDone()
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = mAttackEffect_Next;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerA1, dataSet, true, true);
            feb.EvnFightEffectDone += CardMoveToStart;

            FightManager.GetInst().GetFightForm().GetAngerSkill().activePanel(false);
            FightManager.GetInst().GetFightForm().GetRedCardInfo().gameObject.SetActive(true);
            FightManager.GetInst().GetFightForm().GetBlueCardInfo().gameObject.SetActive(true);
            FightManager.GetInst().GetFightForm().GetFightTopUI().SetActive(true);
        }

        /// <summary>
        /// Prepares the swap for index mCardList.Count by putting A1's saved textures on whichever
        /// object ActivePlayer makes active for that index. With three cards, 3 is odd, so A1 gets
        /// its own image back and becomes active; with two cards, A2 wears A1's image instead.
        /// </summary>
        private FightEffectBase AttackBack()
        {
            if ((mCardList.Count % 2) == 0)
            {
                setPlayerTexture(mTargetPlayerA2, mPlayerTexture, mPlayerAlpha);
            }
            else
            {
                setPlayerTexture(mTargetPlayerA1, mPlayerTexture, mPlayerAlpha);
            }

            return ActivePlayer(mCardList.Count);
        }

        /// <summary>
        /// After the swap: resets the cards, hides the word parent, brings back the panel and info
        /// bars, and waits mAttackEffect_Next before CardMoveToStart.
        /// </summary>
        private void OnAttackBackDone(int hashCode)
        {
            DataRecover();
            GameObject WordParent = UIHelper.GetChildByName(mEffectPosA, "Fight_AngerSkill_Word");
            if (WordParent != null)
            {
                WordParent.SetActive(false);
            }

            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = mAttackEffect_Next;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerA1, dataSet, true, true);
            feb.EvnFightEffectDone += CardMoveToStart;

            FightManager.GetInst().GetFightForm().GetAngerSkill().activePanel(false);
            FightManager.GetInst().GetFightForm().GetRedCardInfo().gameObject.SetActive(true);
            FightManager.GetInst().GetFightForm().GetBlueCardInfo().gameObject.SetActive(true);
            FightManager.GetInst().GetFightForm().GetFightTopUI().SetActive(true);
        }

        /// <summary>
        /// Leaves only A1 visible, at mCardMoveStart and with its own textures. With an even count
        /// the last swap faded A1 out, so it is faded back in here before A2 is hidden.
        /// </summary>
        private void DataRecover()
        {
            FightManager.GetInst().GetFightForm().GetAngerSkill().activePanel(false);

            setPlayerTexture(mTargetPlayerA1, mPlayerTexture, mPlayerAlpha);

            mTargetPlayerA1.SetActive(true);
            if ((mCardList.Count % 2) == 0)
            {
                MoveAlpha(mTargetPlayerA1, true);
            }
            mTargetPlayerA2.SetActive(false);
            mTargetPlayerA1.transform.localPosition = mCardMoveStart;


        }

        /// <summary>
        /// Shrinks A1 from fScale_Times back to 1 and moves it from mCardMoveStart to mCardStart,
        /// both over 0.16; only the move's done event finishes the component.
        /// </summary>
        private void CardMoveToStart(int hashCode)
        {
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[(byte)ScaleParam.scaleBase] = null;
            dataSet[(byte)ScaleParam.fromScale] = new Vector3(fScale_Times, fScale_Times, fScale_Times);
            dataSet[(byte)ScaleParam.toScale] = new Vector3(1f, 1f, 1f);
            dataSet[(byte)CoverFadeParam.time] = 0.16f;
            dataSet[(byte)CoverFadeParam.style] = 1;
            dataSet[(byte)ScaleParam.tweenTimes] = 1.0f;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Scale, mTargetPlayerA1, dataSet, true, true);

            dataSet = new Dictionary<byte, object>();
            dataSet[(byte)LineMoveParam.start] = mCardMoveStart;
            dataSet[(byte)LineMoveParam.end] = mCardStart;
            dataSet[(byte)LineMoveParam.style] = true;
            dataSet[(byte)LineMoveParam.time] = 0.16f;
            FightEffectBase feb1 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_LinePath, mTargetPlayerA1, dataSet, true, true);

            feb1.EvnFightEffectDone += OnEffectDone;
        }
        /// <summary>
        /// Refreshes the stats before ComponentDone, and passes the component's own HashCode rather
        /// than the effect's.
        /// </summary>
        private void OnEffectDone(int hashCode)
        {
            refFightData();
            ComponentDone(HashCode);
        }

        /// <summary>
        /// Activation goes through Init to CreateComponent.
        /// </summary>
        public override void ActiveComponent()
        {
            Init();
        }


        /*【创建组件】*/
        public override void Init()
        {
            CreateComponent();
        }

        /// <summary>
        /// 刷新战斗数据
        /// </summary>
        private void refFightData()
        {
            // The first adjustment goes to the source player and the second to the target; entries
            // past the second are not read, and a null entry is skipped.
            FightEventAttackNormal fightEvent = (this.eventData as FightEventAttackNormal);
            if (fightEvent == null) return;

            if (fightEvent.mAttAdjust.Count <= 0) return;

            if (fightEvent.mAttAdjust.Count >= 1)
            {
                AttribAdjust attAdjust = fightEvent.mAttAdjust[0];
                if (attAdjust != null)
                {
                    refFightData(fightEvent.iSourcePlayerID, attAdjust);
                }
            }

            if (fightEvent.mAttAdjust.Count >= 2)
            {
                AttribAdjust attAdjust = fightEvent.mAttAdjust[1];
                if (attAdjust != null)
                {
                    refFightData(fightEvent.iTargetPlayerID, attAdjust);
                }
            }
        }

        private void refFightData(int nTagCode, AttribAdjust attAdjust)
        {
            // Tag codes up to 6 belong to the red card bar and BQIT_MyCard, and higher ones to
            // blue and BQIT_EnemyCard. The queue index counts from each side's first code: tag 3
            // gives index 2 and tag 8 gives index 1. Speed is also pushed to the current battle so
            // turn order can change.
            OCardInfo cardInfo = nTagCode <= 6 ? FightManager.GetInst().GetFightForm().GetRedCardInfo() : FightManager.GetInst().GetFightForm().GetBlueCardInfo();
            if (cardInfo == null) { return; }
            cardInfo.setMaxMp(attAdjust.nMaxMp);
            cardInfo.setCurMp(attAdjust.nMp);

            cardInfo.SetMaxHp(attAdjust.nMaxHp);
            cardInfo.SetCurHp(attAdjust.nHp, "AngerSkill:refFightData");
            cardInfo.SetSpeed(attAdjust.nSpeed);//二级属性：攻击速度（可改变顺序）

            BattleQueueInfo.BattleQueueInfoType nCardType = (nTagCode <= 6 ? BattleQueueInfo.BattleQueueInfoType.BQIT_MyCard : BattleQueueInfo.BattleQueueInfoType.BQIT_EnemyCard);
            int index = nTagCode <= 6 ? nTagCode - 1 : nTagCode - 7;
            BattleManager.GetInst().GetCurrentBattle().SetCardSpeed(nCardType, index, attAdjust.nSpeed);//速度刷新，改变顺序
        }


        #region 

        /// <summary>
        /// Builds a sprite number: zero or negative values in red as they are, such as -120, and
        /// positive ones in yellow with a plus sign, such as +50. It is parented to the Number
        /// child of mEffectPosB and named sNumberHp so HideHpWord can find it. Nothing is placed if
        /// either step fails.
        /// </summary>
        private void ShowHpWord(int nValue)
        {
            //实例化伤害预制
            GameObject Hit_Word_Pre_New = null;
            if (nValue <= 0)
            {
                Hit_Word_Pre_New = UIHelper.CreateSpriteText(nValue.ToString(), "NewUI/Atlas/战斗/Num_Red", "red_");
            }
            else
            {
                Hit_Word_Pre_New = UIHelper.CreateSpriteText("+" + nValue.ToString(), "NewUI/Atlas/战斗/Num_Yellow", "Yellow_");
            }
            if (Hit_Word_Pre_New == null) { return; }
            
            GameObject effectCenter = UIHelper.GetChildByName(mEffectPosB, "Number" );
            if (effectCenter == null) { return; }

            Hit_Word_Pre_New.transform.parent = effectCenter.transform;
            Hit_Word_Pre_New.transform.localScale = new Vector3(1f, 1f, 1f);
            Hit_Word_Pre_New.transform.localPosition = new Vector3(0f, 0f, 0f);

            Hit_Word_Pre_New.name = sNumberHp;
            // A pop animation plays on the Number anchor while the text waits 0.3 seconds and then
            // fades; the fade's done event removes it.
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = "Fight/TX_hit_tiaozi";
            dataSet[5] = effectCenter;
            FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Ani, effectCenter, dataSet, true, true);

            dataSet = new Dictionary<byte, object>();
            dataSet[2] = 1f * 0.3f;
            FightEffectBase wait = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, Hit_Word_Pre_New, dataSet, true, true);

            dataSet = new Dictionary<byte, object>();
            dataSet[2] = 1.0f;
            dataSet[3] = 0.0f;
            dataSet[4] = 10.0f;
            dataSet[5] = 0.0f;
            FightEffectBase feb = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Alpha, Hit_Word_Pre_New, dataSet, false, true);//非独立成链，因为wait以进入链，不关注

            wait.RegisterEvent(3, feb.HashCode);
            feb.EvnFightEffectDone += HideHpWord;

        }

        private const string sNumberHp = "AngerSkill_Number_Hp";

        /// <summary>
        /// Destroys the number named sNumberHp under the Number anchor, if one is still there.
        /// </summary>
        private void HideHpWord(int hashCode)
        {
            GameObject effectCenter = UIHelper.GetChildByName(mEffectPosB, "Number");
            if (effectCenter == null) { return; }

            GameObject go = UIHelper.GetChildByName(effectCenter, sNumberHp);
            if (go == null) { return; }

            UnityEngine.Object.Destroy(go);
        }

        #endregion


        /// <summary>
        /// Acts only when EvnAttChanged has listeners and the index is inside the event's
        /// mValueList. A zero value is logged but is still shown and raised.
        /// </summary>
        private void OnAttackHit(int index)
        {
            if (EvnAttChanged != null)
            {
                FightEventAttackNormal fightEvent = (this.eventData as FightEventAttackNormal);
                if (fightEvent == null || index < 0 || index >= fightEvent.mValueList.Count) return;

                int nChangeValue = fightEvent.mValueList[index];
                if (nChangeValue == 0) { UIDebug.LogError("全军突击伤害为0！！！！"); }
                ShowHpWord(nChangeValue);
                EvnAttChanged(GetTagCode(), nChangeValue, EffectType.EffectType_TargetHp);
            }
        }

        /// <summary>
        /// Same as OnAttackHit but for the first hit, using the event's nFanJiValue instead of a
        /// per-card entry.
        /// </summary>
        private void OnAttackSelfHit()
        {
            if (EvnAttChanged != null)
            {
                FightEventAttackNormal fightEvent = (this.eventData as FightEventAttackNormal);
                if (fightEvent == null) return;

                int nChangeValue = fightEvent.nFanJiValue;

                ShowHpWord(nChangeValue);
                EvnAttChanged(GetTagCode(), nChangeValue, EffectType.EffectType_TargetHp);
            }
        }

        /// <summary>
        /// Plays the hit sound and tints every UITexture under B from dark red to white, reusing
        /// any TweenColor already there. The duration is divided by FightEffectSpeedScale, so at
        /// scale 2 it is 0.1 seconds. A wait of mAttackEffect_Next then calls HitEnd to remove the
        /// tweens.
        /// </summary>
        private void HitStart(int hashCode)
        {
            PlaySound("Media/Music/Fight_Beaten");
            UITexture[] ut = mTargetPlayerB.GetComponentsInChildren<UITexture>();
            foreach (UITexture t in ut)
            {
                TweenColor tc = t.gameObject.GetComponent<TweenColor>();
                if (tc == null)
                {
                    tc = t.gameObject.AddComponent<TweenColor>();
                }
                tc.from = new Color(0.61f, 0.02f, 0.02f);
                tc.to = new Color(1f, 1f, 1f);
                tc.duration = mAttackEffect_Next / FightEffectManager.GetInst().FightEffectSpeedScale;
            }
            Dictionary<byte, object> dataSet = new Dictionary<byte, object>();
            dataSet[2] = mAttackEffect_Next;
            FightEffectBase wait = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, mTargetPlayerB, dataSet, true, true);
            wait.EvnFightEffectDone += HitEnd;
        }

        /// <summary>
        /// Takes an effect hash so it can be hooked to effect done events, and is also called
        /// directly with 0.
        /// </summary>
        private void HitEnd(int hashCode)
        {

            UITexture[] ut = mTargetPlayerB.GetComponentsInChildren<UITexture>();
            foreach (UITexture t in ut)
            {
                TweenColor tc = t.gameObject.GetComponent<TweenColor>();
                if (tc != null)
                {
                    UnityEngine.Object.Destroy(tc);
                }
            }
        }

        /// <summary>
        /// Hands the event's buffs to HandleMgr for the shot moment when the skill starts; skipped
        /// when the event has none or is not a FightEventAttackNormal.
        /// </summary>
        protected void CheckBuffShot()
        {
            FightEventAttackNormal fightEvent = (this.eventData as FightEventAttackNormal);
            if (fightEvent == null || fightEvent.mBuffEventList.Count <= 0)
            {
                return;
            }
            HandleMgr.getInstance().CheckBuff(BufferAction.BufferAction_Shot, fightEvent.mBuffEventList);
        }

        /// <summary>
        /// The same check at hit time, called once after the first hit.
        /// </summary>
        protected void CheckBuffHit()
        {
            FightEventAttackNormal fightEvent = (this.eventData as FightEventAttackNormal);
            if (fightEvent == null || fightEvent.mBuffEventList.Count <= 0)
            {
                return;
            }
            HandleMgr.getInstance().CheckBuff(BufferAction.BufferAction_Hit, fightEvent.mBuffEventList);
        }

        /// <summary>
        /// Turns off the skill panel and destroys the WaitEffect components on both effect anchors
        /// and on the three card objects.
        /// </summary>
        public override void OnClearRes()
        {
            FightManager.GetInst().GetFightForm().GetAngerSkill().activePanel(false);
            WaitEffect[] wes;
            wes = mEffectPosA.GetComponents<WaitEffect>();
            foreach (WaitEffect we in wes)
            {
                UnityEngine.Object.Destroy(we);
            }
            wes = mEffectPosB.GetComponents<WaitEffect>();
            foreach (WaitEffect we in wes)
            {
                UnityEngine.Object.Destroy(we);
            }
            wes = mTargetPlayerA1.GetComponents<WaitEffect>();
            foreach (WaitEffect we in wes)
            {
                UnityEngine.Object.Destroy(we);
            }
            wes = mTargetPlayerA2.GetComponents<WaitEffect>();
            foreach (WaitEffect we in wes)
            {
                UnityEngine.Object.Destroy(we);
            }
            wes = mTargetPlayerB.GetComponents<WaitEffect>();
            foreach (WaitEffect we in wes)
            {
                UnityEngine.Object.Destroy(we);
            }
        }
    }
}
