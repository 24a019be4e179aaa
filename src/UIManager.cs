using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;

/// <summary>
/// Opens the screen of each GameUIType from its view under m_gbAllUIParent, hides the screen it
/// replaces and keeps the screen history for going back.
/// </summary>
public class UIManager : MonoBehaviour
{
    const string VIEW_PATH = "NewUIPrefab/";

    /// <summary>
    /// Types whose screen lives in a view not named after the type: views the game's code names
    /// (CgPanel, ChatManager's chat_system, the big views ResourceManager preloads), the tabs
    /// that live in their parent screen's view, the formation (Embattle), which is the lineup's
    /// screen, and the assistant, a popup on the home page.
    /// </summary>
    static readonly Dictionary<GameUIType, string> m_dicViewName = new Dictionary<GameUIType, string>
    {
        { GameUIType.CGPanel, "CgPanel" },
        { GameUIType.ChatWindow, "chat_system" },
        { GameUIType.Activities, "Activities_Main" },
        { GameUIType.RewardLogin, "Activities_Main" },
        { GameUIType.RewardMonth, "Activities_Main" },
        { GameUIType.RewardVip, "Activities_Main" },
        { GameUIType.PlayerGradeUp, "Activities_Main" },
        { GameUIType.FirstGift, "Activities_Main" },
        { GameUIType.VipWeal, "Activities_Main" },
        { GameUIType.DiaoChan, "Activities_Main" },
        { GameUIType.ShopMain, "商店" },
        { GameUIType.Shop, "商店" },
        { GameUIType.ShopProp, "商店" },
        { GameUIType.ShopVip, "商店" },
        { GameUIType.Recharge, "商店" },
        { GameUIType.TeamFirst, "阵容" },
        { GameUIType.Embattle, "阵容" },
        { GameUIType.Task, "TaskMain" },
        { GameUIType.TaskAmla, "TaskMain" },
        { GameUIType.Wlvr, "TaskMain" },
        { GameUIType.Telent, "Skill" },
        { GameUIType.LeadSkill, "Skill" },
        { GameUIType.StrengthUP, "Strength" },
        { GameUIType.ReLive, "Strength" },
        { GameUIType.SchoolCountry, "SchoolField" },
        { GameUIType.SchoolArm, "SchoolField" },
        { GameUIType.SchoolPosition, "SchoolField" },
        { GameUIType.HandBookCard, "HandBookMain" },
        { GameUIType.HandBookEquip, "HandBookMain" },
        { GameUIType.HandBookTreasure, "HandBookMain" },
        { GameUIType.Assistor, "HomePage" },
    };

    /// <summary>Views ResourceManager instantiates ahead (StartPreLoadUI).</summary>
    static readonly string[] m_arrPreloadView = { "NewUIPrefab/Activities_Main", "NewUIPrefab/商店", "NewUIPrefab/阵容" };

    private static UIManager mIns = null;

    public GameObject m_gbAllUIParent;
    /// <summary>The camera object of the UI, where the fight turns on its motion blur.</summary>
    public GameObject UICamera;
    /// <summary>Player info bar at the top and main button bar at the bottom.</summary>
    public GameObject m_gbMainInfoUI;
    public GameObject m_gbMainBtnBar;

    private GameUIType m_CurShowUI = GameUIType.Unknow;
    private readonly List<GameUIType> m_listPreUI = new List<GameUIType>();
    private readonly Dictionary<string, GameObject> m_dicView = new Dictionary<string, GameObject>();
    private readonly Dictionary<GameUIType, UIPopupBase> m_dicUI = new Dictionary<GameUIType, UIPopupBase>();

    public static UIManager GetIns()
    {
        return mIns;
    }

    void Awake()
    {
        mIns = this;
        if (m_gbAllUIParent == null)
        {
            m_gbAllUIParent = gameObject;
        }
    }

    /// <summary>The game scene has loaded: the home page, unless a screen is already shown.</summary>
    void Start()
    {
        if (m_CurShowUI == GameUIType.Unknow)
        {
            ShowUI(GameUIType.HomePage);
        }
    }

    void OnDestroy()
    {
        if (mIns == this)
        {
            mIns = null;
        }
    }

    public GameUIType CurShowUI
    {
        get { return m_CurShowUI; }
    }

    /// <summary>The screen shown before the current one; Unknow when there is none.</summary>
    public GameUIType PreUI
    {
        get { return m_listPreUI.Count > 0 ? m_listPreUI[m_listPreUI.Count - 1] : GameUIType.Unknow; }
    }

    /// <summary>The object of the screen of type, if its view is loaded.</summary>
    public GameObject GetUI(GameUIType type)
    {
        UIPopupBase popup;
        if (m_dicUI.TryGetValue(type, out popup) && popup != null)
        {
            return popup.gameObject;
        }
        return null;
    }

    public void ShowUI(GameUIType type, object param = null)
    {
        ShowUI(type, param, true);
    }

    /// <summary>Shows the screen named by its GameUIType name, as tables and notices give it.</summary>
    public void ShowUI(string uiName, object param)
    {
        ShowUI(UIHelper.GetGameTypeByName(uiName), param, true);
    }

    /// <summary>Goes back to the screen shown before the current one, or to the home page.</summary>
    public void BackToPreUI()
    {
        while (m_listPreUI.Count > 0)
        {
            GameUIType pre = m_listPreUI[m_listPreUI.Count - 1];
            m_listPreUI.RemoveAt(m_listPreUI.Count - 1);
            if (pre != m_CurShowUI && pre != GameUIType.Unknow)
            {
                ShowUI(pre, null, false);
                return;
            }
        }
        ShowUI(GameUIType.HomePage, null, false);
    }

    /// <summary>b shows or hides the top info bar; b2 does the same to the main button bar.</summary>
    public void ShowMainInfoUI(bool b, bool b2 = false)
    {
        if (m_gbMainInfoUI != null)
        {
            m_gbMainInfoUI.SetActive(b);
        }
        if (b2)
        {
            ShowMainBtnBar(b);
        }
    }

    public void ShowMainBtnBar(bool b)
    {
        if (m_gbMainBtnBar != null)
        {
            m_gbMainBtnBar.SetActive(b);
        }
    }

    /// <summary>Shows the loading cover at once, not after its usual one second.</summary>
    public void ShowLoadingImmidity()
    {
        MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_Loading, new MsgEventParam(true));
    }

    void ShowUI(GameUIType type, object param, bool bRecord)
    {
        UIPopupBase popup = LoadUI(type);
        if (popup == null)
        {
            return;
        }
        UIPopupBase root = GetRoot(popup);
        UIPopupBase curPopup = null;
        m_dicUI.TryGetValue(m_CurShowUI, out curPopup);
        UIPopupBase curRoot = curPopup != null ? GetRoot(curPopup) : null;
        bool bNewRoot = curRoot != root || !root.gameObject.activeSelf;
        bool bWasActive = popup.gameObject.activeInHierarchy;

        if (curRoot != null && curRoot != root)
        {
            curRoot.HidePopup();
        }

        GameUIType preType = m_CurShowUI;
        if (type != preType)
        {
            if (type == GameUIType.HomePage)
            {
                m_listPreUI.Clear();
            }
            else if (bRecord && preType != GameUIType.Unknow)
            {
                m_listPreUI.Add(preType);
            }
            popup.PreUIType = preType;
            if (bNewRoot && root != popup)
            {
                root.PreUIType = preType;
            }
        }
        m_CurShowUI = type;

        ApplyShowOperation(root.m_ShowOperation);
        UIChildPopup child = popup != root ? popup.GetComponent<UIChildPopup>() : null;
        ActivateTo(popup, root);
        if (popup != root)
        {
            HideOtherTabs(popup);
            if (bWasActive && child != null)
            {
                popup.UIParent.ChangeChild(child);
            }
            root.SetParam(param);
            if (bNewRoot)
            {
                root.ShowControls();
            }
        }
        popup.SetParam(param);
        popup.ShowControls();
        popup.SetParamWhenActive(param);
        popup.CheckInitUILogic();
        root.CheckInitUILogic();
    }

    UIPopupBase LoadUI(GameUIType type)
    {
        UIPopupBase popup;
        if (type == GameUIType.Unknow)
        {
            return null;
        }
        if (m_dicUI.TryGetValue(type, out popup) && popup != null)
        {
            return popup;
        }
        string szPath = GetViewPath(type);
        GameObject view;
        if (!m_dicView.TryGetValue(szPath, out view) || view == null)
        {
            view = CreateView(szPath);
            if (view == null)
            {
                return null;
            }
            m_dicView[szPath] = view;
            UIPopupBase[] popups = view.GetComponentsInChildren<UIPopupBase>(true);
            foreach (UIPopupBase p in popups)
            {
                if (p.UIType != GameUIType.Unknow && GetUI(p.UIType) == null)
                {
                    m_dicUI[p.UIType] = p;
                }
            }
            foreach (UIPopupBase p in popups)
            {
                p.LoadResource();
                p.FirstControls();
            }
        }
        if (!m_dicUI.TryGetValue(type, out popup) || popup == null)
        {
            // A view not named after its type shows that type on its root screen.
            popup = view.GetComponent<UIPopupBase>();
            if (popup == null)
            {
                Debug.LogError("UIManager: no screen script on view " + szPath);
                m_dicView.Remove(szPath);
                Destroy(view);
                return null;
            }
            popup.m_UIType = type;
            m_dicUI[type] = popup;
        }
        return popup;
    }

    string GetViewPath(GameUIType type)
    {
        string szName;
        if (!m_dicViewName.TryGetValue(type, out szName))
        {
            szName = type.ToString();
        }
        return VIEW_PATH + szName;
    }

    GameObject CreateView(string szPath)
    {
        GameObject view = null;
        if (ResourceManager.GetIns() != null && System.Array.IndexOf(m_arrPreloadView, szPath) >= 0)
        {
            view = ResourceManager.GetIns().FetchPreloadUI(szPath);
        }
        else
        {
            GameObject prefab = Resources.Load(szPath) as GameObject;
            if (prefab != null)
            {
                view = Instantiate(prefab) as GameObject;
            }
        }
        if (view == null)
        {
            Debug.LogError("UIManager: no view " + szPath);
            return null;
        }
        Transform t = view.transform;
        t.parent = m_gbAllUIParent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        view.layer = m_gbAllUIParent.layer;
        view.SetActive(true);
        return view;
    }

    static UIPopupBase GetRoot(UIPopupBase popup)
    {
        UIPopupBase root = popup;
        UIPopupBase parent = root.UIParent;
        while (parent != null)
        {
            root = parent;
            parent = root.UIParent;
        }
        return root;
    }

    /// <summary>Activates the screen and every object above it up to its top screen.</summary>
    static void ActivateTo(UIPopupBase popup, UIPopupBase root)
    {
        List<GameObject> chain = new List<GameObject>();
        for (Transform t = popup.transform; t != null; t = t.parent)
        {
            chain.Add(t.gameObject);
            if (t == root.transform)
            {
                break;
            }
        }
        for (int i = chain.Count - 1; i >= 0; i--)
        {
            chain[i].SetActive(true);
        }
    }

    /// <summary>Only the tab being shown stays active among the tabs of its parent screen.</summary>
    static void HideOtherTabs(UIPopupBase popup)
    {
        UIPopupBase parent = popup.UIParent;
        foreach (UIChildPopup tab in parent.GetComponentsInChildren<UIChildPopup>(true))
        {
            if (tab.gameObject != popup.gameObject && tab.UIParent == parent && !tab.transform.IsChildOf(popup.transform))
            {
                tab.gameObject.SetActive(false);
            }
        }
    }

    void ApplyShowOperation(UIPopupBase.ShowOperation operation)
    {
        switch (operation)
        {
            case UIPopupBase.ShowOperation.ShowUpDownUI:
                ShowMainInfoUI(true, true);
                break;
            case UIPopupBase.ShowOperation.HideDownUI:
                ShowMainInfoUI(true);
                ShowMainBtnBar(false);
                break;
            case UIPopupBase.ShowOperation.HideUpDownUI:
                ShowMainInfoUI(false, true);
                break;
        }
    }
}
