using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SanGuo.Common;

/// <summary>
/// Base of every screen UIManager opens: its GameUIType, the screen it was opened from and the
/// hooks UIManager calls on loading and on each show.
/// </summary>
public class UIPopupBase : IgnoreTimeScale
{
    /// <summary>Which of the main info bar (up) and main button bar (down) stay shown with this screen.</summary>
    public enum ShowOperation
    {
        ShowUpDownUI,
        HideDownUI,
        HideUpDownUI,
    }

    public GameUIType m_UIType = GameUIType.Unknow;
    public Vector3 VisiblePos = Vector3.zero;
    public ShowOperation m_ShowOperation = ShowOperation.ShowUpDownUI;

    /// <summary>The screen that was current when UIManager last showed this one.</summary>
    [HideInInspector]
    public GameUIType PreUIType = GameUIType.Unknow;

    /// <summary>True until the first ShowControls has finished.</summary>
    protected bool mIsFirstShow = true;
    /// <summary>List items LoadResource asked for and items built so far.</summary>
    protected int mNeedCount = 0;
    protected int mNowCount = 0;

    private bool m_bInitUILogic = false;

    /// <summary>The type set on the screen, else the type named by its object (views name their tabs after their type).</summary>
    public GameUIType UIType
    {
        get
        {
            if (m_UIType == GameUIType.Unknow)
            {
                m_UIType = UIHelper.GetGameTypeByName(gameObject.name.Replace("(Clone)", string.Empty));
            }
            return m_UIType;
        }
    }

    /// <summary>The screen whose view holds this one, null for a top screen.</summary>
    public UIPopupBase UIParent
    {
        get
        {
            return transform.parent == null ? null : NGUITools.FindInParents<UIPopupBase>(transform.parent);
        }
    }

    public bool IsVisible
    {
        get { return gameObject.activeInHierarchy; }
    }

    /// <summary>Fills the screen's controls with what the caller of ShowUI passed.</summary>
    public virtual void SetParam(object param)
    {
    }

    /// <summary>Like SetParam, called once the screen is active and its controls are shown.</summary>
    public virtual void SetParamWhenActive(object param)
    {
    }

    /// <summary>Called on each show; the base puts the screen at VisiblePos and ends the first show.</summary>
    public virtual void ShowControls()
    {
        new UIShowHide(this).Show();
        mIsFirstShow = false;
    }

    /// <summary>Called once when the view is loaded; screens build their pooled list items here.</summary>
    public virtual void LoadResource()
    {
    }

    protected virtual void InitControls()
    {
    }

    /// <summary>Called once after LoadResource; the base looks up the screen's controls.</summary>
    public virtual void FirstControls()
    {
        InitControls();
    }

    /// <summary>Tells a screen with tabs that one of its tabs is now the current UI.</summary>
    public virtual void ChangeChild(UIChildPopup uiChildPopup)
    {
    }

    /// <summary>Called once, after the first show, when every item LoadResource asked for exists.</summary>
    public virtual void DoInitUILogic()
    {
    }

    /// <summary>Screens release what they registered on enable; the base holds nothing.</summary>
    protected virtual void OnDisable()
    {
    }

    public void HidePopup()
    {
        new UIShowHide(this).Hide();
    }

    /// <summary>Runs DoInitUILogic once the screen has been shown and its list items are all built.</summary>
    public void CheckInitUILogic()
    {
        if (!m_bInitUILogic && !mIsFirstShow && mNowCount >= mNeedCount)
        {
            m_bInitUILogic = true;
            DoInitUILogic();
        }
    }

    protected void BackPreUI()
    {
        UIManager.GetIns().BackToPreUI();
    }

    /// <summary>
    /// Adds nCount copies of the view at szPath under parent to list, all at once or one every
    /// fDelay seconds; each counts toward mNeedCount and mNowCount.
    /// </summary>
    protected void InstantiateList(ref List<GameObject> list, Transform parent, string szPath, int nCount, float fDelay = 0f)
    {
        if (list == null)
        {
            list = new List<GameObject>();
        }
        mNeedCount += nCount;
        GameObject prefab = Resources.Load(szPath) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("InstantiateList: no view " + szPath);
            mNowCount += nCount;
            return;
        }
        if (fDelay <= 0f)
        {
            for (int i = 0; i < nCount; i++)
            {
                AddListItem(list, parent, prefab);
            }
            CheckInitUILogic();
        }
        else
        {
            StartCoroutine(InstantiateListDelay(list, parent, prefab, nCount, fDelay));
        }
    }

    IEnumerator InstantiateListDelay(List<GameObject> list, Transform parent, GameObject prefab, int nCount, float fDelay)
    {
        for (int i = 0; i < nCount; i++)
        {
            yield return new WaitForSeconds(fDelay);
            AddListItem(list, parent, prefab);
        }
        CheckInitUILogic();
    }

    void AddListItem(List<GameObject> list, Transform parent, GameObject prefab)
    {
        list.Add(NGUITools.AddChild(parent.gameObject, prefab));
        mNowCount++;
    }
}
