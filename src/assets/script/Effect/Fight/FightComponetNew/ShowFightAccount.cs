/*
 * Builds the end-of-fight account from the character's current level and experience, the event's
 * reward data and the battle result. It hands the account to FightManager.showFightAccount and
 * reports completion in the same synchronous call.
 */
using UnityEngine;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Controls.NewUICode.Fight;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    /// <summary>
    /// Gathers level, experience, gold, item rewards and the battle result into one summary when
    /// the fight ends, hands it to FightManager's account listeners and is then done.
    /// </summary>
    class ShowFightAccount : ComponentBase
    {
        public ShowFightAccount(FightEventData fd)
            : base(fd)
        {
        }
        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_FightAccount;
            base.CreateComponent();
            AccountBase result = new AccountBase();
            result.Level = CharacterManager.GetInst().GetCharacterInfo().mLevel;
            result.CurExp = CharacterManager.GetInst().GetCharacterInfo().mExp;
            result.NextExp = CharacterManager.GetInst().GetCharacterInfo().MaxExp;
            result.GiveExp = eventData.dRewardData.m_nExp;
            result.GiveGold = eventData.dRewardData.m_nMoney;
            // Each reward entry is cast to TaskRewardItem and added with its id, count and item
            // type. An empty list adds no rewards.
            for (int i = 0; i < eventData.dRewardData.arrayRewardItem.Count; i++)
            {
                FightEventData.TaskRewardData.TaskRewardItem item = (FightEventData.TaskRewardData.TaskRewardItem)eventData.dRewardData.arrayRewardItem[i];
                result.AddReward(item.m_nID, item.m_nCount, item.m_nItemType);
            }
            result.Result = BattleManager.GetInst().GetCurrentBattle().getResult();
            FightManager.GetInst().showFightAccount(result);
            // Completion is reported right after the account is handed over, so the component ends
            // within the call that created it.
            onEffectEnd(mHashCode);

        }
        /// <summary>
        /// The hashCode argument is ignored; the component's own mHashCode is reported.
        /// </summary>
        protected void onEffectEnd(int hashCode)
        {
            ComponentDone(mHashCode);
        }
        /// <summary>
        /// Activation goes through Init to CreateComponent, so each activation builds and shows a
        /// new account.
        /// </summary>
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
