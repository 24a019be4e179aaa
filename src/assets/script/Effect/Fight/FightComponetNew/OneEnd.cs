/*
 * Plays the end of one byZhen round. It records the round and byZhen on the fight manager, runs
 * the result animation on both panels, waits 1.1 s, then sets the final result and completes. A
 * byResult of 1 marks red as the winner; any other value marks blue. After byZhen 3, guide story 5
 * can hold completion until SetNewUserLoad runs.
 */
using Assets.Script.Effect.Fight.FightEvent;
using UnityEngine;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
	internal class OneEnd : ComponentBase
	{
		/// <summary>
		/// A byResult of 0 or 2 takes the blue panel's effect position for byZhen as the success
		/// object and red's as the failure object; any other value swaps them.
		/// </summary>
		public OneEnd(FightEventData fd, byte byZhen, byte byResult) : base(fd)
		{
			this.byZhen = byZhen;
			this.byResult = byResult;
			if (byResult == 0 || byResult == 2)
			{
				this.mSucObj = FightManager.GetInst().GetFightForm().GetBlueResult().GetEffectPos((int)byZhen);
				this.mFaildObj = FightManager.GetInst().GetFightForm().GetRedResult().GetEffectPos((int)byZhen);
			}
			else
			{
				this.mSucObj = FightManager.GetInst().GetFightForm().GetRedResult().GetEffectPos((int)byZhen);
				this.mFaildObj = FightManager.GetInst().GetFightForm().GetBlueResult().GetEffectPos((int)byZhen);
			}
		}

		public override void CreateComponent()
		{
			ResourceManager.GetIns().DestroyCacheRes(ResUse.EmNormal, true);
			this.mComponentType = ComponentBase.ComponentType.CT_OneEnd;
			base.CreateComponent();
			FightManager.GetInst().GetFightForm().setRound((int)this.eventData.iRoundID);
			UIDebug.LogUI("阵位结束(1, 2, 3): " + this.byZhen);
			FightManager.GetInst().CurrentZhen = this.byZhen;
			// Skipped fights get no animation but still wait 1.1 s and set the final result.
			if (!FightSimulator.GetInstance().bSkipedFight)
			{
				FightManager.GetInst().GetFightForm().GetRedResult().SetResultAni(this.byZhen, this.byResult == 1);
				FightManager.GetInst().GetFightForm().GetBlueResult().SetResultAni(this.byZhen, this.byResult != 1);
			}
			HandleMgr.getInstance().WaitTimes(1.1f, new PlayBase.Delegate_PlayDone(this.OnThisRoundEnd));
		}

		private void OnThisRoundEnd()
		{
			FightManager.GetInst().GetFightForm().GetRedResult().SetResult(this.byZhen, this.byResult == 1);
			FightManager.GetInst().GetFightForm().GetBlueResult().SetResult(this.byZhen, this.byResult != 1);
			// Story 5 runs only after byZhen 3 and only when InitStoryInfo returns true;
			// completion then waits for SetNewUserLoad.
			if (this.byZhen == 3 && CUINewUserGuideManage.GetInstance().InitStoryInfo(5, new UINewhandLeadStory.EventHandleFinishStory(this.SetNewUserLoad)))
			{
				return;
			}
			this.EffectDone(0);
		}

		private void SetNewUserLoad()
		{
			this.EffectDone(0);
		}

		private void EffectDone(int hashCode)
		{
			this.ComponentDone(this.mHashCode);
		}

		public override void ActiveComponent()
		{
			this.Init();
		}

		public override void Init()
		{
			this.CreateComponent();
		}

		private byte byZhen;

		private byte byResult;

		private static string sEffectSuc = "Effect/TX_Fight_Result_Suc";

		private static string sEffectFaild = "Effect/TX_Fight_Result_Fail";

		private GameObject mSucObj;

		private GameObject mFaildObj;
	}
}
