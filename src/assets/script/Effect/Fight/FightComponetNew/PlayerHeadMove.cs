/*
 * Moves the two player heads on the fight speed bar to the positions carried by a FightEventSpeed
 * event, then waits until the move is over. CreateComponent asks the speed bar to move the heads
 * and adds a wait effect lasting the returned value plus 0.02. It can also add two particle
 * effects on the red or blue head. When the wait ends, onEffectEnd either completes the component
 * or, at guide step IdsStop[1], advances the guide instead.
 */
using System.Collections.Generic;
using Assets.Script.Effect.Fight.FightEvent;
using UnityEngine;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
	internal class PlayerHeadMove : ComponentBase
	{
		public bool IsPlayeffect
		{
			get
			{
				return this.isPlayeffect;
			}
			set
			{
				this.isPlayeffect = value;
			}
		}

		public bool IsRed
		{
			get
			{
				return this.isRed;
			}
			set
			{
				this.isRed = value;
			}
		}

		public PlayerHeadMove(FightEventData fd, GameObject mEffectPos) : base(fd)
		{
			this.mEffectPos = mEffectPos;
			this.mComponentType = ComponentBase.ComponentType.CT_PlayerHeadMove;
		}

		public override void CreateComponent()
		{
			this.mComponentType = ComponentBase.ComponentType.CT_PlayerHeadMove;
			base.CreateComponent();
			// eventData must be a FightEventSpeed, since any other type throws at this cast.
			FightEventSpeed fightEventSpeed = (FightEventSpeed)this.eventData;
			float f = (float)FightManager.GetInst().GetFightForm().GetFightSpeed().moveHead((int)fightEventSpeed.nRedPos, (int)fightEventSpeed.nBluePos, (int)fightEventSpeed.nRedInitPos, (int)fightEventSpeed.nBlueInitPos);
			// The value from moveHead becomes the wait length with 0.02 added; for example, 0.3
			// gives a wait of 0.32.
			this.WaitEfffectDone(f + 0.02f);
		}

		private void WaitEfffectDone(float fWaitTime)
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			dictionary[2] = fWaitTime;
			FightEffectBase fightEffectBase = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Wait, this.mEffectPos, dictionary, true, true);
			// Particles are added only when IsPlayeffect is set, and IsRed picks the red or blue
			// head as their parent. Key 16 is set only for the blue head's second effect.
			if (this.IsPlayeffect)
			{
				GameObject parent = this.IsRed ? HandleHelp.getInstance().GetFightSpeed().mRedHead : HandleHelp.getInstance().GetFightSpeed().mBlueHead;
				GameObject childByName = UIHelper.GetChildByName(parent, "EffectPos", false, false);
				Dictionary<byte, object> dictionary2 = new Dictionary<byte, object>();
				dictionary2[3] = PlayerHeadMove.yuanquan;
				dictionary2[2] = parent;
				dictionary2[4] = 0.2f;
				FightEffectBase fightEffectBase2 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, parent, dictionary2, true, true);
				Dictionary<byte, object> dictionary3 = new Dictionary<byte, object>();
				dictionary3[3] = PlayerHeadMove.chongci;
				dictionary3[2] = parent;
				dictionary3[4] = 0.5f;
				if (!this.IsRed)
				{
					dictionary3[16] = true;
				}
				FightEffectBase fightEffectBase3 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle, parent, dictionary3, true, true);
			}
			// Completion follows the wait effect's done event, not the particles.
			fightEffectBase.EvnFightEffectDone += this.onEffectEnd;
		}

		/// <summary>
		/// Returns true after moving the guide on from IdsStop[1], which keeps onEffectEnd from
		/// calling ComponentDone.
		/// </summary>
		protected bool CheckPlayNewHand()
		{
			if (NewhandLeadManager.GetInstance().IsNewhandLeading() && NewhandLeadManager.GetInstance().GetCurrStep == NewhandLeadManager.GetInstance().IdsStop[1])
			{
				UIDebug.LogWarning("暂停----->介绍头像信息");
				NewhandLeadManager.GetInstance().SetNextStep(NewhandLeadManager.GetInstance().IdsStop[1], false, false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Resuming from the guide completes the component directly.
		/// </summary>
		public override void GoOnBattle()
		{
			UIDebug.LogError("PlayerHeadMove OnEffectDone!!!!!!!!!!!!");
			this.ComponentDone(this.mHashCode);
		}

		protected void onEffectEnd(int hashCode)
		{
			if (!this.CheckPlayNewHand())
			{
				this.ComponentDone(this.mHashCode);
			}
		}

		private static string chongci = "Effect/TX_UI_Sprint_2";

		private static string yuanquan = "Effect/TX_JN_chongci";

		private GameObject mEffectPos;

		private bool isPlayeffect;

		private bool isRed;
	}
}
