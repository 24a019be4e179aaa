/*
 * Plays a card's death sequence in a fight, then a relive sequence when the die event leaves the
 * card with positive HP. CreateComponent updates the round display, starts a death particle at the
 * effect position, plays a sound and shows the dead fight back. When the particle reports done,
 * OnDeadEffectDone either finishes the component, or restores HP, shows the new value as a jumping
 * number and plays the relive effect, finishing only once that effect completes.
 */
using UnityEngine;


using System.Collections.Generic;

using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Effect.Fight.FightEvent;

using Assets.Script.Controls.Controls;

public class PlayerDead : ComponentBase
{

	public static string sReliveEffect = "Effect/TX_JN_fuhuo1";
	public static float fReliveTime=1.35f;
	
	public static string sDeadEffectBlue="Effect/TX_dead_2";
	public static string sDeadEffectRed="Effect/TX_dead";
	public string sEffectName=string.Empty;
	
	private GameObject mTargetPlayer;
	private GameObject mEffectPos;

	public 
	
	PlayerDead (FightEventData fd,GameObject targetPlayer,int iTagCode, GameObject effectPos)
		:base(fd)
	{
		mTargetPlayer = targetPlayer;
		mEffectPos = effectPos;
		mComponentType = ComponentType.CT_PlayerDead;
		SetTagCode (iTagCode);

		// Tag codes up to 6 get the red effect and all others the blue one; for example, tag 3
		// picks TX_dead and tag 7 picks TX_dead_2.
		if (iTagCode <= 6)
		{
			sEffectName = sDeadEffectRed;
		}
		else
		{
			sEffectName = sDeadEffectBlue;
		}
	}

	public override void ActiveComponent ()
	{
		Init ();
	}
	
	public override void Init ()
	{
		CreateComponent ();
	}
	
	public override void CreateComponent()
	{
		mComponentType = ComponentType.CT_PlayerDead;
		base.CreateComponent ();
		FightManager.GetInst ().GetFightForm ().setRound (eventData.iRoundID);
		
		Dictionary<byte, object> para2 = new Dictionary<byte, object> ();
		para2 [(byte)ParameterCode.Effectname] = sEffectName;
		para2 [(byte)ParameterCode.StartEffectPos] = mEffectPos;
		para2 [(byte)ParameterCode.LiveTime] = 1.0f;
		para2 [(byte)ParameterCode.bRealunching] = 1f;
		FightEffectBase fb2 = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Particle,mEffectPos,para2,true,true);     
		
		PlaySound("Media/Music/Fight_Dead");
		deadStart(0);
		fb2.EvnFightEffectDone += new FightEffectBase.Delegate_FightEffectDone(OnDeadEffectDone);
	}

	private void ShowDeadBack(GameObject targetPlayer, bool bVisible)
	{
		if(targetPlayer == null)
		{
			return;
		}
		
		// The UIFightBack is searched from the target's parent, so the card prefab is taken to be
		// the direct parent of the target object.
		GameObject cardPrefab = targetPlayer.transform.parent.gameObject;	
		UIFightBack cardFightBack = cardPrefab.GetComponentInChildren<UIFightBack>();
		
		if(cardFightBack==null)
		{
			return;
		}
		
		if(bVisible)
		{
			cardFightBack.ShowDeadFightBack();
		}
		else
		{
			cardFightBack.HideFightBack();
		}
	}

	public override void OnClearRes ()
	{
		GameObject cardPrefab = mTargetPlayer.transform.parent.gameObject;	
		UIFightBack cardFightBack = cardPrefab.GetComponentInChildren<UIFightBack>();
		if(cardFightBack==null)
		{
			return;
		}
		cardFightBack.HideFightBack();
	}

	private void deadStart(int hashCode)
	{
		 ShowDeadBack(mTargetPlayer,true);

		 UITexture targettex = mTargetPlayer.GetComponentInChildren<UITexture>();
		if(targettex != null)
		{
		}
		
	}
	
	private void deadEnd(int hashCode)
	{
		GameObject targePrefab = UIHelper.GetChildByName(mTargetPlayer, "Texture", false, false);
		if (targePrefab != null)
		{
			UITexture targettex = targePrefab.GetComponentInChildren<UITexture>();
			if (targettex != null)
			{
			}
		}
	}
	
	/// <summary>
	/// Parameterless overload matching the effect-done delegate; it forwards with a code of 0,
	/// which the other overload does not read.
	/// </summary>
	private void OnDeadEffectDone()
	{
		OnDeadEffectDone(0);
	}

	private void OnDeadEffectDone(int hashCode)
	{
		deadEnd(0);

		// A non-null eventData of another type makes this cast throw; a null eventData, like HP of
		// zero or less, takes the finish path.
		FightEventDie die = (FightEventDie)eventData;
		if (die == null || die.nHp <= 0)
		{
			OnEffectDone ();
		}
		else
		{
			// Hides the dead fight back before the relive plays.
			OnClearRes();
	
			OCardInfo deathInfo = FightManager.GetInst().getTargetCard(GetTagCode(),EffectType.EffectType_AttackNone);
			if (deathInfo != null)
			{
				deathInfo.ChangeCurHp(die.nHp);
			}

	GameObject obj = UIHelper.GetChildByName(mEffectPos, "Number", false, false);
	
	HandleMgr.getInstance().JumpWord(obj,die.nHp, "Relive_Number_Value", 10f, 0f, null);
			// Completion is reached through this effect's done callback, not here, so the
			// component stays active while the relive effect plays.
			HandleMgr.getInstance().OnlyEffect(mEffectPos,sReliveEffect,fReliveTime,false,ResUse.EmNormal,0f,new PlayBase.Delegate_PlayDone(OnEffectDone));
		}
	}
	
	private void OnEffectDone()
	{
		ComponentDone (mHashCode);
	}
}
