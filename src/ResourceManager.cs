/*
 * Supplies resources to the rest of the game through one scene-wide instance. Cache and
 * asset-bundle loads are routed by ResUse to one of the ResLoader components added in Awake.
 * SetImage fills a UITexture from the cache or, failing that, from a downloaded bundle in a
 * coroutine. Prefab pools keyed by resource path are registered first, then filled one instance
 * per frame interval by a coroutine, and LoadFromPool hands them out in order until their in-use
 * counter is reset. A separate dictionary holds one preloaded copy of each large UI, and
 * TotalPreload and TotalAlreay are polled to draw loading progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour {
    /// <summary>
    /// 加载材质贴图图像等小图, 主要是图集,icon
    /// </summary>
    private ResLoader mNormalPrefabLoader;
    /// <summary>
    /// 光环
    /// </summary>
    private ResLoader mFightAuraPrefabeLoader;
    /// <summary>
    /// 战斗中加载大的资源，统帅技能时使用
    /// </summary>
    private ResLoader mFightLeadSkillPrefabeLoader;

    /// <summary>
    /// 战斗中加载大的资源，军师技能时使用
    /// </summary>
    private ResLoader mFightJunShiPrefabeLoader;

    /// <summary>
    /// 战斗中的普通攻击资源
    /// </summary>
    private ResLoader mFightNormalAttackPrefabLoader;

    /// <summary>
    /// 战斗中出手前的特效
    /// </summary>
    private ResLoader mFightRoundBegin;



    /// <summary>
    /// 预载（碎片+武将） & UI3D对象池
    /// </summary>
    private GameObject m_goPrefabPool;

    //大型UI预加载池
    private GameObject m_goBigUIPool;

    #region PreloadUI & PrefabObject part
    /// <summary>
    /// 对象池存储结构
    /// </summary>
    private class PrefabPool
    {
        /// <summary>
        /// nCount is the target number of instances, nAlreadyCount counts the instances created,
        /// and nInUse counts those handed out since the last ResetState. pool holds the created
        /// instances in hand-out order, and a destroyed slot stays in place as null.
        /// </summary>
        public string szPrefabName;
        public int nCount = 0;
        public int nAlreadyCount = 0;
        public int nInUse = 0;
        public List<GameObject> pool = null;
        public PrefabPool(string szPath, int count)
        {
            szPrefabName = szPath;
            nCount = count;
            nAlreadyCount = 0;
            nInUse = 0;
            pool = new List<GameObject>();
        }

        /// <summary>
        /// Used by the preload coroutine: the loaded prefab is deactivated before cloning so the
        /// clone starts inactive. The clone is then put under parent (if any) and appended, raising
        /// nAlreadyCount by one.
        /// </summary>
        public void InstantOneObj(GameObject parent)
        {
            GameObject go = Resources.Load(szPrefabName) as GameObject;
            go.SetActive(false);
            go = Instantiate(go) as GameObject;
            if (go)
            {
                if (parent)
                {
                    go.transform.parent = parent.transform;
                }

                pool.Add(go);
                nAlreadyCount++;

                UIDebug.Log("@@@PrefabInfo Add:" + szPrefabName, UIDebugLogType.Debug);

            }
            else
            {
                UIDebug.Log("@@@PrefabInfo Load Error~", UIDebugLogType.Debug);
            }
        }

        /// <summary>
        /// Destroys one instance but keeps its slot as null so later indexes do not shift;
        /// FetchPrefab refills a null slot when it reaches it. The counters are left unchanged.
        /// </summary>
        public void UnloadObj(int nIdx)
        {
            if (pool[nIdx] != null)
            {
                Object.Destroy(pool[nIdx]);
                pool[nIdx] = null;
            }
            else
            {
                UIDebug.LogError("UnloadObj Error:" + szPrefabName + ", idx:" + nIdx);
            }
        }

        /// <summary>
        /// 找出一个/创建一个预设给UI使用
        /// </summary>
        public GameObject FetchPrefab()
        {
            // Objects are handed out by index, and nInUse rises by one on every path. Example:
            // with nCount 20, five objects preloaded and nInUse 0, the call returns pool[0]. The
            // sixth call finds nInUse 5 equal to pool.Count, so it creates a new instance, appends
            // it, raises nCount to 21 and raises nAlreadyCount to 6.
            GameObject go = null;
            // More objects are in use than the target count, so the pool grows by one and the
            // target grows with it.
            if (nInUse >= nCount)
            {
                go = Instantiate(Resources.Load(szPrefabName)) as GameObject;
                nCount++;
                pool.Add(go);
                nAlreadyCount++;
            }
            else if (nAlreadyCount == 0 || nCount == 0)
            {
                // Nothing has been created yet, so the first instance is made on demand and
                // appended to the pool.
                go = Instantiate(Resources.Load(szPrefabName)) as GameObject;
                nCount++;
                pool.Add(go);
                nAlreadyCount++;
            }
            else if (nAlreadyCount < nInUse)
            {
                // More objects have been handed out than created, for example while the preload is
                // still running. This extra instance is returned without being stored or counted.
                go = Instantiate(Resources.Load(szPrefabName)) as GameObject;
            }
            else
            {
				if(null == pool)
				{
					UIDebug.LogError("@@@pool is null:" + szPrefabName);
				}
				else
				{
					UIDebug.LogError("@@@pool name:" + szPrefabName + "count is:" + nCount + ", Pool count is:" + pool.Count + ", nAlreadyCount:" + nAlreadyCount + ", nInUse Count:" + nInUse);
				}

                // Reuse path: take the slot at nInUse, or append a new instance when that index is
                // past the end of the list.
                if (nInUse >= pool.Count)
                {
                    go = Instantiate(Resources.Load(szPrefabName)) as GameObject;
                    nCount++;
                    pool.Add(go);
                    nAlreadyCount++;

                    UIDebug.Log("@@@nInUse >= pool.Count:" + szPrefabName, UIDebugLogType.Debug);
                }
                else if (pool[nInUse] == null)
                {
                    // A slot emptied by UnloadObj is refilled in place, so the index order stays
                    // intact.
                    go = Instantiate(Resources.Load(szPrefabName)) as GameObject;
                    pool[nInUse] = go;
                    nAlreadyCount++;

                    UIDebug.Log("@@@pool[" + nInUse + "] is null:" + szPrefabName, UIDebugLogType.Debug);
                }
                else
                {
                    go = pool[nInUse];
                }
            }

            nInUse++;
            return go;
        }

        /// <summary>
        /// Only rewinds the hand-out index. Objects already handed out are not deactivated or
        /// reparented, so the next fetches return those same objects again from pool[0]. Callers
        /// must be finished with them before resetting.
        /// </summary>
        public void ResetState()
        {
            nInUse = 0;
        }
    }
    #endregion

    private static ResourceManager ins = null;
    /// <summary>
    /// Set in Awake, so this returns null before this component has awoken.
    /// </summary>
    public static ResourceManager GetIns()
    {
        return ins;
    }

    /// <summary>
    /// Requires children named PrefabPool and UIPreloadPool under this object. FindChild returns
    /// null otherwise, and reading gameObject from that null throws.
    /// </summary>
    void Awake()
    {
        ins = this;
        mNormalPrefabLoader = gameObject.AddComponent<ResLoader>();
        mFightAuraPrefabeLoader = gameObject.AddComponent<ResLoader>();
        mFightLeadSkillPrefabeLoader = gameObject.AddComponent<ResLoader>();
        mFightRoundBegin = gameObject.AddComponent<ResLoader>();
        mFightJunShiPrefabeLoader = gameObject.AddComponent<ResLoader>();


        // Of the loaders added above, only the normal one is given Init(20) here.
        mNormalPrefabLoader.Init(20);
        m_goPrefabPool = transform.FindChild("PrefabPool").gameObject;
        m_goBigUIPool = transform.FindChild("UIPreloadPool").gameObject;
    }

    /// <summary>
    /// Any use without a case below yields null. DestroyCacheRes checks for that, while the load
    /// methods call straight into the result.
    /// </summary>
    public ResLoader GetLoader(ResUse use)
    {
        ResLoader loader = null;
        switch (use)
        {
            case ResUse.EmFight_Aura:
                loader = mFightAuraPrefabeLoader;
                break;
            case ResUse.EmNormal:
                loader = mNormalPrefabLoader;
                break;
            case ResUse.EmFight_LeadSkill:
                loader = mFightLeadSkillPrefabeLoader;
                break;
            case ResUse.EmFight_RoundBegin:
                loader = mFightRoundBegin;
                break;
            case ResUse.EmFight_JunShi:
                loader = mFightJunShiPrefabeLoader;
                break;
            // Normal attacks share the normal loader, so clearing either use clears the same
            // cache.
            case ResUse.EmFight_NormalAttack:
                loader = mNormalPrefabLoader;
                break;
        }
        return loader;
    }
    /// <summary>
    /// 从缓存读资源
    /// </summary>
    public Object LoadCacheRes(string szPrefabName, ResUse use = ResUse.EmNormal, ResType type = ResType.EmSrcouceRes)
    {
        // For EmTextureById the name carries a numeric image id, e.g. "42" becomes 42, and
        // Convert.ToInt32 throws FormatException for non-numeric text. Any ResType not handled
        // below returns null.
        Object res = null;
        ResLoader loader = GetLoader(use);
        if (type == ResType.EmSrcouceRes)
        {
            res = loader.LoadCache(szPrefabName, type, use);
        }
        else if (type == ResType.EmTextureById)
        {
            int id = System.Convert.ToInt32(szPrefabName);
            res = loader.LoadCache(id, use);
        }
        else if (type == ResType.EmTexture)
        {
            res = loader.LoadCache(szPrefabName, type, use);
        }
        return res;
    }

    public void LoadBundleRes_Object(string szRes, ResUse use = ResUse.EmNormal, FightResPreloader.OnPreLoadFinish evt = null)
    {
        ResLoader loader = GetLoader(use);

        loader.LoadBundleRes_Object(szRes, use, evt);
    }

    public void LoadBundleRes_Tex(string szRes, ResUse use = ResUse.EmNormal, ResType type = ResType.EmTexture, FightResPreloader.OnPreLoadFinish evt = null)
    {
        ResLoader loader = GetLoader(use);
        if (type == ResType.EmTextureById)
        {
            // An id is first turned into an image path through OldResourcesManger, so the loader
            // always receives a path.
            int id = System.Convert.ToInt32(szRes);
            szRes = OldResourcesManger.GetInst().GetImageName(id, true);
        }

        loader.LoadBundleRes_Tex(szRes, use, evt);
    }

    /// <summary>
    /// 设置图片, 缓存中读取不到时从资源包中读取
    /// </summary>
    /// <param name="nImageId"></param>
    /// <param name="tex"></param>
    public void SetImage(int nImageId, UITexture tex, ResUse use = ResUse.EmNormal)
    {
        // The path is looked up twice: once for the colour texture and once with the _no suffix
        // for a separate alpha texture. Only the colour texture decides whether the cache is used.
        // When it is missing, the coroutine loads the image alone from a bundle, using a different
        // shader and no alpha texture.
        string szPrefabPath = OldResourcesManger.GetInst().GetImageName(nImageId, true);
		Texture2D texture = GetIns().LoadCacheRes(szPrefabPath, use, ResType.EmSrcouceRes) as Texture2D;
		Texture2D alphaTex = GetIns().LoadCacheRes (szPrefabPath + "_no", use, ResType.EmSrcouceRes) as Texture2D;
		if (texture != null) {
						if (tex.material != null) {
								tex.material.mainTexture = null;
								tex.material = null;
						}

						tex.material = new Material (Shader.Find ("Unlit/Transparent Colored SA"));
						if (texture != null) {
								tex.material.SetTexture ("_MainTex", texture);
						}

						if (alphaTex != null) {
								tex.material.SetTexture ("_AlphaTex", alphaTex);
						}
				} else {
						StartCoroutine (SetImageCoroutine (szPrefabPath, tex));
				}
    }

    IEnumerator SetImageCoroutine(string szImage, UITexture tex)
    {
        // Resource paths become bundle keys by prefixing Assets.Resources. and turning slashes
        // into dots, e.g. UI/Icon/a becomes Assets.Resources.UI.Icon.a. An image whose key is not
        // in DLCManager.DownloadList is not loaded, and the texture is left unchanged.
        string szBundlePath = "Assets.Resources." + szImage.Replace("/", ".");
        CommonToolScript.WriteLocalFile("----LoadLocalRes::::path:::" + szImage, string.Empty);
        if (DLCManager.DownloadList.ContainsKey(szBundlePath))
        {

            string szMD5File = DLCManager.GetInstance().GetMD5FileName(szBundlePath);
            int nVersionNum = DLCManager.DownloadList[szBundlePath];
            WWW res = null;
            string strPath = DLCManager.GetInstance().LocalVersionPathRead + szMD5File;
            Object resRead = null;
            // Android reads the file with a plain WWW request. Other platforms use
            // LoadFromCacheOrDownload with the version number from DownloadList, which reuses
            // Unity's cached bundle while that number is unchanged.
            if (Application.platform == RuntimePlatform.Android)
            {
                CommonToolScript.WriteLocalFile("Android::LoadLocalRes::::loadresource start :::" + szImage, string.Empty);
                res = new WWW(strPath);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CommonToolScript.WriteLocalFile("IPHONE::LoadLocalRes::::loadresource start :::" + szImage + ",Path:" + strPath, string.Empty);
                res = WWW.LoadFromCacheOrDownload(strPath, nVersionNum);
            }
            else
            {
                CommonToolScript.WriteLocalFile("PC::LoadLocalRes::::loadresource start :::" + szImage, string.Empty);
                res = WWW.LoadFromCacheOrDownload(strPath, nVersionNum);
            }

            yield return res;

            // On a load error nothing is applied and the coroutine just ends.
            if (string.IsNullOrEmpty(res.error))        //加载成功
            {

                AssetBundle main = res.assetBundle;
                resRead = main.mainAsset;
                // Unload(false) frees the bundle but keeps the assets already loaded from it, so
                // resRead stays usable.
                res.assetBundle.Unload(false);
                res = null;

                // The UITexture may have been destroyed while the download was pending; in that
                // case the loaded texture is dropped.
                if (tex != null)
                {
                    Texture2D texture = resRead as Texture2D;
                    if (tex.material != null)
                    {
                        tex.material.mainTexture = null;
                        tex.material = null;
                    }

                    tex.material = new Material(Shader.Find("Unlit/Transparent Colored"));

                    tex.material.mainTexture = texture;
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Clears the cache of the loader chosen by use. If bUnload is set, Unity is then asked to free
    /// assets that nothing references any more.
    /// </summary>
    public void DestroyCacheRes(ResUse use, bool bUnload = true)
    {
        ResLoader loader = GetLoader(use);
        if (loader != null)
        {
            loader.Clear();
        }
        if (bUnload)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    public void DestroyAllCacheRes()
    {
        // Each loader is cleared without unloading, and unused assets are released once after all
        // six calls. The normal loader is cleared twice because NormalAttack maps to it.
        DestroyCacheRes(ResUse.EmNormal, false);
        DestroyCacheRes(ResUse.EmFight_Aura, false);
        DestroyCacheRes(ResUse.EmFight_LeadSkill, false);
        DestroyCacheRes(ResUse.EmFight_JunShi, false);
        DestroyCacheRes(ResUse.EmFight_NormalAttack, false);
        DestroyCacheRes(ResUse.EmFight_RoundBegin, false);
        Resources.UnloadUnusedAssets();
    }

    //===================================对象池相关====================================================//
    //预加载总数量
    private int m_nTotalPreloadCount = 0;
    /// <summary>
    /// Neither counter is ever reset in this class. A reader that wants one loading pass's progress
    /// therefore works with the difference between snapshots, as SceneLoader does.
    /// </summary>
    public int TotalPreload
    {
        get { return m_nTotalPreloadCount; }
    }
    //实际预加载的数量
    private int m_nTotalAlready = 0;
    public int TotalAlreay
    {
        get { return m_nTotalAlready; }
    }

    //设置待预处理缓冲池的Object
    public void PushPreloadUIPrefabInfo(string szPath, int nNeedCount)
    {
        // A path that is already registered adds to its target instead of creating a second pool.
        // For example, pushing X with 20 and then with 5 leaves one pool with nCount 25; the total
        // grows by 25 either way.
        if (dicPrefabPool.ContainsKey(szPath) == false)
        {
            PrefabPool pool = new PrefabPool(szPath, nNeedCount);
            dicPrefabPool.Add(szPath, pool);
            UIDebug.Log("@@@PushPreloadUIPrefabInfo:" + szPath, UIDebugLogType.Debug);
        }
        else
        {
            PrefabPool temp = dicPrefabPool[szPath];
            temp.nCount += nNeedCount;
        }

        m_nTotalPreloadCount += nNeedCount;
    }

    private enum LoadingState
    {
        Idle,
        Loading
    }

    /// <summary>
    /// While this is Loading, StartPreload creates objects. Switching back to Idle stops it
    /// creating more, although its loop still runs to the end without waiting.
    /// </summary>
    private LoadingState loadState = LoadingState.Idle;
    //UI大图预加载状态
    private LoadingState UILoadState = LoadingState.Idle;


    /// <summary>
    /// Pools are keyed by the exact path string given to PushPreloadUIPrefabInfo; LoadFromPool must
    /// pass the same string to hit a pool.
    /// </summary>
    Dictionary<string, PrefabPool> dicPrefabPool = new Dictionary<string, PrefabPool>();

    //开始预加载
    private IEnumerator StartPreload()
    {
        if (dicPrefabPool != null)
        {
            // Keys are copied because UnloadPrefabPool or StartLoadPrefabPool may clear the
            // dictionary while this coroutine is suspended. The ContainsKey check then skips paths
            // that were removed.
            List<string> listPool = new List<string>(dicPrefabPool.Keys);
            foreach (string key in listPool)
            {
                if (!dicPrefabPool.ContainsKey(key))
                {
                    UIDebug.LogError("dicPrefabPool is not containskey:" + key);
                    continue;
                }

                PrefabPool pi = dicPrefabPool[key];

                for (int i = 0; i < pi.nCount; i++)
                {
                    if (loadState == LoadingState.Loading)
                    {
                        pi.InstantOneObj(m_goPrefabPool);
                        m_nTotalAlready++;
                        // One instance is made per wait of 1/targetFrameRate seconds, about 0.033
                        // s at 30 fps, so 278 objects take roughly nine seconds.
                        yield return new WaitForSeconds(1.0f / Application.targetFrameRate);
                    }
                }
            }
        }

        loadState = LoadingState.Idle;
    }

    /// <summary>
    /// Destroys every pooled object under the pool root, forgets all pools and stops a running
    /// preload from creating more.
    /// </summary>
    public void UnloadPrefabPool()
    {
        UIHelper.DestroyChildren(m_goPrefabPool);
        dicPrefabPool.Clear();
        loadState = LoadingState.Idle;
    }


    public void StartLoadPreload(bool bLoadBigUI = true)
    {
        StartLoadPrefabPool();
        if (bLoadBigUI)
        {
            StartPreLoadUI();
        }
    }

    //根据游戏内容，开始预加载
    public void StartLoadPrefabPool()
    {
        // Loading is set before the coroutine starts, because StartPreload only instantiates while
        // this flag stays Loading.
        loadState = LoadingState.Loading;

        //清空对象池
        UIHelper.DestroyChildren(m_goPrefabPool);
        // Old pools are dropped before registering; otherwise the pushes below would add to the
        // previous targets.
        dicPrefabPool.Clear();
        Resources.UnloadUnusedAssets();

        // The fixed list below registers 15 paths whose counts sum to 278, all of which is added
        // to TotalPreload.
        PushPreloadUIPrefabInfo("NewUIPrefab/Reward_30DaySign", 30);//30日奖励

        //---------------创建--------------//
        PushPreloadUIPrefabInfo("NewUIPrefab/kuang", 20);            //道具
        PushPreloadUIPrefabInfo("NewUIPrefab/Bag_Items", 20);        //道具
        PushPreloadUIPrefabInfo("NewUIPrefab/Bag_Hero", 20);        //卡牌
        PushPreloadUIPrefabInfo("NewUIPrefab/Piece_Item", 20);        //碎片
        PushPreloadUIPrefabInfo("NewUIPrefab/EquipKuang", 5);        //装备碎片
        PushPreloadUIPrefabInfo("NewUIPrefab/ItemEquip", 20);        //背包装备
        PushPreloadUIPrefabInfo("NewUIPrefab/ItemTreasure", 20);        //传家宝
        PushPreloadUIPrefabInfo("NewUIPrefab/ItemChip", 20);        //战法碎片
        PushPreloadUIPrefabInfo("NewUIPrefab/TeamContent/WarcraftIcon", 3);    //战法装配
        PushPreloadUIPrefabInfo("NewUIPrefab/Warcraftitem", 20);        //背包战法
        PushPreloadUIPrefabInfo("NewUIPrefab/TeamWarcraftItem2", 20);        //背包战法碎片
        PushPreloadUIPrefabInfo("Item/WarcrafPieceItem", 20);        //背包战法碎片
        PushPreloadUIPrefabInfo("NewUIPrefab/奖励条", 20);       //任务的奖励条预加载
        PushPreloadUIPrefabInfo("NewUIPrefab/FriendInfoGrid", 20);       //好友

        StartCoroutine(StartPreload());
    }

    /// <summary>
    /// Holds one shared instance per large UI path, filled by LoadPreloadUI and FetchPreloadUI.
    /// </summary>
    private Dictionary<string, GameObject> dicPreLoadUI = new Dictionary<string, GameObject>();

    public void ResetPoolState(string szPrefabName = "")
    {
        // An empty name rewinds every pool; a name with no pool is ignored.
        if (szPrefabName == string.Empty)
        {
            foreach (PrefabPool pool in dicPrefabPool.Values)
            {
                pool.ResetState();
            }
        }
        else if (dicPrefabPool.ContainsKey(szPrefabName))
        {
            dicPrefabPool[szPrefabName].ResetState();
        }
    }

    public GameObject LoadFromPool(string szPrefabPath, bool bClearUseState = false, GameObject parent = null)
    {
        if (dicPrefabPool.ContainsKey(szPrefabPath))
        {
            // bClearUseState rewinds the pool first, so this call returns the first slot again.
            if (bClearUseState)
            {
                dicPrefabPool[szPrefabPath].ResetState();
            }
            if (parent == null)
            {
                return dicPrefabPool[szPrefabPath].FetchPrefab();
            }
            else
            {
                // With a parent, the object is placed at the parent's origin with unit scale and
                // no rotation, and it takes the parent's layer.
                GameObject go = dicPrefabPool[szPrefabPath].FetchPrefab();
                Transform t = go.transform;
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
                return go;
            }
        }

        // Unregistered paths still work, but they are logged as errors and instantiated fresh,
        // untracked by any pool.
        UIDebug.LogError("@@@不在缓存池中的预制取用:" + szPrefabPath);
        return Instantiate(Resources.Load(szPrefabPath)) as GameObject;
    }

    public void StartPreLoadUI()
    {
        // Adds 3 to TotalPreload for the three large UIs below, which start loading after a
        // one-second delay.
        UILoadState = LoadingState.Loading;
        List<string> UI = new List<string>();
        UI.Add("NewUIPrefab/Activities_Main");
        UI.Add("NewUIPrefab/商店");
        UI.Add("NewUIPrefab/阵容");
        m_nTotalPreloadCount += UI.Count;

        dicPreLoadUI.Clear();
        StartCoroutine(LoadPreloadUI(UI));
    }

    private IEnumerator LoadPreloadUI(List<string> list)
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < list.Count; i++)
        {
            // Paths already fetched through FetchPreloadUI during the delay are skipped. Loading
            // stops once UILoadState is no longer Loading.
            if (!dicPreLoadUI.ContainsKey(list[i]) && UILoadState == LoadingState.Loading)
            {
                UIDebug.LogError("@@@LoadPreloadUI~~~~" + list[i]);
                GameObject go = Resources.Load(list[i]) as GameObject;
                // The prefab is deactivated before cloning, so the kept copy starts inactive under
                // the big-UI pool.
                go.SetActive(false);
                GameObject gb = (GameObject)Instantiate(go);
                gb.transform.parent = m_goBigUIPool.transform;
                gb.transform.localScale = new Vector3(1f, 1f, 1f);
                dicPreLoadUI.Add(list[i], gb);
                m_nTotalAlready++;

                UIDebug.LogError("@@@LoadPreloadUI~~~~Finish!!!" + name);
                yield return new WaitForSeconds(1.0f / Application.targetFrameRate);

            }
        }

        UILoadState = LoadingState.Idle;
    }

    public GameObject FetchPreloadUI(string name)
    {
        // Returns the single stored instance, not a copy, so every caller gets the same object.
        // Unity's null test is true for a destroyed object, so a destroyed entry is rebuilt below.
        if (dicPreLoadUI.ContainsKey(name) && dicPreLoadUI[name] != null)
        {
            return dicPreLoadUI[name];
        }
        GameObject go = Resources.Load(name) as GameObject;
        go.SetActive(false);
        GameObject gb = (GameObject)Instantiate(go);
        gb.transform.parent = m_goBigUIPool.transform;
        gb.transform.localScale = new Vector3(1f, 1f, 1f);
        // Dictionary.Add throws on an existing key, so a destroyed entry is removed before the new
        // instance is stored.
        if (dicPreLoadUI.ContainsKey(name) && dicPreLoadUI[name] == null)
        {
            dicPreLoadUI.Remove(name);
        }
        dicPreLoadUI.Add(name, gb);
        return gb;
    }
}
