/*
 * Runs a new-hand story as a chain of steps 0 to 5 read from the story picture table, then an
 * effect texture fade, a lead story dialog and a final text, after which the panel destroys
 * itself. InitAllInfo(true) loads the table and shows step 0. Steps 0, 1 and 3 type out text with
 * an alpha fade, while steps 2, 4 and 5 run a camera pan and zoom whose finish callback starts
 * WaitForAutoSkip. OnClickNextStep is driven both by the button and by that auto skip; on an
 * unfinished step it completes the typing first, and on the next call it hides the step and
 * advances m_iCurrentIndex. After step 5 it fades in the effect texture and opens lead story 1,
 * whose finish callback BattleStart starts the battle. InitTextContent is called separately to
 * show the final text, and OnClickClose ends the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CUIStoryPanel : UIPopupBase 
{
    public GameObject m_SpriteBackground;
    /// <summary>
    /// Indexed by step number, as are the two arrays below; slot 4 is reused for the final text.
    /// </summary>
    public UILabel[] m_LabelContent;
    public TweenNewAlpha[] m_TweenAlpha;
    public TypewriterEffect[] m_TypeLabelEffect;
    /// <summary>
    /// Its Finish callback is wired to OnClickNextStep in Awake.
    /// </summary>
    public CUIButtonMessage m_OnClickNextStep;
    /// <summary>
    /// This pan and zoom pair belongs to step 2; the pairs suffixed 5 and 6 belong to steps 4 and
    /// 5.
    /// </summary>
    public TweenPosition m_TweenPos;
    public TweenScale m_TweenScale;
    public TweenPosition m_TweenPos5;
    public TweenScale m_TweenScale5;
    public TweenPosition m_TweenPos6;
    public TweenScale m_TweenScale6;
    public GameObject m_objectTextContent;
    public GameObject m_objectAnimation;
    public UITexture m_UITextureAnimation;
    public GameObject m_objectStory;
    /// <summary>
    /// Dialog opened after the effect fade; BattleStart is set as its finish delegate.
    /// </summary>
    public UINewhandLeadStory m_UILeadStory;
    /// <summary>
    /// 保存对话内容的列表
    /// </summary>
    [HideInInspector]
    public List<string> m_ListText = new List<string>();

    /// <summary>
    /// Loaded only by InitAllInfo(true), and InitTextContent reads it as well, so that call must
    /// come first.
    /// </summary>
    private CTableStoryPictureInfo m_TablePic;
    /// <summary>
    /// 文本进度
    /// </summary>
    private byte m_iCurrentIndex = 0;
    /// <summary>
    /// 文本是否播放完成
    /// </summary>
    private bool m_bTextPlayFinish = false;
    /// <summary>
    /// Seconds used for each step's fade-in and for the effect texture fade and its wait.
    /// </summary>
    private float changeTime = 1.5f;
    private CTableStoryPictureInfo.CStoryPictureInfo m_CurrentStoryInfo;
    /// <summary>
    /// 初始化完成的委托
    /// </summary>
    public EventHandleInitFinish DelegateFinish;
    public delegate void EventHandleInitFinish();
    /// <summary>
    /// Delay read by WaitForAutoSkip when it starts: 3 s after steps 2 and 5, and 0.01 s after step
    /// 4.
    /// </summary>
    private float waitTime = 0f;
    /// <summary>
    /// 标记开始对话的
    /// </summary>
    private byte IndexFinal = 0;

    private void Awake()
    {
        m_OnClickNextStep.Finish = OnClickNextStep;
        // Clicks on the final text object are routed to OnClickClose, not to the step logic.
        UIEventListener.Get(m_objectTextContent).onClick = OnClickClose;
    }

    public void InitAllInfo(bool bIsNeedLoad)
    {
        // With false nothing is initialised and no step is shown.
        if (bIsNeedLoad)
        {
            m_objectAnimation.SetActive(true);
            // The effect texture stays hidden until WaitForEnd fades it in.
            m_UITextureAnimation.gameObject.SetActive(false);
            m_TablePic = CTableManage.GetTableMng().GetTableStoryPicture();
            InitPictureInfo(m_iCurrentIndex);
        }        
    }

    /// <summary>
    /// 根据索引初始化对应的文本和动画
    /// </summary>
    /// <param name="Index">索引</param>
    private void InitPictureInfo(byte Index)
    {
        CTableStoryPictureInfo.CStoryPictureInfo info = m_TablePic.GePictureInfo(Index);
        m_CurrentStoryInfo = info;
        // Steps 2, 4 and 5 are pan steps; every other index is treated as a text step.
        if (Index == 2)
        {
            InitMoveScale(Index);
        }
        else if (Index == 4)
        {
            InitMoveScale5(Index);
        }
        else if (Index == 5)
        {
            InitMoveScale6(Index);
        }
        else
        {
            m_LabelContent[Index].text = info.GetText();
            // When typing ends PositionFinish runs, so a text step also advances by itself 3 s
            // later unless it is clicked first.
            m_TypeLabelEffect[Index].LabelFinish = PositionFinish;
            m_TypeLabelEffect[Index].SetStartUpdate(true);
            // The label appears 0.2 s after the typewriter starts.
            StartCoroutine(WaitForLabelShow(Index));
            //开启渐变
            m_TweenAlpha[Index].transform.parent.gameObject.SetActive(true);
            m_TweenAlpha[Index].from = 0.5f;
            m_TweenAlpha[Index].to = 1f;
            m_TweenAlpha[Index].duration = changeTime;
            // For step 0 the fade is only configured here and is not enabled.
            if (Index != 0)
            {
                m_TweenAlpha[Index].enabled = true;
            }
        }
    }


    

    #region 延时来显示文字内框的渐变

    IEnumerator WaitForLabelShow(int Index)
    {
        yield return new WaitForSeconds(0.2f);
        m_LabelContent[Index].gameObject.SetActive(true);
    }


    #endregion

    #region 镜头移动和校大的动画

    /// <summary>
    /// Pans over the full GetTime() and zooms over half of it, so for a time of 4 the pan takes 4 s
    /// and the zoom 2 s.
    /// </summary>
    private void InitMoveScale(byte Index)
    {
        CTableStoryPictureInfo.CStoryPictureInfo info = m_TablePic.GePictureInfo(Index);
        m_CurrentStoryInfo = info;
        m_TweenPos.transform.parent.gameObject.SetActive(true);
        m_TweenPos.from = info.GetStartPos();
        m_TweenPos.to = info.GetTargetPos();
        m_TweenPos.duration = info.GetTime();
        m_TweenPos.enabled = true;
        m_TweenPos.eventReceiver = this.gameObject;
        // Invoked by name on eventReceiver, so renaming PositionFinish breaks this callback.
        m_TweenPos.callWhenFinished = "PositionFinish";
        m_TweenScale.from = Vector3.one;
        m_TweenScale.to = info.GetScale();
        m_TweenScale.duration = info.GetTime() * 0.5f;
        m_TweenScale.enabled = true;
        m_bTextPlayFinish = true;
        m_TweenAlpha[Index].transform.parent.gameObject.SetActive(true);
        m_TweenAlpha[Index].from = 0.5f;
        m_TweenAlpha[Index].to = 1f;
        m_TweenAlpha[Index].duration = changeTime;
        m_TweenAlpha[Index].enabled = true;
    }

    /// <summary>
    /// 运镜结束后
    /// </summary>
    private void PositionFinish()
    {
        m_TweenScale.enabled = false;
        m_bTextPlayFinish = true;
        waitTime = 3f;
        // Both calls use the string form, because StopCoroutine by name only stops coroutines
        // started by name; this keeps a single auto skip pending.
        StopCoroutine("WaitForAutoSkip");
        StartCoroutine("WaitForAutoSkip");
    }
    #endregion

    #region 远镜头缩小的动画

    /// <summary>
    /// Pan and zoom both take 0.4 × GetTime(), so a time of 5 gives 2 s each; the fade here starts
    /// from 0.25 rather than 0.5.
    /// </summary>
    private void InitMoveScale5(byte Index)
    {
        CTableStoryPictureInfo.CStoryPictureInfo info = m_TablePic.GePictureInfo(Index);
        m_CurrentStoryInfo = info;
        m_TweenPos5.transform.parent.gameObject.SetActive(true);
        m_TweenPos5.from = info.GetStartPos();
        m_TweenPos5.to = info.GetTargetPos();
        m_TweenPos5.duration = info.GetTime() * 0.4f;
        m_TweenPos5.enabled = true;
        m_TweenPos5.eventReceiver = this.gameObject;
        m_TweenPos5.callWhenFinished = "PositionFinish5";
        m_TweenScale5.from = Vector3.one;
        m_TweenScale5.to = info.GetScale();
        m_TweenScale5.duration = info.GetTime() * 0.4f;
        m_TweenScale5.enabled = true;
        m_bTextPlayFinish = true;
        m_TweenAlpha[Index].transform.parent.gameObject.SetActive(true);
        m_TweenAlpha[Index].from = 0.25f;
        m_TweenAlpha[Index].to = 1f;
        m_TweenAlpha[Index].duration = changeTime;
        m_TweenAlpha[Index].enabled = true;
    }

    /// <summary>
    /// 运镜结束后
    /// </summary>
    private void PositionFinish5()
    {
        m_TweenScale5.enabled = false;
        m_bTextPlayFinish = true;
        // Advances almost immediately after the pan ends.
        waitTime = 0.01f;
        StopCoroutine("WaitForAutoSkip");
        StartCoroutine("WaitForAutoSkip");
    }
    #endregion

    #region 直接到定位点释放技能特效

    /// <summary>
    /// Last step; about 3 s after its pan ends, OnClickNextStep is called with the index at 5 and
    /// calls StartAnimation.
    /// </summary>
    private void InitMoveScale6(byte Index)
    {
        CTableStoryPictureInfo.CStoryPictureInfo info = m_TablePic.GePictureInfo(Index);
        m_CurrentStoryInfo = info;
        m_TweenPos6.transform.parent.gameObject.SetActive(true);
        m_TweenPos6.from = info.GetStartPos();
        m_TweenPos6.to = info.GetTargetPos();
        m_TweenPos6.duration = info.GetTime() * 0.4f;
        m_TweenPos6.enabled = true;
        m_TweenPos6.eventReceiver = this.gameObject;
        m_TweenPos6.callWhenFinished = "PositionFinish6";
        m_TweenScale6.from = Vector3.one;
        m_TweenScale6.to = info.GetScale();
        m_TweenScale6.duration = info.GetTime() * 0.4f;
        m_TweenScale6.enabled = true;
        m_bTextPlayFinish = true;
        m_TweenAlpha[Index].transform.parent.gameObject.SetActive(true);
        m_TweenAlpha[Index].from = 0.5f;
        m_TweenAlpha[Index].to = 1f;
        m_TweenAlpha[Index].duration = changeTime;
        m_TweenAlpha[Index].enabled = true;
    }

    /// <summary>
    /// 运镜结束后
    /// </summary>
    private void PositionFinish6()
    {
        m_TweenScale6.enabled = false;
        m_bTextPlayFinish = true;
        waitTime = 3f;
        StopCoroutine("WaitForAutoSkip");
        StartCoroutine("WaitForAutoSkip");
    }
    #endregion

    #region 自动跳转方法

    IEnumerator WaitForAutoSkip()
    {
        // waitTime is read when the coroutine starts, so a later change does not affect a pending
        // skip.
        yield return new WaitForSeconds(waitTime);
        OnClickNextStep();
    }
    #endregion

    #region 跳转下一段文字的播放
    /// <summary>
    /// 跳转到下一段对应的文本和动画
    /// </summary>
    private void OnClickNextStep()
    {
        if (m_bTextPlayFinish)
        {
            m_bTextPlayFinish = false;
            // The step being left is cleared and its root is deactivated; step 5 is never hidden
            // this way because the index stops there.
            if (m_iCurrentIndex < 5)
            {
                m_LabelContent[m_iCurrentIndex].text = string.Empty;
                m_TypeLabelEffect[m_iCurrentIndex].SetStartUpdate(false);
                m_TweenAlpha[m_iCurrentIndex].from = 1f;
                m_TweenAlpha[m_iCurrentIndex].to = 0.2f;
                m_TweenAlpha[m_iCurrentIndex].duration = 10f;
                m_TweenAlpha[m_iCurrentIndex].enabled = true;
                m_TweenAlpha[m_iCurrentIndex].transform.parent.gameObject.SetActive(false);
            }
            // Only indexes 0 to 4 advance, e.g. 4 → 5 shows step 5, while at 5 the effect sequence
            // starts.
            if (m_iCurrentIndex < 5)
            {
                m_iCurrentIndex++;
                InitPictureInfo(m_iCurrentIndex);
            }
            else if (m_iCurrentIndex >= 5)
            {
                StartAnimation();
            }
        }
        else
        {
            m_bTextPlayFinish = true;
            // First click on an unfinished step: the typewriter is forced to finish, and the next
            // click advances.
            if (m_iCurrentIndex < m_TypeLabelEffect.Length)
            {
                m_TypeLabelEffect[m_iCurrentIndex].m_bIsAtOnceFinishEffect = true;
            }
        }
    }

    /// <summary>
    /// 施放混天大阵特效
    /// </summary>
    private void StartAnimation()
    {
        // Hides all story steps before the effect texture fades in.
        m_objectStory.SetActive(false);
        StartCoroutine(WaitForEnd());
    }

    // 等待动画播放结束
    IEnumerator WaitForEnd()
    {
        // Starts fully transparent, then TweenColor takes it to opaque white over changeTime
        // before lead story 1 opens.
        m_UITextureAnimation.alpha = 0f;
        m_UITextureAnimation.gameObject.SetActive(true);
        TweenColor.Begin(m_UITextureAnimation.gameObject, changeTime, new Color(1f, 1f, 1f, 1f));
        yield return new WaitForSeconds(changeTime);
        InitStoryInfo(1, BattleStart);
    }
    /// <summary>
    /// 播放混天大阵特效结束后
    /// </summary>
    private void PlayAnimationFinish()
    {
        InitStoryInfo(1, BattleStart);     
    }

    /// <summary>
    /// 出剧情对话
    /// </summary>
    /// <param name="idStory"></param>
    /// <param name="finish"></param>
    public void InitStoryInfo(int idStory, UINewhandLeadStory.EventHandleFinishStory finish)
    {
        // Init runs before the object is activated, and the finish delegate is assigned
        // afterwards.
        m_UILeadStory.Init(idStory);
        m_UILeadStory.gameObject.SetActive(true);
        m_UILeadStory.DelegateFinishStory = finish;
    }
    /// <summary>
    /// 战斗开始
    /// </summary>
    private void BattleStart()
    {
        // Destroyed, not just hidden, so WaitForEnd cannot run a second time on it.
        Destroy(m_UITextureAnimation.gameObject);
        m_UILeadStory.gameObject.SetActive(false);
        // Both coroutines wait until the end of the frame before acting.
        StartCoroutine(WaitForHide());
        StartCoroutine(WaitForSound());
        BattleVideo.getInstance().PlayInter1();
    }

    /// <summary>
    /// 等待开始方声音播放
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForSound()
    {
        yield return new WaitForEndOfFrame();
        // The first argument selects the music type, matching the calls in SystemManager: true for
        // background music and false for game music.
        AudioManger.GetIns().IsPlayMusicByType(true, true, true);
        AudioManger.GetIns().IsPlayMusicByType(false, true, true);
    }

    /// <summary>
    /// 等待隐藏
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForHide()
    {
        yield return new WaitForEndOfFrame();
        m_SpriteBackground.gameObject.SetActive(false);
    }


    #endregion

    #region 最后一段对话的显示和关闭

    /// <summary>
    /// Shows table entry 6 in label slot 4 (6 − 2), hides the lead story, and enables the click
    /// target that OnClickClose uses.
    /// </summary>
    public void InitTextContent()
    {
        IndexFinal = 6;
        m_objectTextContent.SetActive(true);
        m_UILeadStory.gameObject.SetActive(false);
        CTableStoryPictureInfo.CStoryPictureInfo info = m_TablePic.GePictureInfo(IndexFinal);
        IndexFinal -= 2;
        m_LabelContent[IndexFinal].text = info.GetText();
        
        // WaitForLabel hides the label and shows it again 0.1 s later.
        StartCoroutine(WaitForLabel(IndexFinal));
        m_TypeLabelEffect[IndexFinal].SetStartUpdate(true);
    }

    IEnumerator WaitForLabel(int Index)
    {
        m_LabelContent[Index].gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        m_LabelContent[Index].gameObject.SetActive(true);
    }

    public void OnClickClose(GameObject sender)
    {
        // The first tap while the text is still typing only completes it; a tap after that closes
        // the panel.
        if (!m_TypeLabelEffect[IndexFinal].m_isEnd)
        {
            m_TypeLabelEffect[IndexFinal].m_bIsAtOnceFinishEffect = true;
            return;
        }
        FinishAlpha();
    }

    private void FinishAlpha()
    {
        m_UILeadStory.gameObject.SetActive(false);
        m_objectTextContent.SetActive(false);
        // Invoked without a null check, so DelegateFinish must be assigned before the panel
        // closes; it runs before Destroy.
        DelegateFinish();
        Destroy(this.gameObject);
    }

    #endregion
}
