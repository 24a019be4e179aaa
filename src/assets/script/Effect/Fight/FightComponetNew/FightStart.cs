/*
 * Opens a fight. The constructor turns on fight audio except in boss battles. CreateComponent
 * resets the time scale, hides the speed control and skip button, and shows either the boss
 * backdrop or the blue card row depending on the battle reason. It then plays the opening particle
 * and finishes when that particle ends.
 */
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Effect.Fight.FightEvent;
using UnityEngine;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    class FightStart : ComponentBase
    {
        public static string mEffect = "Effect/TX_KS_kaizhan";

        GameObject mEffectNode;
        
        public FightStart(FightEventData fd,GameObject mEffectNode)
            : base(fd)
        {
            this.mEffectNode = mEffectNode;

            if (BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss)
            {
                AudioManger.GetIns().TurnOnFightAudio();
            }
        }

        public override void CreateComponent()
        {
            // Resets time scale to 1 at the start of every fight.
            Time.timeScale = 1.0f;
            mComponentType = ComponentType.CT_FightStart;
            
            base.CreateComponent();

            UIDebug.Log("战斗开始++++++++++++++++++++++++++++++++", UIDebugLogType.Debug);
            FightManager.GetInst().GetFightForm().GetFightSpeed().gameObject.SetActive(false);
            FightManager.GetInst().GetFightForm().GetFightSpeed().SetCanShowSkipBtn(false);

            // Exactly one of the two is active: the boss backdrop for Battle_ForBoss, the blue
            // card parent for any other reason.
            FightManager.GetInst().GetFightForm().GetBossBack().SetActive(BattleManager.GetInst().GetBattleReason() == BattleReason.Battle_ForBoss);
            FightManager.GetInst().GetFightForm().GetBlueCardParent().SetActive(BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss);

            Dictionary<byte, object> dic = new Dictionary<byte, object>();
            dic[3] = mEffect;
            dic[2] = mEffectNode;
            dic[4] = 1.5f;
            FightEffectBase effectDone = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, mEffectNode, dic, true, false);
            effectDone.EvnFightEffectDone += onEffectEnd;
            
        }

        /// <summary>
        /// hashCode is ignored; this component's mHashCode is reported.
        /// </summary>
        protected void onEffectEnd(int hashCode)
        {
            UIDebug.Log("开始战斗=======================结束", UIDebugLogType.Debug);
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
    }
}
