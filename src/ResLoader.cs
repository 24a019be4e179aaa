/*
 * Caches Unity objects by name and loads them either from Resources or from bundles downloaded by
 * DLCManager. LoadCache checks the cache first and falls back to Resources.Load. The preload
 * coroutines look a resource path up in DLCManager's download list, load the matching bundle from
 * the Version folder and store its main asset under that same path. Later LoadCache calls for the
 * path then return the downloaded object instead of the built-in one. When the cache reaches its
 * size limit it is emptied completely before the next add.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResLoader : MonoBehaviour
{
    public string szName;
    /// <summary>
    /// Name to cache entry; public, so other code can read or change it directly.
    /// </summary>
    public Dictionary<string, ResCacheInfo> _cacheList = new Dictionary<string, ResCacheInfo>();


    /// <summary>
    /// Entry count at which _AddToCache empties the cache; Init can change it.
    /// </summary>
    int _cacheSize = 1000;

    #region 装载打开逻辑
    public void Init(int nCacheSize)
    {
        _cacheSize = nCacheSize;
    }
    #endregion

    #region 装载逻辑


    public UnityEngine.Object LoadCache(int texId, ResUse useType)
    {
        // The id is turned into a resource name, and that name, not the id, becomes the cache key.
        string szRealRes = OldResourcesManger.GetInst().GetImageName(texId, true);
        return LoadCache(szRealRes, ResType.EmTextureById, useType);
    }

    public UnityEngine.Object LoadCache(string szPrefab, ResType type, ResUse useType)
    {
        //从Cache中装载
        UnityEngine.Object obj = _LoadFromCache(szPrefab, useType);
        // A hit returns at once; type and useType are then ignored and the entry keeps whatever it
        // was cached with.
        if (obj != null)
        {
            return obj;
        }

        if (obj == null)
        {
            UIDebug.Log("Load New Res:" + szPrefab, UIDebugLogType.Debug);
            obj = _LoadFromResources(szPrefab, type);
        }
        if (obj != null)
        {
            _AddToCache(szPrefab, obj, type, useType);
        }
        else
        {
            // A failed load is not cached, so the next call tries Resources again.
            UIDebug.LogError("装载失败:" + szPrefab);
        }

        return obj;
    }

    #region 装载来源

    UnityEngine.Object _LoadFromCache(string szPrefab, ResUse use = ResUse.EmNormal)
    {

        if (_cacheList.ContainsKey(szPrefab))
        {
            return _cacheList[szPrefab].Obj;
        }

        return null;
    }


    protected UnityEngine.Object _LoadFromResources(string szPrefab, ResType type)
    {
        // The realtime clock keeps the logged load time unaffected by time scale.
        float fStart = Time.realtimeSinceStartup;
        UnityEngine.Object obj = null;
            obj = Resources.Load(szPrefab);

        float fEnd = Time.realtimeSinceStartup;
        float fDetla = fEnd - fStart;
        UIDebug.Log("装载" + type.ToString() + "资源:" + szPrefab + ",用时:" + fDetla, UIDebugLogType.Debug);

        return obj;
    }

    /// <summary>
    /// For PreLoader
    /// </summary>
    /// <param name="szRes"></param>
    /// <param name="use"></param>
    /// <param name="evt"></param>
    public void LoadBundleRes_Object(string szRes, ResUse use, FightResPreloader.OnPreLoadFinish evt = null)
    {
        StartCoroutine(_LoadBundle_Object(szRes, use, evt));
    }
    IEnumerator _LoadBundle_Object(string szRes, ResUse use, FightResPreloader.OnPreLoadFinish evt = null)
    {
        // Turns the resource path into the real name used in the version list, e.g. UI/Icon/a
        // becomes Assets.Resources.UI.Icon.a.
        string szBundlePath = "Assets.Resources." + szRes.Replace("/", ".");
        CommonToolScript.WriteLocalFile("----LoadLocalRes::::path:::" + szRes);

        // Only bundles recorded as downloaded are loaded; otherwise the callback runs at once and
        // LoadCache will use Resources.
        if (DLCManager.DownloadList.ContainsKey(szBundlePath))
        {
            string szMD5File = DLCManager.GetInstance().GetMD5FileName(szBundlePath);
            int nVersionNum = DLCManager.DownloadList[szBundlePath];
            WWW res = null;
            string strPath = DLCManager.GetInstance().LocalVersionPathRead + szMD5File;
            UnityEngine.Object obj = null;

            if (Application.platform == RuntimePlatform.Android)
            {
                CommonToolScript.WriteLocalFile("Android::LoadLocalRes::::loadresource start :::" + szRes);

                // Android loads the file directly, bypassing Unity's bundle cache.
                res = new WWW(strPath);

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CommonToolScript.WriteLocalFile("IPHONE::LoadLocalRes::::loadresource start :::" + szRes + ",Path:" + strPath);
                // LoadFromCacheOrDownload reuses Unity's cached copy unless the version number
                // changed, so a newly downloaded version is picked up.
                res = WWW.LoadFromCacheOrDownload(strPath, nVersionNum);
            }
            else
            {
                CommonToolScript.WriteLocalFile("PC::LoadLocalRes::::loadresource start :::" + szRes);
                res = WWW.LoadFromCacheOrDownload(strPath, nVersionNum);

            }

            yield return res;
            while (!res.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(res.error))
            {
                AssetBundle main = res.assetBundle;
                obj = main.mainAsset;
                // Unloading with false frees the bundle but keeps the already loaded main asset,
                // which the cache then holds.
                res.assetBundle.Unload(false);
                res = null;

                // Cached under the original path, not the bundle name, so LoadCache with that path
                // finds it; a failed load caches nothing and the callback still runs.
                _AddToCache(szRes, obj, ResType.EmSrcouceRes, use);
            }
            if (evt != null)
            {
                evt();
            }
        }
        else
        {
            if (evt != null)
            {
                evt();
            }
        }

    }
    public void LoadBundleRes_Tex(string szRes, ResUse use, FightResPreloader.OnPreLoadFinish evt = null)
    {
        StartCoroutine(_LoadBundle_Tex(szRes, use, evt));
    }
    private IEnumerator _LoadBundle_Tex(string szRes, ResUse use, FightResPreloader.OnPreLoadFinish evt = null)
    {
        // Same real-name rule as the object loader.
        string szBundlePath = "Assets.Resources." + szRes.Replace("/", ".");
        CommonToolScript.WriteLocalFile("----LoadLocalRes::::path:::" + szRes);

        if (DLCManager.DownloadList.ContainsKey(szBundlePath))
        {
            string szMD5File = DLCManager.GetInstance().GetMD5FileName(szBundlePath);
            int nVersionNum = DLCManager.DownloadList[szBundlePath];
            WWW res = null;
            string strPath = DLCManager.GetInstance().LocalVersionPathRead + szMD5File;
            UnityEngine.Object obj = null;

            if (Application.platform == RuntimePlatform.Android)
            {
                CommonToolScript.WriteLocalFile("Android::LoadLocalRes::::loadresource start :::" + szRes);
                
                res = new WWW(strPath);

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CommonToolScript.WriteLocalFile("IPHONE::LoadLocalRes::::loadresource start :::" + szRes + ",Path:" + strPath);
                res = WWW.LoadFromCacheOrDownload(strPath, nVersionNum);
            }
            else
            {
                CommonToolScript.WriteLocalFile("PC::LoadLocalRes::::loadresource start :::" + szRes);
                res = WWW.LoadFromCacheOrDownload(strPath, nVersionNum);
            }

            yield return res;
            while (!res.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(res.error))
            {
                AssetBundle main = res.assetBundle;
                obj = main.mainAsset;

                // Stored as EmTexture; the callback below runs whether or not the bundle was
                // listed or loaded.
                _AddToCache(szRes, obj, ResType.EmTexture, use);
                res.assetBundle.Unload(false);
                res = null;
                string szErr = (obj == null) ? "false" : "true";
                CommonToolScript.WriteLocalFile("LoadLocalRes::::loadresource assetBundle---" + (obj == null ? "null" : obj.name) + "," + szErr + "," + use.ToString());

            }
        }

        if (evt != null)
        {
            evt();
        }
    }
    #endregion

    #region Cache机制
    protected void _AddToCache(string szName, UnityEngine.Object obj, ResType type, ResUse use)
    {
        // Not a per-item eviction: reaching the limit empties everything, so with size 1000 the
        // 1001st distinct name starts a new cache with one entry.
        if (_cacheList.Count >= _cacheSize)
        {
            Clear();
        }
        // An existing name keeps its first object; the new one is not stored.
        if (!_cacheList.ContainsKey(szName))
        {
            ResCacheInfo resInfo = new ResCacheInfo(szName, type, use, obj);
            _cacheList.Add(resInfo.Name, resInfo);
        }
    }
    #endregion
    #endregion

    #region 清理逻辑

    public void Clear()
    {
        // Only the references are dropped; the objects themselves are not destroyed here.
        _cacheList.Clear();
    }

    #endregion
}
