/*
 * Stages the opening of one byZhen round: it preloads the round effect that matches byZhen, then
 * on activation shows the board UI, plays that effect on mEffectNode and, after a short delay,
 * slides or fades the mini boards and result panels. Control runs ActiveComponent, then Init, then
 * CreateComponent, then PlayThisBegin, which starts two timers side by side: WaitTimes leads to
 * PlayOneHead, and the effect's end leads to OnEffectEnd. New-hand guide stories can hold either
 * path and resume through GoOnBattle or SetNewUserLoad. ComponentDone is called only from
 * onEffectEnd or from the error path of PlayHeadEnter.
 */
using System;
using Assets.Script.Common;
using Assets.Script.Effect.Fight.FightEvent;
using UnityEngine;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
	internal class OneBegin : ComponentBase
	{
		/// <summary>
		/// byZhen picks the effect path: mEffect_Front for 1, mEffect_Mid for 2, mEffect_Back for
		/// 3. Any other value only logs and leaves mEffect at its initial value, which later goes
		/// to OnlyEffect unchanged.
		/// </summary>
		public OneBegin(FightEventData fd, byte byZhen, GameObject mEffectNode) : base(fd)
		{
			this.byZhen = byZhen;
			this.mEffectNode = mEffectNode;
			if (this.byZhen == 1)
			{
				this.mEffect = OneBegin.mEffect_Front;
			}
			else if (this.byZhen == 2)
			{
				this.mEffect = OneBegin.mEffect_Mid;
			}
			else if (this.byZhen == 3)
			{
				this.mEffect = OneBegin.mEffect_Back;
			}
			else
			{
				UIDebug.LogUI("阵位出错了" + byZhen);
			}
		}

		/// <summary>
		/// Queues only the effect for this byZhen under the EmFight_RoundBegin group, then loads
		/// that group. An unknown byZhen queues nothing, but the group load still runs.
		/// </summary>
		public override void OnPreLoadRes()
		{
			if (this.byZhen == 1)
			{
				ResPreloader.PushPreloaderList(new ResCacheInfo(OneBegin.mEffect_Front, ResType.EmSrcouceRes, ResUse.EmFight_RoundBegin, null));
			}
			else if (this.byZhen == 2)
			{
				ResPreloader.PushPreloaderList(new ResCacheInfo(OneBegin.mEffect_Mid, ResType.EmSrcouceRes, ResUse.EmFight_RoundBegin, null));
			}
			else if (this.byZhen == 3)
			{
				ResPreloader.PushPreloaderList(new ResCacheInfo(OneBegin.mEffect_Back, ResType.EmSrcouceRes, ResUse.EmFight_RoundBegin, null));
			}
			else
			{
				UIDebug.LogUI("阵位出错了" + this.byZhen);
			}
			ResPreloader.PreloadRes("EmFight_RoundBegin", null, true);
		}

		public override void CreateComponent()
		{
			this.mComponentType = ComponentBase.ComponentType.CT_OneBegin;
			base.CreateComponent();
			// Only byZhen 1 shows the mini board and card parents and switches result breathing
			// on.
			if (this.byZhen == 1)
			{
				this.PlayHeadEnter();
			}
			// Exactly one start path runs. For byZhen 2 in either intro battle, guide story 3
			// plays and resumes through GoOnBattle. For byZhen 1 in a task battle, a guide pause
			// runs when the guide sits on IdsStop[2] or IdsStop[0] and the fought monster equals
			// currTask. Otherwise PlayThisBegin runs at once. The pause path does not call
			// PlayThisBegin here.
			if (this.byZhen == 2 && (BattleManager.GetInst().GetBattleReason() == BattleReason.Battle_ForNewIntro2 || BattleManager.GetInst().GetBattleReason() == BattleReason.Battle_ForNewIntro1))
			{
				this.PlayNewHand();
			}
			else if (this.byZhen == 1 && BattleManager.GetInst().GetBattleReason() == BattleReason.Battle_ForTask && NewhandLeadManager.GetInstance().IsNewhandLeading() && (NewhandLeadManager.GetInstance().GetCurrStep == NewhandLeadManager.GetInstance().IdsStop[2] || NewhandLeadManager.GetInstance().GetCurrStep == NewhandLeadManager.GetInstance().IdsStop[0]) && FightManager.GetInst().FightMonsterID == NewhandLeadManager.GetInstance().currTask)
			{
				// After this reset the condition above no longer matches unless FightMonsterID is
				// 0, so the pause fires once.
				NewhandLeadManager.GetInstance().currTask = 0;
				this.PlayNewHandSacle();
			}
			else
			{
				this.PlayThisBegin();
			}
			// Join counters reset at the start of every round except in boss battles, which leave
			// them untouched.
			if (BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss)
			{
				FightSimulator.GetInstance().Card_Join_Count = 0;
				FightSimulator.GetInstance().Already_Join_Card = 0;
			}
		}

		protected void PlayNewHand()
		{
			CUINewUserGuideManage.GetInstance().InitStoryInfo(3, new UINewhandLeadStory.EventHandleFinishStory(this.GoOnBattle));
		}

		protected void PlayNewHandSacle()
		{
			UIDebug.LogWarning("暂停----->二倍速");
			// Advances the guide from its current step; the round itself is not started in this
			// method.
			NewhandLeadManager.GetInstance().SetNextStep(NewhandLeadManager.GetInstance().GetCurrStep, false, false);
		}

		public override void GoOnBattle()
		{
			this.PlayThisBegin();
		}

		/// <summary>
		/// Sets the round label and clears alpha and breathing for this byZhen on both result
		/// panels, then runs two timers at once. After the delay, PlayOneHead moves the heads; when
		/// the effect ends, OnEffectEnd finishes the round. byZhen 1 waits 0.625 s and also shows
		/// the speed bar and cards; other values wait 0.41 s.
		/// </summary>
		private void PlayThisBegin()
		{
			FightManager.GetInst().GetFightForm().setRound((int)this.eventData.iRoundID);
			FightManager.GetInst().GetFightForm().GetRedResult().SetAlpha(this.byZhen, false, false);
			FightManager.GetInst().GetFightForm().GetBlueResult().SetAlpha(this.byZhen, false, false);
			FightManager.GetInst().GetFightForm().GetRedResult().SetBreathe(this.byZhen, false);
			FightManager.GetInst().GetFightForm().GetBlueResult().SetBreathe(this.byZhen, false);
			float num = 0f;
			if (this.byZhen == 1)
			{
				FightManager.GetInst().GetFightForm().GetFightSpeed().gameObject.SetActive(true);
				FightManager.GetInst().GetFightForm().GetFightSpeed().resetHead();
				FightManager.GetInst().GetFightForm().ShowCardParent(true);
				num = 0.625f;
			}
			else
			{
				num = 0.41f;
			}
			HandleMgr.getInstance().WaitTimes(num, new PlayBase.Delegate_PlayDone(this.PlayOneHead));
			HandleMgr.getInstance().OnlyEffect(this.mEffectNode, this.mEffect, 1f, false, ResUse.EmFight_RoundBegin, 1f, new PlayBase.Delegate_PlayDone(this.OnEffectEnd));
		}

		/// <summary>
		/// Blue cards are skipped in boss battles, while red cards always show. Both animations are
		/// scaled by FightEffectSpeedScale so they follow the fight speed.
		/// </summary>
		private void PlayHeadEnter()
		{
			try
			{
				FightManager.GetInst().GetFightForm().ShowMiniBorad();
				if (BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss)
				{
					FightManager.GetInst().GetFightForm().GetBlueCardParent().SetActive(true);
					FightManager.GetInst().GetFightForm().GetBlueCardParent().GetComponent<UIAddAni>().addAnimation("Fight/Fight_BlueCard_Ani", FightEffectManager.GetInst().FightEffectSpeedScale);
				}
				FightManager.GetInst().GetFightForm().GetRedCardParent().SetActive(true);
				FightManager.GetInst().GetFightForm().GetRedCardParent().GetComponent<UIAddAni>().addAnimation("Fight/Fight_RedCard_Ani", FightEffectManager.GetInst().FightEffectSpeedScale);
			}
			catch (Exception)
			{
				// An exception logs and reports completion, yet the alpha and breathe calls after
				// the try block still run.
				UIDebug.LogUI("阵位出错了" + this.byZhen);
				this.ComponentDone(this.mHashCode);
			}
			FightManager.GetInst().GetFightForm().GetRedResult().SetAlpha(1, true, true);
			FightManager.GetInst().GetFightForm().GetBlueResult().SetAlpha(1, true, true);
			FightManager.GetInst().GetFightForm().GetRedResult().SetBreathe(this.byZhen, true);
			FightManager.GetInst().GetFightForm().GetBlueResult().SetBreathe(this.byZhen, true);
		}

		protected void PlayOneHead()
		{
			if (this.byZhen == 1)
			{
				this.PlayFrontHead();
			}
			else
			{
				this.PlayOtherHead();
			}
		}

		/// <summary>
		/// Over 0.41 s this slides both result panels in (red x -590 to 45, blue x 590 to -45). It
		/// also pushes mini boards 1 and 2 of each side out, blue x 320 to 590 and red x -320 to
		/// -590, keeping each board's own y and z.
		/// </summary>
		protected void PlayFrontHead()
		{
			HandleMgr.getInstance().MoveObject(FightManager.GetInst().GetFightForm().GetRedResult().gameObject, OneBegin.SRed_ResultStartPos, OneBegin.SRed_ResultEndPos, 0.41f, 0f, null, null);
			HandleMgr.getInstance().MoveObject(FightManager.GetInst().GetFightForm().GetBlueResult().gameObject, OneBegin.SBlue_ResultStartPos, OneBegin.SBlue_ResultEndPos, 0.41f, 0f, null, null);
			GameObject gameObject = FightManager.GetInst().GetFightForm().GetBlueMiniBoard(1).gameObject;
			HandleMgr.getInstance().MoveObject(gameObject, new Vector3((float)OneBegin.SBlue_HeadOutStartPos, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z), new Vector3((float)OneBegin.SBlue_HeadOutEndPos, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z), 0.41f, 0f, null, null);
			GameObject gameObject2 = FightManager.GetInst().GetFightForm().GetBlueMiniBoard(2).gameObject;
			HandleMgr.getInstance().MoveObject(gameObject2, new Vector3((float)OneBegin.SBlue_HeadOutStartPos, gameObject2.transform.localPosition.y, gameObject2.transform.localPosition.z), new Vector3((float)OneBegin.SBlue_HeadOutEndPos, gameObject2.transform.localPosition.y, gameObject2.transform.localPosition.z), 0.41f, 0f, null, null);
			GameObject gameObject3 = FightManager.GetInst().GetFightForm().GetRedMiniBoard(1).gameObject;
			HandleMgr.getInstance().MoveObject(gameObject3, new Vector3((float)OneBegin.SRed_HeadOutStartPos, gameObject3.transform.localPosition.y, gameObject3.transform.localPosition.z), new Vector3((float)OneBegin.SRed_HeadOutEndPos, gameObject3.transform.localPosition.y, gameObject3.transform.localPosition.z), 0.41f, 0f, null, null);
			GameObject gameObject4 = FightManager.GetInst().GetFightForm().GetRedMiniBoard(2).gameObject;
			HandleMgr.getInstance().MoveObject(gameObject4, new Vector3((float)OneBegin.SRed_HeadOutStartPos, gameObject4.transform.localPosition.y, gameObject4.transform.localPosition.z), new Vector3((float)OneBegin.SRed_HeadOutEndPos, gameObject4.transform.localPosition.y, gameObject4.transform.localPosition.z), 0.41f, 0f, null, null);
		}

		/// <summary>
		/// Fades board byZhen-2 out and slides board byZhen-1 from the outer x back to the inner x,
		/// taking y and z from board 0. For byZhen 3, board 1 fades and board 2 moves blue 590 to
		/// 320 and red -590 to -320.
		/// </summary>
		protected void PlayOtherHead()
		{
			GameObject gameObject = FightManager.GetInst().GetFightForm().GetBlueMiniBoard(this.byZhen - 2).gameObject;
			HandleMgr.getInstance().AlphaObject(gameObject, 1f, 0f, 0.41f, true, 0f, null);
			GameObject gameObject2 = FightManager.GetInst().GetFightForm().GetRedMiniBoard(this.byZhen - 2).gameObject;
			HandleMgr.getInstance().AlphaObject(gameObject2, 1f, 0f, 0.41f, true, 0f, null);
			Vector3 localPosition = FightManager.GetInst().GetFightForm().GetBlueMiniBoard(0).gameObject.transform.localPosition;
			Vector3 localPosition2 = FightManager.GetInst().GetFightForm().GetRedMiniBoard(0).gameObject.transform.localPosition;
			GameObject gameObject3 = FightManager.GetInst().GetFightForm().GetBlueMiniBoard(this.byZhen - 1).gameObject;
			HandleMgr.getInstance().MoveObject(gameObject3, new Vector3((float)OneBegin.SBlue_HeadOutEndPos, localPosition.y, localPosition.z), new Vector3((float)OneBegin.SBlue_HeadOutStartPos, localPosition.y, localPosition.z), 0.41f, 0f, null, null);
			GameObject gameObject4 = FightManager.GetInst().GetFightForm().GetRedMiniBoard(this.byZhen - 1).gameObject;
			HandleMgr.getInstance().MoveObject(gameObject4, new Vector3((float)OneBegin.SRed_HeadOutEndPos, localPosition2.y, localPosition2.z), new Vector3((float)OneBegin.SRed_HeadOutStartPos, localPosition2.y, localPosition2.z), 0.41f, 0f, null, null);
		}

		/// <summary>
		/// Guide story 2 (after byZhen 1) or story 4 (after byZhen 3) takes over when InitStoryInfo
		/// returns true, and the round then finishes through SetNewUserLoad. Otherwise the round
		/// finishes immediately.
		/// </summary>
		protected void OnEffectEnd()
		{
			if (this.byZhen == 1 && CUINewUserGuideManage.GetInstance().InitStoryInfo(2, new UINewhandLeadStory.EventHandleFinishStory(this.SetNewUserLoad)))
			{
				return;
			}
			if (this.byZhen == 3 && CUINewUserGuideManage.GetInstance().InitStoryInfo(4, new UINewhandLeadStory.EventHandleFinishStory(this.SetNewUserLoad)))
			{
				return;
			}
			this.onEffectEnd(0);
		}

		private void SetNewUserLoad()
		{
			this.onEffectEnd(0);
		}

		/// <summary>
		/// Dims all cards to 0.3 and, for byZhen 2 and 3, hides the children of blue board
		/// byZhen-2. Board byZhen-1 is shown at full alpha with its first and second parts at 0.3,
		/// and the blue board is left alone in boss battles. For example, byZhen 2 hides blue board
		/// 0 and lights both boards 1.
		/// </summary>
		protected void onEffectEnd(int hashCode)
		{
			try
			{
				FightManager.GetInst().GetFightForm().setAllCardColorA(0.3f);
				if (this.byZhen >= 2)
				{
					UIHelper.FadeAllChild(FightManager.GetInst().GetFightForm().GetBlueMiniBoard(this.byZhen - 2).gameObject, 0f);
				}
				if (BattleManager.GetInst().GetBattleReason() != BattleReason.Battle_ForBoss)
				{
					FightManager.GetInst().GetFightForm().GetBlueMiniBoard(this.byZhen - 1).setAllColorA(1f);
					FightManager.GetInst().GetFightForm().GetBlueMiniBoard(this.byZhen - 1).setFirstColorA(0.3f);
					FightManager.GetInst().GetFightForm().GetBlueMiniBoard(this.byZhen - 1).setSecondColorA(0.3f);
				}
				FightManager.GetInst().GetFightForm().GetRedMiniBoard(this.byZhen - 1).setAllColorA(1f);
				FightManager.GetInst().GetFightForm().GetRedMiniBoard(this.byZhen - 1).setFirstColorA(0.3f);
				FightManager.GetInst().GetFightForm().GetRedMiniBoard(this.byZhen - 1).setSecondColorA(0.3f);
				this.ComponentDone(this.mHashCode);
			}
			catch (Exception)
			{
				// Completion is still reported on failure, so the component ends either way.
				UIDebug.LogUI("阵位出错了" + this.byZhen);
				this.ComponentDone(this.mHashCode);
			}
		}

		public override void ActiveComponent()
		{
			this.Init();
		}

		public override void Init()
		{
			this.CreateComponent();
		}

		/// <summary>
		/// Effect paths chosen by byZhen in the constructor and in OnPreLoadRes.
		/// </summary>
		public static string mEffect_Front = "Effect/TX_KZ_qianjunzhan";

		public static string mEffect_Mid = "Effect/TX_KZ_zhongjunzhan";

		public static string mEffect_Back = "Effect/TX_KZ_houjunzhan";

		private byte byZhen;

		private string mEffect = string.Empty;

		private string mAni = string.Empty;

		private GameObject mEffectNode;

		/// <summary>
		/// Result panel slide positions used by PlayFrontHead; only x changes, y stays at -445 for
		/// red and 28 for blue.
		/// </summary>
		public static Vector3 SRed_ResultStartPos = new Vector3(-590f, -445f, 0f);

		public static Vector3 SRed_ResultEndPos = new Vector3(45f, -445f, 0f);

		public static Vector3 SBlue_ResultStartPos = new Vector3(590f, 28f, 0f);

		public static Vector3 SBlue_ResultEndPos = new Vector3(-45f, 28f, 0f);

		/// <summary>
		/// Mini board x positions: the start values lie inside and the end values outside.
		/// PlayFrontHead moves a board from start to end, and PlayOtherHead moves it from end to
		/// start.
		/// </summary>
		public static int SBlue_HeadOutStartPos = 320;

		public static int SBlue_HeadOutEndPos = 590;

		public static int SRed_HeadOutStartPos = -320;

		public static int SRed_HeadOutEndPos = -590;
	}
}
