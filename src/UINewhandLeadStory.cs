/*
 * Runs a dialogue sequence for one story id, read from NewhandLeadManager entry by entry. OnEnable
 * calls PlayRedColor; for story 3 this first plays a red fade, a screen shake and a flicker, and
 * for other ids it goes straight to InitBaseInfo, which loads entry 1 and shows it. Each click
 * advances the dialogue. An entry with a nonzero m_iJoinTF instead plays a mask flicker and the
 * chapter title, then clears the flag so the next click moves on. When entry mID+1 does not exist,
 * DelegateFinishStory runs and the object deactivates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 片头介绍对话与动画
/// </summary>
public class UINewhandLeadStory : MonoBehaviour
{

    /// <summary>
    ///背景
    /// </summary>
    public UISlicedSprite spriteBackground;

    /// <summary>
    ///对话
    /// </summary>
    public UILabel labSay;

    /// <summary>
    /// 说话内容
    /// </summary>
    public GameObject m_GObjLabelSay;

    /// <summary>
    /// 章节标题
    /// </summary>
    public GameObject m_GObjZhangjiao;

    /// <summary>
    /// 对话背景框
    /// </summary>
    public GameObject m_objectKuang;

    /// <summary>
    ///左边的人
    /// </summary>
    public UITexture leftPerson;

    /// <summary>
    ///右边的人
    /// </summary>
    public UITexture rightPerson;

    /// <summary>
    /// 黑色除脸以外的地方
    /// </summary>
    public UISlicedSprite m_SlicedSpriteMask;

    /// <summary>
    /// 红色背景
    /// </summary>
    public UISprite m_RedSprite;

    /// <summary>
    /// 关键说话
    /// </summary>
    private GameStory currStory;

    /// <summary>
    /// 景深Z值
    /// </summary>
    private float posZBackground;
    private float posZPerson;
    private float posZFace;

    private bool isLeft;

    private bool m_bTwinkle;

    private EventHandleFinishColorChange FinishColorChange;

    /// <summary>
    /// This callback runs once the story runs out of entries; CUINewUserGuideManage.InitStoryInfo
    /// takes one of this type.
    /// </summary>
    public delegate void EventHandleFinishStory();
    public EventHandleFinishStory DelegateFinishStory;

    public TypewriterEffect m_labelEffect;

    /// <summary>
    /// 片头ID
    /// </summary>
    private int m_idStory = 1;

    /// <summary>
    /// 播放特效是否完成
    /// </summary>
    private bool m_bPlayEffectFinish = true;

    private Vector3 m_vecLeft = Vector3.one;
    private Vector3 m_vecRight = Vector3.one;
    private float m_fMaskAlpha = 255f;

    void Awake()
    {
        // These start hidden, and the title's scale is reset to one because PlayColor's title
        // tween grows it.
        m_RedSprite.gameObject.SetActive(false);
        m_SlicedSpriteMask.gameObject.SetActive(false);
        m_GObjZhangjiao.SetActive(false);
        m_GObjZhangjiao.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 设置片头ID
    /// </summary>
    public void Init(int id)
    {
        // OnEnable reads this id, so it must be set before the object is enabled; otherwise story
        // 1 plays.
        m_idStory = id;
    }


    private void OnEnable()
    {
        // InitBaseInfo runs only after the colour sequence finishes, which is immediately for
        // every id except 3.
        StartCoroutine_Auto(PlayRedColor(InitBaseInfo));
    }

    /// <summary>
    /// 初始化基础信息
    /// </summary>
    private void InitBaseInfo()
    {
        // The collider is what lets NGUI deliver OnClick to this object.
        gameObject.collider.enabled = true;
        labSay.text = string.Empty;
        m_objectKuang.SetActive(true);
        // Every story starts at entry 1, and OnClick then steps through consecutive ids.
        currStory = NewhandLeadManager.GetInstance().GetGameStoryInfo(m_idStory, 1);
        SetUI();
        m_RedSprite.gameObject.SetActive(false);
        if (currStory == null)
        {
            UIDebug.LogError("未读到片头表");
        }
    }


    private delegate void EventHandleFinishColorChange();
    /// <summary>
    /// 播放红色背景
    /// </summary>
    IEnumerator PlayRedColor(EventHandleFinishColorChange FinishColorChange)
    {
        // Story 3 timing: a 0.3 s red fade, then the shake, then white, black and white for 0.1 s
        // each, then black held for 0.9 s, about 1.5 s in total before the dialogue appears.
        if (m_idStory == 3)
        {
            labSay.text = string.Empty;
            leftPerson.gameObject.SetActive(false);
            rightPerson.gameObject.SetActive(false);
            m_RedSprite.gameObject.SetActive(true);
            m_objectKuang.SetActive(false);
            m_SlicedSpriteMask.gameObject.SetActive(false);
            m_RedSprite.gameObject.GetComponent<Assets.Script.Controls.NewUICode.UICoumon.TweenColorFade>().duration = 0.3f;
            m_RedSprite.gameObject.GetComponent<Assets.Script.Controls.NewUICode.UICoumon.TweenColorFade>().enabled = true;

            yield return new WaitForSeconds(0.3f);


            PlayScreenMove();

            m_RedSprite.gameObject.GetComponent<Assets.Script.Controls.NewUICode.UICoumon.TweenColorFade>().enabled = false;

            for (int Index = 0; Index < 3; Index++)
            {
                if (Index % 2 == 0)
                {
                    m_RedSprite.color = Color.white;
                }
                else
                {
                    m_RedSprite.color = Color.black;
                }

                yield return new WaitForSeconds(0.1f);
            }

            m_RedSprite.color = Color.black;
            yield return new WaitForSeconds(0.9f);
        }


        // OnEnable always passes InitBaseInfo; the check only matters for other callers.
        if (FinishColorChange != null)
        {
            FinishColorChange();
        }
    }

    /// <summary>
    /// 播放屏幕震动特效
    /// </summary>
    void PlayScreenMove()
    {
        System.Collections.Generic.Dictionary<byte, object> dicParam = new System.Collections.Generic.Dictionary<byte, object>();
        // The shake uses a maximum camera offset of 10, a minimum of 0.1, and the top-left to
        // bottom-right shake type; the returned effect is not kept.
        dicParam[(byte)PraseParamIndex.Param6CameraOffsetMax] = 10f;
        dicParam[(byte)PraseParamIndex.Param7CameraOffsetMinP] = 0.1f;
        dicParam[(byte)PraseParamIndex.Param8ShakeType] = ShakeEffect.ShakeType.ST_LeftTopToRightBottom;

        FightEffectBase effect = FightEffectManager.GetInst().AddEffect(FightEffectManager.FightEffectType.FET_Shake, gameObject, dicParam, true, true);
    }

    /// <summary>
    /// 点击文本框显示下个内容
    /// </summary>
    void OnClick()
    {

        // A nonzero flag turns the click into the chapter effect without advancing. Clicks while
        // the effect runs reach PalyEffect and return at its guard.
        if (currStory != null && currStory.m_iJoinTF != 0)
        {
            PalyEffect();
            return;
        }
        // This restores the dialogue label and hides the chapter title the effect may have shown.
        m_GObjLabelSay.SetActive(true);
        m_GObjZhangjiao.SetActive(false);

        // For example, clicking on entry 4 requests entry 5; a null result means the story has
        // ended.
        int nextId = currStory.mID + 1;
        currStory = NewhandLeadManager.GetInstance().GetGameStoryInfo(m_idStory, nextId);
        if (currStory != null)
        {
            SetUI();
        }
        else
        {
            // The callback runs before the object deactivates, so it still sees the panel active.
            DelegateFinishStory();
            gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// 播放褪色特效
    /// </summary>
    private void PalyEffect()
    {
        // This guard blocks the effect from restarting while an earlier run is still in progress.
        if (!m_bPlayEffectFinish)
        {
            return;
        }

        m_bPlayEffectFinish = false;

        m_GObjLabelSay.SetActive(false);
        leftPerson.gameObject.SetActive(false);
        rightPerson.gameObject.SetActive(false);
        StartCoroutine_Auto(PlayColor());
    }

    /// <summary>
    /// 播放黑色蒙板颜色渐变
    /// </summary>
    IEnumerator PlayColor()
    {
        // Timing: 0.3 s fade, three 0.1 s flickers, 0.9 s wait, then the chapter title, then 2.5 s
        // more. That is about 4 s before clicks advance again.
        m_RedSprite.gameObject.SetActive(false);
        m_SlicedSpriteMask.gameObject.SetActive(true);
        m_SlicedSpriteMask.gameObject.GetComponent<Assets.Script.Controls.NewUICode.UICoumon.TweenColorFade>().duration = 0.3f;
        m_SlicedSpriteMask.gameObject.GetComponent<Assets.Script.Controls.NewUICode.UICoumon.TweenColorFade>().enabled = true;

        yield return new WaitForSeconds(0.3f);

        for (int Index = 0; Index < 3; Index++)
        {
            if (Index % 2 == 0)
            {
                m_SlicedSpriteMask.color = Color.white;
            }
            else
            {
                m_SlicedSpriteMask.color = Color.black;
            }

            yield return new WaitForSeconds(0.1f);
        }


        yield return new WaitForSeconds(0.9f);


        //设置章节标题
        SetGameObjectCollider();


        yield return new WaitForSeconds(2.5f);
        m_bPlayEffectFinish = true;
        currStory.m_iJoinTF = 0;
    }

    /// <summary>
    /// 显示章节标题
    /// </summary>
    private void SetGameObjectCollider()
    {
        m_SlicedSpriteMask.gameObject.GetComponent<Assets.Script.Controls.NewUICode.UICoumon.TweenColorFade>().enabled = false;
        m_SlicedSpriteMask.color = new Color(0, 0, 0, 100);
        m_GObjZhangjiao.SetActive(true);
        TweenVector3.Begin(m_GObjZhangjiao, new Vector3(1, 1, 1), new Vector3(1024, 1024, 1), 10, 0, VectorType.Scale, string.Empty, gameObject);
    }

    /// <summary>
    /// 设置显示
    /// </summary>
    private void SetUI()
    {
        UIDebug.LogWarning("片头--->" + currStory.mID + "<>NewUI/NewhandLead/GameStory/" + currStory.mPersonPic);
        // Position 0 draws the speaker on the left and 1 on the right. Any other value sets no
        // texture but still shows the right side, because isLeft is false.
        if (currStory.mPersonPos == 0)
        {
            currStory.SetRoleTexture(leftPerson);
        }
        else if (currStory.mPersonPos == 1)
        {
            currStory.SetRoleTexture(rightPerson);
        }
        labSay.text = currStory.mSay;
        isLeft = currStory.mPersonPos == 0 ? true : false;
        SetScale();

        if (m_labelEffect != null)
        {
            m_labelEffect.SetStartUpdate(true);
            m_labelEffect.m_bUdpateEffect = true;
        }
    }

    /// <summary>
    /// 显示说话一方的贴图
    /// </summary>
    private void SetScale()
    {
        Boolean isLefts = true;
        // Exactly one portrait is visible: the left one when isLeft, otherwise the right one.
        leftPerson.gameObject.SetActive(isLeft == isLefts);
        rightPerson.gameObject.SetActive(!(isLeft == isLefts));
    }

    /// <summary>
    /// 单个的贴图放大缩小
    /// </summary>
    private void SetScalePer(GameObject obj, bool isBig, bool bIsLeft = false)
    {
        // The scale becomes 350 or 450 almost instantly (0.0001 s), and iTween then calls SetColor
        // on this object with obj.
        Vector3 vec3 = new Vector3(350, 350, 1);
        if (isBig)
            vec3 = new Vector3(450, 450, 1);
        Hashtable param = new Hashtable();
        param.Add("x", vec3.x);
        param.Add("y", vec3.y);
        param.Add(iTween.Times, 0.0001f);
        param.Add(iTween.OnComplete, "SetColor");
        param.Add(iTween.OnCompleteTarget, gameObject);
        param.Add(iTween.OnCompleteParams, obj);
        iTween.ScaleTo(obj.gameObject, param);
        gameObject.collider.enabled = true;
    }
    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="obj"></param>
    private void SetColor(GameObject obj)
    {
        // The obj argument is ignored: the speaker turns white and the other portrait turns fully
        // transparent.
        if (isLeft)
        {
            leftPerson.color = Color.white;
            rightPerson.color = new Color(0, 0, 0, 0);
        }
        else
        {
            leftPerson.color = new Color(0, 0, 0, 0);
            rightPerson.color = Color.white;
        }
    }
}
