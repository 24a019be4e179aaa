/*
 * Two fight components that apply state changes. BuffEffect reads the buff id from a
 * FightBuffEvent and, depending on nBuffAction, asks HandleMgr to add, update or remove the buff's
 * effect; it finishes when HandleMgr calls back. CardAttAdjust waits 0.01 seconds through
 * HandleMgr, copies each attribute adjustment into the current battle's red or blue arrays, and
 * then finishes. Both start when ActiveComponent calls Init, which calls CreateComponent.
 */
using System;
using UnityEngine;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    public class BuffEffect : ComponentBase
    {
        private GameObject mTargetPlayer;
        private int mBuffId;
        private GameObject mEffectPos;
        private GameObject mMidEffectPos;

         public BuffEffect(FightEventData fd, GameObject playerA, GameObject effectPos, GameObject midEffectPos)
            : base(fd)
        {
            mTargetPlayer = playerA;
            mEffectPos = effectPos;
            mMidEffectPos = midEffectPos;
            // fd must be a FightBuffEvent, since the buff id is read from its mBuffEvent.
            FightBuffEvent buffEvent = (FightBuffEvent)fd;
            mBuffId = buffEvent.mBuffEvent.nBuffId;
        }

        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_BuffEffect;
            base.CreateComponent();

            BuffEffectInfo buffInfo = BuffManager.getInstance().GetBuffEffectInfo(mBuffId);
            BuffEvent buffEvent = ((FightBuffEvent)eventData).mBuffEvent;

            // An nBuffAction of 1 adds the effect, 2 updates it and 3 removes it, each time with
            // 0f and OnEffectDone as the callback. For any other value, no HandleMgr call is made
            // here.
            if (buffEvent.nBuffAction == 1)
            {
                HandleMgr.getInstance().AddBuffEffect(buffEvent, buffInfo, 0f, new PlayBase.Delegate_PlayDone(OnEffectDone));
            }
            else if (buffEvent.nBuffAction == 2)
            {
                HandleMgr.getInstance().UpdateBuffEffect(buffEvent, buffInfo, 0f, new PlayBase.Delegate_PlayDone(OnEffectDone));
            }
            else if (buffEvent.nBuffAction == 3)
            {
                HandleMgr.getInstance().DelBuffEffect(buffEvent, buffInfo, 0f, new PlayBase.Delegate_PlayDone(OnEffectDone));
            }
        }

        /// <summary>
        /// Passed to HandleMgr as the done callback; it reports this component finished.
        /// </summary>
        protected void OnEffectDone()
        {
            ComponentDone(HashCode);
        }

        public override void ActiveComponent()
        {
            Init();
        }

        public override void Init()
        {
            CreateComponent();
        }
    }

    public class CardAttAdjust : ComponentBase
    {
        public CardAttAdjust(FightEventData fd)
            : base(fd)
        {
            
        }

        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_CardAttAdjust;
            base.CreateComponent();

            // The 0.01 second wait moves the data refresh and ComponentDone into a later callback
            // instead of running them inside CreateComponent.
            HandleMgr.getInstance().WaitTimes(0.01f, new PlayBase.Delegate_PlayDone(onEffectEnd));
        }

        protected void onEffectEnd()
        {
            refFightData();

            ComponentDone(mHashCode);
        }

        public override void ActiveComponent()
        {
            Init();
        }

        public override void Init()
        {
            CreateComponent();
        }

        /// <summary>
        /// Card ids 1 to 6 are red slots at index nCardId - 1, and larger ids are blue slots at
        /// nCardId - 7. For example, id 3 writes red index 2 and id 8 writes blue index 1. Only the
        /// blue side also receives nMaxHp.
        /// </summary>
        public void refFightData()
        {
            FightEventCardAttrib card1Event = (FightEventCardAttrib)eventData;

            foreach (AttribAdjust adjust in card1Event.adjustList)
            {
                if (adjust.nCardId <= 6)
                {
                    BattleManager.GetInst().GetCurrentBattle().arrayRedHps[adjust.nCardId-1] = adjust.nHp;
                    BattleManager.GetInst().GetCurrentBattle().arrayRedMps[adjust.nCardId - 1] = adjust.nMp;
                    BattleManager.GetInst().GetCurrentBattle().arrayRedMpMaxs[adjust.nCardId - 1] = adjust.nMaxMp;
                    BattleManager.GetInst().GetCurrentBattle().arrayRedSpeeds[adjust.nCardId - 1] = adjust.nSpeed;
                }
                else
                {
                    BattleManager.GetInst().GetCurrentBattle().arrayBlueHps[adjust.nCardId - 7] = adjust.nHp;
                    BattleManager.GetInst().GetCurrentBattle().arrayBlueMps[adjust.nCardId - 7] = adjust.nMp;
                    BattleManager.GetInst().GetCurrentBattle().arrayBlueMpMaxs[adjust.nCardId - 7] = adjust.nMaxMp;
                    BattleManager.GetInst().GetCurrentBattle().arrayBlueSpeeds[adjust.nCardId - 7] = adjust.nSpeed;
                    BattleManager.GetInst().GetCurrentBattle().arrayBlueMaxHps[adjust.nCardId - 7] = adjust.nMaxHp;
                }

                // A zero byAngerMpCost leaves the stored cost unchanged. arrayMpCost uses nCardId
                // - 1 for both sides, so id 8 writes index 7.
                if (adjust.byAngerMpCost != 0)
                {
                    BattleManager.GetInst().GetCurrentBattle().arrayMpCost[adjust.nCardId-1] = adjust.byAngerMpCost;
                }
            }
        }
    }
}
