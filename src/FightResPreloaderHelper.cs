/*
 * Queues a fixed set of common fight effects on a FightResPreloader component and relays its
 * completion to a caller's callback. PreLoadFightCommonRes finds or creates a holder object, adds
 * a fresh preloader, queues nine effect entries, stores the callback and starts the load. The
 * preloader later calls _OnPreloadFinish, which forwards to the stored callback. All callers share
 * one instance through GetIns, and so share one stored callback.
 */
using UnityEngine;

public class FightResPreloaderHelper
{
	public delegate void OnPreLoadFinish();
	/// <summary>
	/// Holds only the callback from the most recent PreLoadFightCommonRes call; a later call
	/// replaces it, so any load that finishes afterwards invokes that latest callback.
	/// </summary>
	private OnPreLoadFinish onPreloadFinishFun=null;


	public FightResPreloaderHelper()
	{
	}

	static FightResPreloaderHelper ins=new FightResPreloaderHelper();
	public static FightResPreloaderHelper GetIns()
	{
		return ins;
	}

	private void _OnPreloadFinish()
	{
		if (onPreloadFinishFun != null)
		{
			onPreloadFinishFun();
		}
	}

	public void PreLoadFightCommonRes(OnPreLoadFinish OnEvt=null)
	{
		// Reuses the holder from earlier calls when found; otherwise creates it under the
		// ResourceManager object with unit scale and zero local offset.
		GameObject obj = UIHelper.GetChildByName(ResourceManager.GetIns().gameObject, "FightPreloader", false, false);
		if(obj==null)
		{
			obj=new GameObject();
			obj.name="FightPreloader";
			obj.transform.parent=ResourceManager.GetIns().gameObject.transform;
			obj.transform.localScale=UnityEngine.Vector3.one;
			obj.transform.localPosition=UnityEngine.Vector3.zero;
		}

		// A new component is added on every call, so repeated calls leave several preloaders on
		// the same holder.
		FightResPreloader preLoader=obj.AddComponent<FightResPreloader>();


preLoader.PushPreloaderList(new ResCacheInfo(PlayNormalAttackBegin.mAttackEffect_MouShi1                 ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
preLoader.PushPreloaderList(new ResCacheInfo(PlayNormalAttackBegin.mAttackEffect_MouShi2                 ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
preLoader.PushPreloaderList(new ResCacheInfo(PlayNormalAttackBegin.mAttackEffect_Begin_GongBing          ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
preLoader.PushPreloaderList(new ResCacheInfo(PlayNormalAttackBegin.mAttackEffect_QiBing                  ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
preLoader.PushPreloaderList(new ResCacheInfo(PlayNormalAttackBegin.mAttackEffect_BuBing                  ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));

preLoader.PushPreloaderList(new ResCacheInfo(PlayAttackProcess.mAttackProgressEffect_BuBing         ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
preLoader.PushPreloaderList(new ResCacheInfo(PlayAttackProcess.mAttackProgressEffect_QiBing         ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
preLoader.PushPreloaderList(new ResCacheInfo(PlayAttackProcess.mAttackProgressEffect_GongBing        ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
preLoader.PushPreloaderList(new ResCacheInfo(PlayAttackProcess.mAttackProgressEffect_MouShi1         ,ResType.EmSrcouceRes,ResUse.EmFight_NormalAttack, null));
		// Stored before PreloadRes starts, so the callback is in place even if completion is
		// reported during that call.
		onPreloadFinishFun=OnEvt;
		preLoader.PreloadRes("FightCommonRes", new FightResPreloader.OnPreLoadFinish(_OnPreloadFinish), false);
	}

}
