/*
 * Plays a speed head's drop-to-zero animation for the red or blue side. PlayEffect fades in the
 * head's "EffectPos" child and plays a cloud effect and a hand effect there. When the cloud ends,
 * StartMoveHead moves the head to x -320 for red or 320 for blue, adds fire if the head is inside
 * that line, and reports completion when the move ends.
 */
using System;
using UnityEngine;

public class PlaySpeedPosToZero : PlayBase
{
	//-----------------------------------------------------------------
	// 特效资源列表
	//-----------------------------------------------------------------
	private static string sFireName = "Effect/TX_UI_Speed_ToZero";
	private static string sHandName = "Effect/TX_UI_Speed_Zero_Hand";
	private static float  fEffectTime = 0.7f;
	private static string sCloudName = "Effect/TX_JN_suduhouche_yanwu";
	private static float  fCloudTime = 0.625f;
	private static float  fSpeedScale = 1.8f;

	private bool isRed;

	protected override void PrePlayHandle()
	{
		isRed = GetParam<bool>(0);
	}

	protected override void PlayEffect()
	{
		GameObject objSpeed = isRed ? GetFightSpeed().mRedHead : GetFightSpeed().mBlueHead;
		GameObject objEffectPos = UIHelper.GetChildByName(objSpeed, "EffectPos");
		//-----------------------------------------------------------
		// 超过0点的时候播放箭头指向0的动画
		//-----------------------------------------------------------
		HandleMgr.getInstance().OnlyEffect(objEffectPos, sCloudName, fCloudTime, false, ResUse.EmNormal, 0.0f, StartMoveHead);
		// Lasts 0.7 + 0.625 = 1.325 seconds, which covers the cloud and then the head move.
		HandleMgr.getInstance().OnlyEffect(objEffectPos, sHandName, fEffectTime + fCloudTime, false, ResUse.EmNormal, 0.0f);

		HandleMgr.getInstance().AlphaObject(objEffectPos, 0.0f, 1.0f, 0.17f, false);
	}

	//-----------------------------------------------------------
	// 开始播放血条移动动画
	//-----------------------------------------------------------
	protected void StartMoveHead()
	{
		GameObject objHead = isRed ? GetFightSpeed().mRedHead : GetFightSpeed().mBlueHead;
		GameObject objEffectPos = UIHelper.GetChildByName(objHead, "EffectPos");
		GameObject objFireEffectPos = isRed ? GetFightSpeed().mRedEffectPos : GetFightSpeed().mBlueEffectPos;
        float fNewPosX = isRed ? -320f : 320f;
        Vector3 orgPos = objHead.transform.localPosition;
        Vector3 dstPos = new Vector3(fNewPosX, orgPos.y, orgPos.z);

		//-----------------------------------------------------------
		// 算出速度来控制
		//-----------------------------------------------------------
		float fTotalMove = dstPos.x - orgPos.x;
		// Worked example for a red head at x 100: fTotalMove = -420, fSpeedX = -600, fMaxSpeed =
		// -1080 and fAlls ≈ 1371.4. A speed that starts at 1.8v and changes by -1.6v/T per second
		// covers 1.8vT - 0.8vT = vT after fEffectTime T, which is exactly fTotalMove.
		float fSpeedX = fTotalMove / fEffectTime;
		float fMaxSpeed = fSpeedX * fSpeedScale;
		float fAlls = 2 * (1 - fSpeedScale) * fSpeedX / fEffectTime;

		//-----------------------------------------------------------
		// 播放火焰的动画
		//-----------------------------------------------------------
        if (System.Math.Abs(objHead.transform.localPosition.x) < System.Math.Abs(-320f))
		{
			// Only reached while the head's x is within 320 of zero on either side, so a head at x
			// -400 gets no fire.
			HandleMgr.getInstance().OnlyEffect(objFireEffectPos, sFireName, fEffectTime, false, ResUse.EmNormal, 0.0f, null);
		}
		HandleMgr.getInstance().MoveObject(objHead, orgPos, dstPos, fMaxSpeed, fAlls, 0.0f, OnWaitEnd, null);

		//------------------------------------------
		// 调整稀有度的大小
		//------------------------------------------
		if( objHead.GetComponentInChildren<UISprite>() ) 
		{
			// The first UISprite under the head is set to a scale of 40 by 40.
			objHead.GetComponentInChildren<UISprite>().gameObject.transform.localScale = new Vector3(40.0f, 40.0f, 1.0f);
		}
	}

	protected void OnWaitEnd()
	{
		OnEffectDone(0);
	}

	protected override void OnEffectDone(int hashCode)
	{
		base.OnEffectDone(hashCode);
	}
}
