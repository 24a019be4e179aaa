/*
 * Plays the reveal animation after hero pieces are combined into a card, then shows that card's
 * name, quality, stars, troop type, nation and talents. InitControls starts a chain driven by
 * callbacks. Three piece images fade in one by one, each with a fire effect, then clones of three
 * head icons fly to the centre, then a petal effect plays, and after a frame delay Update triggers
 * the ring, the light and the info fade-in. Every spawned effect is gathered in mEffectList and
 * destroyed when the ring's scale tween ends. Closing, by button or by disabling the object,
 * restores the hidden UI and fires onPlayEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Bag;
using Assets.Script.Strength;

public class UIOfficersEffect : MonoBehaviour
{
    /// <summary>
    /// Callback type for onPlayEnd, raised when the panel is closed.
    /// </summary>
    public delegate void PlayEndDelegate();

    public GameObject mHeroInfoObject;
    public GameObject mLightObject;
    public GameObject mQuanObject;

    public GameObject m_GObjChipCompose;                       //碎片合成成功Obj
    public GameObject m_GObjCloseBtn;                          //关闭按钮
    public GameObject m_GObjLookAtBtn;                         //点击查看卡牌Obj，点击之后显示武将信息Obj
    public UISprite m_SpritePinzhi;                             //品质
    public GameObject m_GObjStarObject;                        //星级
    public UILabel m_LabelHeroHeroName;                         //武将名字
    public List<GameObject> m_ListBingZhong = new List<GameObject>();   //兵种
    public List<GameObject> m_ListCountry = new List<GameObject>();     //国家

    //技能相关
    public List<GameObject> m_ListTalentGObj;
    public List<UILabel> m_ListTalentLabelName;
    public List<UISprite> m_ListTalentSprite;

    public GameObject mObjectTian;
    public GameObject mObjectDi;
    public GameObject mObjectRen;

    public UITexture mHeroTexture;
    public GameObject mHeroObject;

    public List<GameObject> mHideObject = new List<GameObject>();
    public List<GameObject> mClipObject = new List<GameObject>();
    /// <summary>
    /// Every effect this panel spawns is added here so that OnQuanScaleFinished can destroy them
    /// all at once.
    /// </summary>
    private List<GameObject> mEffectList = new List<GameObject>();

    /// <summary>
    /// Card being revealed, fetched from the bag by InitControls; SetCardInfo and OnLookCardInfo
    /// read it.
    /// </summary>
    private NewCardInstanceInfo mEffectCard;
    /// <summary>
    /// Clones of the three head objects made by InstantiateHead; they are moved to the centre and
    /// destroyed in OnPlayComplete.
    /// </summary>
    private GameObject mEffectTian;
    private GameObject mEffectDi;
    private GameObject mEffectRen;
    private GameObject mFlowerEffect;
    /// <summary>
    /// Set when the petal effect starts; while it is set, Update counts frames in mFlowerCurCount
    /// before starting the card effect.
    /// </summary>
    private bool mFlowerEffectIsPlaying;
    private int mFlowerCurCount;

    /// <summary>
    /// Delay is measured in frames, not seconds, because Update adds one per frame: with the
    /// default 10, the ring and light start ten frames after the petal effect.
    /// </summary>
    public int m_QuanEffectDelayTime = 10;

    public PlayEndDelegate onPlayEnd;


    /// <summary>
    /// Invokes the subscriber only when one is set, so closing with no listener does nothing beyond
    /// the UI restore.
    /// </summary>
    private void OnPlayEnd()
    {
        if (onPlayEnd != null)
        {
            onPlayEnd();
        }
    }

    /// <summary>
    /// The close button passes its own GameObject to CloseChipComposePanel, which marks the close
    /// as done through the button so that OnDisable won't repeat it.
    /// </summary>
    void Start()
    {
        if (null != m_GObjCloseBtn)
        {
            UIEventListener.Get(m_GObjCloseBtn).onClick = CloseChipComposePanel;
        }

        if (null != m_GObjLookAtBtn)
        {
            UIEventListener.Get(m_GObjLookAtBtn).onClick = OnLookCardInfo;
        }
    }

    void Update()
    {
        // Counts frames from PlayFlowerEffect; at the threshold the flag and counter are reset
        // first, so StartShowCardEffect runs only once per play.
        if (mFlowerEffectIsPlaying)
        {
            mFlowerCurCount++;
            if (mFlowerCurCount >= m_QuanEffectDelayTime)
            {
                mFlowerEffectIsPlaying = false;
                mFlowerCurCount = 0;
                StartShowCardEffect();
            }
        }
    }

    /// <summary>
    /// True when the panel was closed with the close button; reset in OnEnable so each showing
    /// starts unclosed.
    /// </summary>
    private bool m_bCloseThroughBtn = false;

    void OnEnable()
    {
        m_bCloseThroughBtn = false;
        // Ring and light stay hidden until StartShowCardEffect turns them on.
        mQuanObject.SetActive(false);
        mLightObject.SetActive(false);
    }

    void OnDisable()
    {
        // If the object is disabled without the close button, the same cleanup runs with a null
        // sender: it restores the hidden UI, unlocks the screen and fires onPlayEnd.
        if (!m_bCloseThroughBtn)
        {
            CloseChipComposePanel(null);
        }
    }

    /// <summary>
    /// 碎片合成界面初始化
    /// </summary>
    public void InitControls(long cardID)
    {
        // The result panel stays hidden until the animation reaches ShowChipComposeResult.
        CommonToolScript.SetGameObjectActive(m_GObjChipCompose, false);
        mEffectCard = NewBagManager.getInstance().getCard(cardID);
        // Hides the listed objects, the main button bar and the info UI during the animation;
        // CloseChipComposePanel shows them again.
        HideOrShowObject(false);
        // The piece images are shown and the hero art is dimmed to half alpha until
        // PlayFlowerEffect reveals it fully.
        HideShowClip(true);
        ShowHeroImg(mEffectCard.tempelateInfo);
        StartPlay();
    }

    /// <summary>
    /// 显示或隐藏相应物体
    /// </summary>
    /// <param name="isShow"></param>
    void HideOrShowObject(bool isShow)
    {
        // Every listed object gets the same visibility, then the shared main bar and info UI
        // follow.
        foreach (GameObject obj in mHideObject)
        {
            obj.SetActive(isShow);
        }
        UIManager.GetIns().ShowMainBtnBar(isShow);
        UIManager.GetIns().ShowMainInfoUI(isShow, false);
    }

    /// <summary>
    /// 是否隐藏碎片图
    /// </summary>
    /// <param name="isShow"></param>
    void HideShowClip(bool isShow)
    {
        foreach (GameObject obj in mClipObject)
        {
            obj.SetActive(isShow);
        }
        // Half transparent while the pieces are visible, opaque once they are hidden.
        mHeroTexture.alpha = isShow ? 0.5f : 1;
    }
    /// <summary>
    /// 展示武将全身图
    /// </summary>
    /// <param name="cardInfo"></param>
    void ShowHeroImg(NewCardInfo cardInfo)
    {
        // Without a texture nothing is shown; otherwise the hero's full art is loaded by its image
        // ID.
        if (mHeroTexture != null)
        {
            mHeroTexture.gameObject.SetActive(true);
            UIHelper.SetRoleTexture(mHeroTexture, cardInfo.mImageID, ResUse.EmNormal);
        }
    }
    /// <summary>
    /// 开始播放动画
    /// </summary>
    void StartPlay()
    {
        // Screen input is locked for the whole animation. It is unlocked in
        // StartShowCardEffect, or when the panel closes.
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false);
        StartHeadAlpha();
    }

    void StartHeadAlpha()
    {
        // The three originals get the card's head icon before InstantiateHead clones them, so the
        // flying copies show it too.
        UIHelper.SetHeadIconSprite(mObjectTian, mEffectCard.tempelateInfo.mHeadID);
        UIHelper.SetHeadIconSprite(mObjectDi, mEffectCard.tempelateInfo.mHeadID);
        UIHelper.SetHeadIconSprite(mObjectRen, mEffectCard.tempelateInfo.mHeadID);
        foreach (GameObject objMySprite in mClipObject)
        {
            // All piece images start fully transparent so NextPlayAlpha can fade them in one at a
            // time.
            objMySprite.BroadcastMessage("UpdateAlpha", 0f, SendMessageOptions.DontRequireReceiver);
        }
        m_iClipIdx = 0;
        NextPlayAlpha();
    }

    /// <summary>
    /// Index of the next piece to fade; NextPlayAlpha advances it and stops at three.
    /// </summary>
    int m_iClipIdx = 0;
    private void NextPlayAlpha()
    {
        // Fades in one piece per call, using the same index into three parallel arrays: effect
        // prefab, sound and position. The alpha tween calls OnAlphaEnd, which calls back here, so
        // indexes 0, 1 and 2 play in turn and the fourth call starts MoveClip. mClipObject needs
        // at least three entries.
        if (m_iClipIdx >= 3)
        {
            StartCoroutine(MoveClip());
        }
        else
        {
            string[] arrStrPath = new string[]{
                                                "TX_UI_suipian_huo_tian",
                                                "TX_UI_suipian_huo_di",
                                                "TX_UI_suipian_huo_ren"
                                                };

            string[] strArrMp3 = new string[]{
                                                "Media/Sound/Win_star1",
                                                "Media/Sound/Win_star2",
                                                "Media/Sound/Win_star3"};
            Vector3[] arrVec3Pos = new Vector3[]{
                                                     new Vector3(-220.0f, 147.0f, -100.0f),
                                                     new Vector3(85.0f, -160.0f, -100.0f),
                                                     new Vector3(215.0f, 250.0f, -200.0f)};

            // Loads the fire effect named for this index from Resources/Effect and places it under
            // this panel at the fixed local position.
            GameObject objEffectHuo = (GameObject)Instantiate(Resources.Load("Effect/" + arrStrPath[m_iClipIdx]));
            AudioPlayer.GetIns().PlayEffectSound(strArrMp3[m_iClipIdx]);
            objEffectHuo.transform.parent = gameObject.transform;
            objEffectHuo.transform.localScale = Vector3.one;
            objEffectHuo.transform.localPosition = arrVec3Pos[m_iClipIdx];
            // Tracked so that OnQuanScaleFinished destroys it.
            mEffectList.Add(objEffectHuo);

            mClipObject[m_iClipIdx].BroadcastMessage("UpdateAlpha", 0f, SendMessageOptions.DontRequireReceiver); ;
            // Fade-in tween that reports to OnAlphaEnd on this object, which continues the chain.
            TweenVector3.Begin(mClipObject[m_iClipIdx], new Vector3(0, 0, 0), new Vector3(-1, 0, 0), 10, 10, VectorType.Alpha, "OnAlphaEnd", gameObject);
            m_iClipIdx++;
        }
    }

    /// <summary>
    /// Tween callback named in NextPlayAlpha; it plays the next piece.
    /// </summary>
    private void OnAlphaEnd()
    {
        NextPlayAlpha();
    }

    /// <summary>
    /// 各个图块移动到屏幕中心
    /// </summary>
    /// <returns></returns>
    IEnumerator MoveClip()
    {
        // Short pause after the last piece fades in, before the heads move.
        yield return new WaitForSeconds(0.5f);
        AudioPlayer.GetIns().PlayEffectSound("Media/Music/探索_碎片合成");
        // Creates the three head clones and a glow at each clone's start position.
        InstantiateObject();
        Vector3 effectEnd = new Vector3(0, 0, -200);

        // All three clones move to the same centre point with equal time and delay, so only the
        // first one carries the start and completion callbacks; the others arrive at the same
        // moment.
        iTween.MoveTo(mEffectTian, iTween.Hash(iTween.Position, UIHelper.LocalToWorldPosition(mEffectTian, effectEnd), iTween.Times, 0.4f, iTween.Delays, 0.4f,
                                                iTween.OnComplete, "OnPlayComplete", iTween.OnCompleteTarget, gameObject, iTween.OnStart, "OnStartMove", iTween.OnStartTarget, gameObject));

        iTween.MoveTo(mEffectDi, iTween.Hash(iTween.Position, UIHelper.LocalToWorldPosition(mEffectDi, effectEnd), iTween.Times, 0.4f, iTween.Delays, 0.4f));

        iTween.MoveTo(mEffectRen, iTween.Hash(iTween.Position, UIHelper.LocalToWorldPosition(mEffectRen, effectEnd), iTween.Times, 0.4f, iTween.Delays, 0.4f));
    }

    /// <summary>
    /// Start callback of the first clone's move: adds a glow at the centre point the clones travel
    /// to.
    /// </summary>
    private void OnStartMove()
    {
        GameObject objEffectYuan = (GameObject)Instantiate(Resources.Load("Effect/TX_UI_suipian_guang_1"));
        objEffectYuan.transform.parent = gameObject.transform;
        objEffectYuan.transform.localPosition = new Vector3(0, 0, -200);
        objEffectYuan.transform.localScale = new Vector3(1, 1, 1);
        objEffectYuan.SetActive(true);
        mEffectList.Add(objEffectYuan);
    }
    /// <summary>
    /// 播放完成后释放资源
    /// </summary>
    void OnPlayComplete()
    {
        // Completion callback of the first clone's move: the clones are removed and the petal
        // stage begins.
        if (mEffectTian != null)
        {
            Destroy(mEffectTian);
        }
        if (mEffectDi != null)
        {
            Destroy(mEffectDi);
        }
        if (mEffectRen != null)
        {
            Destroy(mEffectRen);
        }
        PlayFlowerEffect();
    }

    void PlayFlowerEffect()
    {
        // A petal effect left over from an earlier play is removed before a new one is made.
        if (mFlowerEffect != null)
        {
            Destroy(mFlowerEffect);
            mFlowerEffect = null;
        }
        // Hides the pieces and brings the hero art to full alpha.
        HideShowClip(false);
        mFlowerEffect = (GameObject)Instantiate(Resources.Load("Effect/TX_chouka_huaban"));
        mFlowerEffect.transform.parent = this.gameObject.transform;
        mFlowerEffect.transform.localPosition = new Vector3(0, 0, -100);
        mFlowerEffect.transform.localScale = Vector3.one;
        // Starts the frame count in Update that leads to StartShowCardEffect.
        mFlowerEffectIsPlaying = true;

        mEffectList.Add(mFlowerEffect);

        // Scales the hero object between 1.2 and 1 as the art is revealed.
        TweenVector3.Begin(mHeroObject, new Vector3(1.2f, 1.2f, 1f), new Vector3(1f, 1f, 1f), 20, 12, VectorType.Scale, string.Empty, null);
    }

    void StartShowCardEffect()
    {
        // The ring's scale tween reports to OnQuanScaleFinished, which ends the animation and
        // clears every effect; a second tween fades the ring's alpha.
        if (null != mQuanObject)
        {
            mQuanObject.SetActive(true);
            TweenVector3.Begin(mQuanObject, mHeroObject.transform.localScale, new Vector3(1.3f, 1.3f, 0), 15, 0, VectorType.Scale, "OnQuanScaleFinished", gameObject);
            TweenVector3.Begin(mQuanObject, new Vector3(1, 0, 0), new Vector3(0.7f, 0, 0), 10, 0, VectorType.Alpha, string.Empty, null);
        }

        if (null != mLightObject)
        {
            mLightObject.SetActive(true);
            TweenVector3.Begin(mLightObject, new Vector3(1, 0, 0), new Vector3(1, 0, 0), 15, 0, VectorType.Alpha, "OnLightAlphaFinished", gameObject);
        }

        // The hero info is enabled at zero alpha and then faded in.
        mHeroInfoObject.SetActive(true);
        mHeroInfoObject.BroadcastMessage("UpdateAlpha", 0f, SendMessageOptions.DontRequireReceiver);
        TweenVector3.Begin(mHeroInfoObject, new Vector3(0, 0, 0), new Vector3(-1, 0, 0), 20, 0, VectorType.Alpha, string.Empty, null);
        // Input is given back here as the last locked step; the talents still appear later through
        // ShowSkillObject.
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        ShowChipComposeResult();
    }

    void OnQuanScaleFinished()
    {
        // Destroys every effect spawned during the play, including the petal effect, then hides
        // the ring and light and stops their tweens.
        foreach (GameObject obj in mEffectList)
        {
            Destroy(obj);
        }
        mEffectList.Clear();
        mEffectList = new List<GameObject>();
        mLightObject.SetActive(false);
        mQuanObject.SetActive(false);
        TweenVector3.DelTweenVector3(mLightObject);
        TweenVector3.DelTweenVector3(mQuanObject);
    }


    /// <summary>
    /// 显示碎片合成的结果
    /// </summary>
    private void ShowChipComposeResult()
    {
        CommonToolScript.SetGameObjectActive(m_GObjChipCompose, true);
        SetCardInfo();
    }

    /// <summary>
    /// 设置卡牌信息
    /// </summary>
    private void SetCardInfo()
    {
        // Without a card there is nothing to fill.
        if (mEffectCard == null)
        {
            return;
        }

        //名字
        if (!CommonToolScript.GObjIsNull(m_LabelHeroHeroName))
        {
            m_LabelHeroHeroName.text = mEffectCard.tempelateInfo.mCardName;
        }
        //品质
        m_SpritePinzhi.spriteName = UIHelper.SetReliveMaxInfo((E_CardReliveMax)mEffectCard.tempelateInfo.mReliveMax);
        //星级
        int heroStar = UIHelper.GetCardStar(mEffectCard.tempelateInfo.mCardID, false);
        // Stars are drawn with the current and maximum star count, then the bar is shifted left by
        // half its width at 25 units per star. With a maximum of 5, x is -(125)/2, which integer
        // division makes -62.
        int heroStarMax = UIHelper.GetCardStarMax(mEffectCard.tempelateInfo.mCardID);
        if (!CommonToolScript.GObjIsNull(m_GObjStarObject))
        {
            UIHelper.SetStarBar(m_GObjStarObject, heroStar, heroStarMax);
            m_GObjStarObject.transform.localPosition = new Vector3(-(heroStarMax * 25) / 2, m_GObjStarObject.transform.localPosition.y, m_GObjStarObject.transform.localPosition.z);
        }

        //兵种
        ShowBingZhong(mEffectCard.tempelateInfo.mProfession);
        //国家
        ShowCountry(mEffectCard.tempelateInfo.mNation);
        //技能
        StartCoroutine(ShowSkillObject());
    }


    /// <summary>
    /// 显示兵种图样
    /// </summary>
    /// <param name="bingZhong"></param>
    private void ShowBingZhong(int bingZhong)
    {
        // All icons are hidden first so that only the match shows; a value outside the four cases
        // shows none. The list needs at least four entries, in the order of the cases.
        foreach (GameObject g in m_ListBingZhong)
        {
            g.SetActive(false);
        }
        switch ((E_SoldierProfessionType)bingZhong)
        {
            case E_SoldierProfessionType.QiBing: //骑兵
                m_ListBingZhong[0].SetActive(true);
                break;
            case E_SoldierProfessionType.BuBing: //步兵
                m_ListBingZhong[1].SetActive(true);
                break;
            case E_SoldierProfessionType.MouShi: //谋士 
                m_ListBingZhong[2].SetActive(true);
                break;
            case E_SoldierProfessionType.GongBing: //弓兵
                m_ListBingZhong[3].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 显示国家图样
    /// </summary>
    /// <param name="country"></param>
    private void ShowCountry(int country)
    {
        // Same pattern as ShowBingZhong: hide all, then show the one at the nation's index, or
        // none for other values.
        foreach (GameObject g in m_ListCountry)
        {
            g.SetActive(false);
        }

        switch ((E_SoldierNationType)country)
        {
            case E_SoldierNationType.Wei: //魏
                m_ListCountry[0].SetActive(true);
                break;
            case E_SoldierNationType.Shu: //蜀
                m_ListCountry[1].SetActive(true);
                break;
            case E_SoldierNationType.Wu: //吴
                m_ListCountry[2].SetActive(true);
                break;
            case E_SoldierNationType.QunXiong: //群雄
                m_ListCountry[3].SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 显示技能
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowSkillObject()
    {
        // Talents are hidden at once, then after 0.8 seconds they are shown one by one, 0.3
        // seconds apart.
        foreach (GameObject g in m_ListTalentGObj)
        {
            g.SetActive(false);
        }
        yield return new WaitForSeconds(0.8f);
        if (mEffectCard.tempelateInfo.mProfession == 4) //如果是君主
            yield break;
        // Needs exactly three talent slots, matching the card's three talent fields.
        if (m_ListTalentGObj.Count != 3)
            yield break;
        // A slot is shown only when its talent was found and filled.
        if (SetTalentName(0, mEffectCard.talent1))
            m_ListTalentGObj[0].SetActive(true);
        yield return new WaitForSeconds(0.3f);
        if (SetTalentName(1, mEffectCard.talent2))
            m_ListTalentGObj[1].SetActive(true);
        yield return new WaitForSeconds(0.3f);
        if (SetTalentName(2, mEffectCard.talent3))
            m_ListTalentGObj[2].SetActive(true);
    }

    /// <summary>
    /// Fills slot index with the talent's name and colour and fades the label and sprite in;
    /// returns true only then. An ID of 0 means no talent: the label is emptied and false is
    /// returned. An unknown ID, or a missing label or sprite, also returns false.
    /// </summary>
    private bool SetTalentName(int index, int talentID)
    {
        UILabel talentLabelName = m_ListTalentLabelName[index];
        UISprite talentSprite = m_ListTalentSprite[index];
        if (talentID != 0)
        {
            TalentInfo talentInfo = TalentManager.getInstance().getTalent(talentID);
            if (talentInfo != null && null != talentLabelName && null != talentSprite)
            {
                talentLabelName.text = talentInfo.sName;
                talentInfo.SetTalentLabelColor(talentLabelName, talentInfo.bRare);
                TweenVector3.Begin(talentLabelName.gameObject, new Vector3(0, 0, 0), new Vector3(-1, 0, 0), 25, 0, VectorType.Alpha, string.Empty, null);
                TweenVector3.Begin(talentSprite.gameObject, new Vector3(0, 0, 0), new Vector3(-1, 0, 0), 25, 0, VectorType.Alpha, string.Empty, null);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            talentLabelName.text = string.Empty;
            return false;
        }
    }

    //查看英雄信息
    void OnLookCardInfo(GameObject go)
    {
        if (null != mEffectCard)
        {
            // Opens the detail view for the revealed card, looked up again in the bag by its rid.
            ShowCardInfo(mEffectCard.rid, AwardType.Card);
        }
    }

    void ShowCardInfo(long id, AwardType type)
    {
        NewCardInstanceInfo info = NewBagManager.getInstance().getCard(id);
        CharacterManager.GetInst().ShowCardDetail(info, false, null);
    }

    /// <summary>
    /// 碎片合成
    /// </summary>
    /// <param name="gameObjectCloseChipCompose"></param>
    void CloseChipComposePanel(GameObject gameObjectCloseChipCompose)
    {
        // True only when a button sent the click; OnDisable passes null.
        m_bCloseThroughBtn = null != gameObjectCloseChipCompose;
        // Unlocks the screen that StartPlay locked, even when the animation is cut short.
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        HideOrShowObject(true);
        OnPlayEnd();
    }

    private void InstantiateObject()
    {
        mEffectTian = InstantiateHead(mObjectTian);
        mEffectDi = InstantiateHead(mObjectDi);
        mEffectRen = InstantiateHead(mObjectRen);
        // Each glow is placed at its clone's local position, which InstantiateHead has just set.
        InstantiateEffect(mEffectTian.transform.localPosition);
        InstantiateEffect(mEffectDi.transform.localPosition);
        InstantiateEffect(mEffectRen.transform.localPosition);
    }

    private void InstantiateEffect(Vector3 effectPos)
    {
        GameObject objEffectYuan = (GameObject)Instantiate(Resources.Load("Effect/TX_UI_suipian_guang_2"));
        objEffectYuan.transform.parent = gameObject.transform;
        objEffectYuan.transform.localPosition = effectPos;
        objEffectYuan.transform.localScale = new Vector3(1, 1, 1);
        objEffectYuan.SetActive(true);
        mEffectList.Add(objEffectYuan);
    }

    private GameObject InstantiateHead(GameObject objectHead)
    {
        // Keeps the original parent so it can be restored at the end.
        Transform transform = objectHead.transform.parent;
        // Reparenting under this panel keeps the world position and turns localPosition into this
        // panel's space, so the clone can be placed at the same spot.
        objectHead.transform.parent = gameObject.transform;
        GameObject objNew = (GameObject)Instantiate(objectHead);
        objNew.transform.parent = gameObject.transform;
        objNew.transform.localPosition = new Vector3(objectHead.transform.localPosition.x, objectHead.transform.localPosition.y, -200);
        // The clone sits at z -200 with a scale of 120 on x and y.
        objNew.transform.localScale = new Vector3(120, 120, 1);
        // The original goes back to its own parent; only the clone stays under the panel.
        objectHead.transform.parent = transform;
        return objNew;
    }
}
