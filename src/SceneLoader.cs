/*
 * Drives the full-screen loading overlay. Awake registers four message handlers. A LoadScene
 * message keeps this object across scenes, shows the overlay, starts ResourceManager's preloads
 * and runs a coroutine that turns TotalAlreay into a progress bar before loading Level_1
 * asynchronously. The overlay is destroyed only once both m_bPreloadOk (set when the bar reaches
 * 100%) and m_bNewHandOk (set by the NewHandOk message) are true, in either order, and OnEnable
 * clears both. The Loading and HideLoading messages show and hide a separate popup that is created
 * once and reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
    private AsyncOperation progress;

    public GameObject root;
    public GameObject objectLoadParent;

    private UIFilledSprite goProgress = null;
    private UILabel lbProgress = null;
    
    private GameObject m_objectTexture = null;
    private UITexture m_texobject = null;
    public List<string> texPath = new List<string>();

    /// <summary>
    /// Both flags must be true before DeleteProgres removes the overlay.
    /// </summary>
    private bool m_bPreloadOk = false;
    private bool m_bNewHandOk = false;

    /// <summary>
    /// Every overlay created by ShowWaitingForm is kept here so that DeleteProgres destroys them
    /// together.
    /// </summary>
    private List<GameObject> m_listObject = new List<GameObject>();
    private string m_strObjectName = string.Empty;

    private GameObject m_goLoading;

    private static SceneLoader mIns = null;
    public static SceneLoader GetIns()
    {
        return mIns;
    }
    void Awake()
    {
        mIns = this;

        // The root's name is kept so ShowWaitingForm can find it again with GameObject.Find after
        // the referenced object is gone. root must be assigned, or this line throws.
        m_strObjectName = root.name;
        gameObject.transform.localScale = root.transform.localScale;

        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_LoadScene, new EventMsg.OnEvent(LoadScene));
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_NewHandOk, new EventMsg.OnEvent(NewHandOk));
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Loading, new EventMsg.OnEvent(ShowLoading));
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_HideLoading, new EventMsg.OnEvent(HideLoading));

        // ShowWaitingForm picks texPath[0] or texPath[1] at random.
        texPath.Add("NewUI/Texture/NewhandLead/ReLivePic");
        texPath.Add("NewUI/Texture/NewhandLead/WuDou");
    }

    /// <summary>A loading screen that goes (leaving the game) no longer answers the loading events.</summary>
    void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_LoadScene, new EventMsg.OnEvent(LoadScene));
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_NewHandOk, new EventMsg.OnEvent(NewHandOk));
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Loading, new EventMsg.OnEvent(ShowLoading));
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_HideLoading, new EventMsg.OnEvent(HideLoading));
    }

    void OnEnable() 
    {
        m_bPreloadOk = false;
        m_bNewHandOk = false;
    }

    /// <summary>
    /// Whichever arrives last, this message or the end of preloading, removes the overlay.
    /// </summary>
    void NewHandOk(MsgEventParam msg)
    {
        m_bNewHandOk = true;
        if (m_bPreloadOk)
        {
            DeleteProgres(null);
        }
    }

    void DeleteProgres(MsgEventParam msg)
    {
        // Does nothing unless both flags are set; msg is used only in the log text.
        if(m_bPreloadOk && m_bNewHandOk)
        {
            if (m_listObject != null)
            {
                for (int i = 0; i < m_listObject.Count; i++)
                {
                    GameObject go = m_listObject[i];
                    if (go != null)
                    {
                        Destroy(go);
                    }
                }

                m_listObject = new List<GameObject>();
            }
            CommonToolScript.WriteLocalFile("DeleteProgres"+msg, string.Empty);
            if (goProgress != null)
            {
                goProgress.alpha = 0;
            }
            if (m_objectTexture != null)
            {
                Destroy(m_objectTexture);
            }
            CommonToolScript.WriteLocalFile("DeleteProgres", string.Empty);

        }
    }

    public void LoadScene(MsgEventParam msg)
    {
		SanGuoC_.GetActiveInst().DelLoadPre();
        // Kept across the Level_1 load so that the coroutine below keeps running.
        DontDestroyOnLoad(gameObject);

        // ShowWaitingForm must come first because it sets goProgress and lbProgress, which the
        // coroutine writes to. StartLoadPreload raises TotalPreload before the coroutine reads it.
        ShowWaitingForm();
        ResourceManager.GetIns().StartLoadPreload();
        StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene()
    {
        // total is only the outstanding work and Already is a snapshot, so counts left from
        // earlier loads are ignored. Example: TotalPreload 281 and TotalAlreay 1 give total 280.
        // When TotalAlreay reaches 141, nDone is 140, the bar is 0.5 and the label reads
        // Loading:50%.
        int total = ResourceManager.GetIns().TotalPreload - ResourceManager.GetIns().TotalAlreay;
        int Already = ResourceManager.GetIns().TotalAlreay;

        // i rises on every pass and a frame is waited only while work remains, so the loop runs at
        // most total passes; the bar is then set to 100%.
        for (int i = 0; i < total; )
        {
            int nDone = ResourceManager.GetIns().TotalAlreay - Already;
            if (nDone < total)
            {
                UIDebug.Log("nDone:" + nDone + ", Already:" + Already + ", Totle:" + total, UIDebugLogType.Debug);
                goProgress.fillAmount = nDone / (float)total;
                int nShow = (int)(goProgress.fillAmount * 100);
                lbProgress.text = "Loading:" + nShow + "%";
                yield return new WaitForEndOfFrame();
            }
            i++;
        }

        //强制资源加载到100%
        goProgress.fillAmount = 1.0f;
        lbProgress.text = "Loading:" + 100 + "%";
        m_bPreloadOk = true;
        yield return new WaitForEndOfFrame();

        // From here on, popup messages are no longer handled by this object.
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Loading, new EventMsg.OnEvent(ShowLoading));
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_HideLoading, new EventMsg.OnEvent(HideLoading));

        // Polled each frame until the scene has loaded. After a short wait, removal of the overlay
        // is tried, and it succeeds only if NewHandOk has already arrived.
        progress = Application.LoadLevelAsync("Level_1");
        while (progress.isDone == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        CommonToolScript.WriteLocalFile("DeleteProgres:::LoadScene",string.Empty);
        DeleteProgres(null);
    }

    public void ShowWaitingForm()
    {
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_HideLoading);
        // root may have been destroyed by a scene change; it is then found again by its stored
        // name.
        if (null == root)
        {
            root = GameObject.Find(m_strObjectName);
        }

        gameObject.transform.localScale = root.transform.localScale;
        Vector3 v = transform.localPosition;
        v.z = -1800f;

        // The overlay is parented under the object named Global, which must exist, and placed at z
        // -1800.
        m_objectTexture = Instantiate(Resources.Load("NewUIPrefab/LoadPre"), v, transform.localRotation) as GameObject;
        m_objectTexture.name = "showSprite";
        m_objectTexture.transform.parent = GameObject.Find("Global").transform;
        m_objectTexture.transform.localScale = new Vector3(1f, 1f, 1f);
        m_objectTexture.transform.localPosition = new Vector3(0f, 0f, -1800);

        UITexture tex = UIHelper.GetChildByName(m_objectTexture, "Sprite").GetComponent<UITexture>();
        // Random.Range with int bounds excludes the upper bound, so index is 0 or 1.
        int index = UnityEngine.Random.Range(0, 2);
        string path = texPath[index];
        Texture2D texture = Resources.Load(path) as Texture2D;
        Material ma = new Material(Shader.Find("Unlit/Transparent Colored"));
        ma.SetTexture("_MainTex", texture);
        tex.material = ma;

        // Tracked so that DeleteProgres destroys it, along with overlays from earlier calls whose
        // m_objectTexture reference was overwritten.
        m_listObject.Add(m_objectTexture);

        goProgress = UIHelper.GetChildByName(m_objectTexture, "Foreground").GetComponent<UIFilledSprite>();
        lbProgress = UIHelper.GetChildByName(m_objectTexture, "Label").GetComponent<UILabel>();
    }

    public void ReconnetNetwork()
    {
        // Shows a new overlay and runs a timed progress bar that does not depend on any loading
        // work.
        ShowWaitingForm();
        StopCoroutine("UpdateScene");

        StartCoroutine_Auto(UpdateScene());
    }

    private IEnumerator UpdateScene()
    {
        // 30 steps of 0.1 s take the bar from 0% to 96% (29/30) in about three seconds, after
        // which DeleteProgres is tried.
        int total = 30;

        for (int Index = 0; Index < total; Index++)
        {
            goProgress.fillAmount = Index / (float)total;
            int nShow = (int)(goProgress.fillAmount * 100);
            lbProgress.text = "Loading:" + nShow + "%";
            yield return new WaitForSeconds(0.1f);
        }


        DeleteProgres(null);
    }

    private void ShowLoading(MsgEventParam param)
    {
        // The popup is created once and reused; the prefab is deactivated so that the copy starts
        // hidden.
        if (m_goLoading == null)
        {
            GameObject tempGo = Resources.Load("NewUIPrefab/Loading") as GameObject;
            tempGo.SetActive(false);
            m_goLoading = Instantiate(Resources.Load("NewUIPrefab/Loading")) as GameObject;
        }
        // Setup runs only when the popup is hidden, so a second show leaves its settings alone. A
        // non-bool objParam makes the cast below throw.
        if (!m_goLoading.activeSelf)
        {
            m_goLoading.SetActive(true);
            UILoading script = m_goLoading.GetComponent<UILoading>();
            if (param != null && param.objParam != null)
            {
                script.bCloseImmidity = (bool)param.objParam;
            }
            m_goLoading.transform.parent = objectLoadParent.transform;
            m_goLoading.transform.localPosition = new Vector3(2000, 2000, -1800);
            m_goLoading.transform.localScale = Vector3.one;
        }
    }

    private void HideLoading(MsgEventParam param)
    {
        // Only deactivated, so that ShowLoading can reuse it.
        if (m_goLoading != null)
        {
            m_goLoading.SetActive(false);
        }

    }
}
