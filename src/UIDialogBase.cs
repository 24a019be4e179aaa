/*
 * Base popup dialog: Awake wires the enter, second enter and cancel buttons to handlers that all
 * funnel into OnClose, which plays a 0.1-second shrink tween and, when it finishes, hides the
 * object and reports the dialog's Index and chosen SelectType through onClose. Awake also caches
 * layout scales and positions that SetContent offsets to grow the frame around multi-line text.
 * SetBtnText saves the label texts it overwrites and ClearUIData, run from OnDisable, puts them
 * back, so each showing starts from the prefab's labels. StartPlayOpen plays a three-step pop-in
 * scale animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIDialogBase : MonoBehaviour
{
    public delegate void CloseDelegate(int index,SelectType selectType);

    /// <summary>
    /// Passed back unchanged to onClose, so the caller can tell which dialog instance closed.
    /// </summary>
    private int mIndex;

    public UILabel mLblTitle;
    public UILabel mLblContent;

    public GameObject mBtnEnter;

    public UISprite m_SpriteEnterBg;
    public UISprite m_SpriteOnCanelBg;

    /// <summary>
    /// Labels that SetBtnText overwrites by position, in order with the strings it is given.
    /// </summary>
    public List<UILabel> mBtnLblList = new List<UILabel>();


    public GameObject mBtnCancel;



    public GameObject mBtnCancel2;


    public GameObject mBtnEnter2;

    //新手指导 需要
    public GameObject m_GObjPointBg;


    //----fit
    public Transform m_Background;

    public Transform m_Foreground;
    #region psdPos
    /// <summary>
    /// Baseline values read once in Awake; SetContent always offsets from these, so calling it
    /// repeatedly does not stack growth.
    /// </summary>
    float m_BackgroundHeight;
    float m_ForegroundHeight;

    float m_BtnEnterPosY;
    float m_BtnEnterPosY2;
    float m_ObjPosY;

    #endregion psdPos

    //----fit

    public DialogType Type = DialogType.AskAbout;

    public CloseDelegate onClose;

    /// <summary>
    /// Original texts of mBtnLblList saved by SetBtnText, in the same order, so ClearUIData can
    /// restore them.
    /// </summary>
    List<string> m_ListString = new List<string>();

    /// <summary>
    /// Holds the choice between StartPlayClose and OnFinishedClose, because the tween finish
    /// message carries no arguments.
    /// </summary>
    private SelectType mSelectType;

    public virtual int Index
    {
        get { return mIndex; }
        set { mIndex = value; }
    }

    public virtual GameObject BtnEnter
    {
        get
        {
            return mBtnEnter;
        }
    }

    public virtual GameObject BtnCancel
    {
        get
        {
            return mBtnCancel;
        }
    }

    public virtual GameObject BtnCancel2
    {
        get
        {
            return mBtnCancel2;
        }
    }

    public virtual GameObject BtnEnter2
    {
        get
        {
            return mBtnEnter2;
        }
    }

    protected virtual void Awake()
    {
        if (BtnEnter != null)
        {
            // Enter buttons add their handler with +=, while the cancel buttons below assign with
            // =, replacing whatever handler that listener already had.
            UIEventListener.Get(BtnEnter).onClick += OnClickEnter;
        }
        if (BtnCancel != null)
        {
            UIEventListener.Get(BtnCancel).onClick = OnClickCancel;
        }
        if (BtnCancel2 != null)
        {
            UIEventListener.Get(BtnCancel2).onClick = OnClickCancel;
        }
        if (BtnEnter2 != null)
        {
            UIEventListener.Get(BtnEnter2).onClick += OnClickEnter2;
        }

        //---

        try
        {
            // If any of these references is missing, the exception skips the remaining reads,
            // those cached values stay 0, and only a warning is logged.
            m_BackgroundHeight = m_Background.localScale.y;
            m_ForegroundHeight = m_Foreground.localScale.y;
            m_ObjPosY = transform.localPosition.y;
            m_BtnEnterPosY = mBtnEnter.transform.localPosition.y;

            m_BtnEnterPosY2 = mBtnEnter2.transform.localPosition.y;

        }
        catch (System.Exception e)
        {
            UIDebug.LogWarning("当前通用奖励框不支持背景自适应屏幕大小：" + e.ToString());
        }
    }




    /// <summary>
    /// Runs when OnFinishedClose deactivates the object, so labels are already restored before
    /// onClose is invoked.
    /// </summary>
    protected virtual void OnDisable()
    {
        ClearUIData(); //重新启动时清除数据
    }

    /// <summary>
    /// 设置弹框内容
    /// </summary>
    /// <param name="strContent"></param>
    public virtual void SetContent(string strContent)
    {
        // An empty string leaves the label hidden as ClearUIData left it, and the frame keeps its
        // current size.
        if (null != mLblContent && strContent != string.Empty)
        {
            CommonToolScript.SetGameObjectActive(mLblContent.gameObject, true);
            mLblContent.text = strContent;
            //每行高度 = relativeSize.y*localScale.y;

            float deltaHeight = mLblContent.relativeSize.y * mLblContent.transform.localScale.y;
            try
            {
                m_Background.transform.localScale = new Vector3(m_Background.transform.localScale.x, m_BackgroundHeight + deltaHeight, m_Background.transform.localScale.z);
                m_Foreground.transform.localScale = new Vector3(m_Foreground.transform.localScale.x, m_ForegroundHeight + deltaHeight, m_Foreground.transform.localScale.z);
                // Raising the root by half the growth keeps the taller dialog centred where it
                // was.
                transform.localPosition = new Vector3(transform.localPosition.x, m_ObjPosY + deltaHeight * 0.5f, transform.localPosition.z);
                mBtnEnter.transform.localPosition = new Vector3(mBtnEnter.transform.localPosition.x, m_BtnEnterPosY - deltaHeight, mBtnEnter.transform.localPosition.z);
                mBtnEnter2.transform.localPosition = new Vector3(mBtnEnter2.transform.localPosition.x, m_BtnEnterPosY2 - deltaHeight, mBtnEnter2.transform.localPosition.z);
            }
            catch (System.Exception e)
            {
                UIDebug.LogWarning("当前通用奖励框不支持背景自适应屏幕大小：" + e.ToString());
            }
        }
    }

    public virtual void SetTittle(string strTitel)
    {
        if (strTitel != string.Empty && mLblTitle != null)
        {
            mLblTitle.text = strTitel;
        }
    }

    public virtual void SetParam(object objectParam)
    {

    }

    public virtual void SetBtnText(string[] btnText)
    {
        int btnTextNum = mBtnLblList.Count;

        if (btnText == null || btnText.Length == 0)
        {
            return;
        }


        // Stops at the shorter of the two lists, so extra strings or extra labels are ignored.
        for (int i = 0; i < btnTextNum && i < btnText.Length; i++)
        {
            // Called twice before a disable, the list gets the originals first and then the first
            // call's texts; ClearUIData restores by index, so the originals win.
            m_ListString.Add(mBtnLblList[i].text);
            mBtnLblList[i].text = btnText[i];
            // When a label now reads either of these two localized strings, the enter button is
            // given its non-highlight background.
            if (UIHelper.GetString(ErrCodeEnum.HaveNoReach) == mBtnLblList[i].text || UIHelper.GetString(ErrCodeEnum.YetGet) == mBtnLblList[i].text)
            {
                SetEnterBtnBg(false);
            }
        }
    }

    /// <summary>
    /// false picks one sprite name and true picks the other; with no sprite assigned the call does
    /// nothing.
    /// </summary>
    public virtual void SetEnterBtnBg(bool ishighLight)
    {
        if (null != m_SpriteEnterBg)
        {
            if (!ishighLight)
            {
                m_SpriteEnterBg.spriteName = "按钮普通样式3";
            }
            else
            {
                m_SpriteEnterBg.spriteName = "按钮普通样式1";
            }
        }
    }

    public virtual void SetCancelBtnBg(bool ishighLight)
    {
        if (null != m_SpriteOnCanelBg)
        {
            if (!ishighLight)
            {
                m_SpriteOnCanelBg.spriteName = "按钮普通样式3";
            }
            else
            {
                m_SpriteOnCanelBg.spriteName = "按钮普通样式1";
            }
        }
    }

    public virtual void OnAlphaZero()
    {
        OnClose(SelectType.Close);
    }
    protected virtual void OnClickCancel(GameObject go)
    {
        OnClose(SelectType.Cancel);
    }

    protected virtual void OnClickEnter(GameObject go)
    {
        OnClose(SelectType.Enter);
    }

    protected virtual void OnClickEnter2(GameObject go)
    {
        OnClose(SelectType.Enter2);
    }

    public virtual void ClearUIData()
    {
        // Puts the enter background back to the highlight sprite, undoing any change SetBtnText
        // made.
        SetEnterBtnBg(true);

        //clear content---
        if (null != mLblContent)
        {
            CommonToolScript.SetGameObjectActive(mLblContent.gameObject, false);
        }

        for (int i = 0; (i < mBtnLblList.Count && i < m_ListString.Count); i++)
        {
            mBtnLblList[i].text = m_ListString[i];
        }
        m_ListString.Clear();
    }

    protected virtual void OnClose(SelectType selectType)
    {

        StartPlayClose(selectType);
    }

    /// <summary>
    /// Removes a leftover TweenVector3 first so an earlier open animation cannot keep running
    /// against the new one.
    /// </summary>
    public void StartPlayOpen()
    {
        DestroyScript();

        StartCoroutine(StartOpen());
    }

    IEnumerator StartOpen()
    {
        // Starts almost invisible; the short wait lets this scale show for a frame before the
        // tweens take over.
        transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        yield return new WaitForSeconds(0.01f);
        if (null != m_GObjPointBg)
        {
            // Toggling off then on makes the guide highlight re-enable every time the dialog
            // opens.
            CommonToolScript.SetGameObjectActive(m_GObjPointBg, false);
            CommonToolScript.SetGameObjectActive(m_GObjPointBg, true);
        }
        // Scale goes 0.01 to 1.1, then 1.1 to 0.95, then 0.95 to 1, giving an overshoot-and-settle
        // pop; only the last tween calls OnFinishedOpen.
        TweenVector3.Begin(gameObject, new Vector3(0.01f, 0.01f, 1), new Vector3(1.1f, 1.1f, 1f), 3, 0, VectorType.Scale);
        TweenVector3.Begin(gameObject, new Vector3(1.1f, 1.1f, 1), new Vector3(0.95f, 0.95f, 1f), 2, 3, VectorType.Scale);
        TweenVector3.Begin(gameObject, new Vector3(0.95f, 0.95f, 1), new Vector3(1f, 1f, 1f), 1, 5, VectorType.Scale, "OnFinishedOpen", gameObject);

    }

    private void OnFinishedOpen()
    {
        DestroyScript();
    }



    /// <summary>
    /// Public so callers can close the dialog with a chosen result without a button click.
    /// </summary>
    public void StartPlayClose(SelectType selectType)
    {
        DestroyScript();

        mSelectType = selectType;

        // Any existing TweenScale is destroyed and a fresh one added so the shrink always starts
        // from full size with this duration and callback.
        TweenScale tween = gameObject.GetComponent<TweenScale>();
        if (tween != null)
        {
            Destroy(tween);
        }

        tween = gameObject.AddComponent<TweenScale>();
        tween.from = new Vector3(1f, 1f, 1f);
        tween.to = new Vector3(0f, 0f, 0f);
        tween.duration = 0.1f;
        // The tween sends this message by name to the object when it completes.
        tween.callWhenFinished = "OnFinishedClose";
    }

    /// <summary>
    /// Deactivation comes before the callback, so OnDisable has already cleared the dialog when
    /// onClose runs.
    /// </summary>
    void OnFinishedClose()
    {
        DestroyScript();
        gameObject.SetActive(false);

        if (onClose != null)
        {
            onClose(Index, mSelectType);
        }
    }

    /// <summary>
    /// Removes only the first TweenVector3 found on the object.
    /// </summary>
    private void DestroyScript()
    {
        TweenVector3 tween_pos = gameObject.GetComponent<TweenVector3>();
        if (tween_pos != null)
        {
            Destroy(tween_pos);
        }
    }

}
