/*
 * Plays a needle effect on the red or blue card. PrePlayHandle finds the card's child named
 * "Needle" and adds an empty child under it, offset along z by -270 for red and 270 for blue.
 * PlayEffect starts four effects, and only the needle effect calls back to destroy that added
 * child and report completion.
 */
using UnityEngine;


class PlayNeedle : PlayBase
{
	//-----------------------------------------------------------------
	// 特效资源列表
	//-----------------------------------------------------------------
	private static string sCloudName = "Effect/TX_JN_suduhouche_yanwu2";
	private static float  fCloudTime = 0.625f;
	private static string sNeedleName = "Effect/TX_JN_UI_MP";
	private static float  fNeedleTime = 1.0f;

	private GameObject mEffectPos;
	private GameObject mObjectNeedle;

	protected override void PrePlayHandle()
	{
		bool bRed = GetParam<bool>(0);
		Assets.Script.Controls.Controls.OCardInfo rCardInfo;
		if (bRed) {
			rCardInfo = GetFightForm().GetRedCardInfo();
		} else {
			rCardInfo = GetFightForm().GetBlueCardInfo();
		}
		mEffectPos = UIHelper.GetChildByName(rCardInfo.GetEffectPos(), "Needle");
	
		// 掏出针
		if (bRed)
		{
			mObjectNeedle = NGUITools.AddChild(mEffectPos);
			mObjectNeedle.transform.localPosition = new Vector3(0f, 0f, -270f);
		}
		else
		{
			mObjectNeedle = NGUITools.AddChild(mEffectPos);
			mObjectNeedle.transform.localPosition = new Vector3(0f, 0f, 270f);
		}
	}

	protected override void PlayEffect()
	{
		// Without an effect position nothing is played, and completion is reported at once.
		if( mEffectPos == null ) 
		{
			OnEffectDone();			
			return;
		}
        HandleMgr.getInstance().OnlyEffect(mEffectPos, sCloudName, fCloudTime, false, ResUse.EmNormal, 0.0f, null);
        // This 1.0 second effect is the only one with a callback. The cloud ends earlier at 0.625
        // seconds, and the other two effects also run for fNeedleTime.
        HandleMgr.getInstance().OnlyEffect(mObjectNeedle, sNeedleName, fNeedleTime, false, ResUse.EmNormal, 0.0f, OnEffectDone);
        HandleMgr.getInstance().OnlyEffect(mEffectPos, "Effect/TX_JN_nuqijianshao_1", fNeedleTime, false, ResUse.EmNormal, 0.0f, null);
        HandleMgr.getInstance().OnlyEffect(mObjectNeedle, "Effect/TX_JN_nuqijianshao_2", fNeedleTime, false, ResUse.EmNormal, 0.0f, null);
    }

	protected void OnEffectDone()
	{
		UnityEngine.GameObject.Destroy(mObjectNeedle);
		base.OnEffectDone(0);
	}
}
