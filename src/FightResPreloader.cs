/*
 * Loads a queued list of resources, one per frame, in a coroutine. Once every queued resource has
 * reported finished, it signals through an optional callback and, unless disabled, the fight
 * preload-finish broadcast. Callers push entries with PushPreloaderList before calling PreloadRes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightResPreloader : MonoBehaviour
{
    public delegate void OnPreLoadFinish();

    private List<ResCacheInfo> preloadResList = new List<ResCacheInfo>();

    public FightResPreloader()
    {

    }

    private string szOwner = string.Empty;
    bool m_bBroadcast = true;

    public void PushPreloaderList(ResCacheInfo info)
    {
        preloadResList.Add(info);

        // Each push raises the target count that OnPreloadFinish must reach.
        ++needLoadCount;
    }

    public void PreloadRes(string szComponentName, OnPreLoadFinish OnEvt = null, bool bBradcast = true)
    {
        szOwner = szComponentName;
        m_bBroadcast = bBradcast;

        UIDebug.LogError("Proload Res From:" + szOwner);

        onPreloadFinishFun = OnEvt;
		
        StartCoroutine(OnPreload());
    }

    private IEnumerator OnPreload()
    {
        // Count is read on each pass, so entries pushed while the coroutine runs are also loaded.
        for (int i = 0; i < preloadResList.Count; ++i)
        {
            Object obj = null;

            obj = ResourceManager.GetIns().LoadCacheRes(preloadResList[i].Name, preloadResList[i].useType, preloadResList[i].resType);
            // A cache hit counts as finished at once; otherwise the bundle loader calls
            // OnPreloadFinish when done.
            if (obj != null)
            {
                OnPreloadFinish();
            }
            else
            {
                if (preloadResList[i].resType == ResType.EmSrcouceRes)
                {
                    ResourceManager.GetIns().LoadBundleRes_Object(
						preloadResList[i].Name,
						preloadResList[i].useType,
						OnPreloadFinish);
                }
                else
                {
                    // if Img
                    ResourceManager.GetIns().LoadBundleRes_Tex(
                        preloadResList[i].Name,
                        preloadResList[i].useType,
                        preloadResList[i].resType,
                        OnPreloadFinish);
                }
            }

            yield return null;
        }
    }

    int needLoadCount = 0;
    int nLoadOverCount = 0;
    OnPreLoadFinish onPreloadFinishFun = null;
    /// <summary>
    /// Completion fires only at the moment the finished count equals the pushed count. With nothing
    /// pushed this is never called, so neither the callback nor the broadcast happens. The callback
    /// runs before the broadcast.
    /// </summary>
    void OnPreloadFinish()
    {
        ++nLoadOverCount;

        if(needLoadCount == nLoadOverCount)
        {
            if (onPreloadFinishFun != null)
                onPreloadFinishFun();
            
            if(m_bBroadcast)
                MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_FightResPreLoadFinish, null);
        }

    }

}
