/*
 * Shows cards held by MallManager one at a time, by index. Each enable plays a full-screen movie
 * and then shows card 0. Every click on the panel moves nPlayIndex forward; a click on the last
 * card returns to the previous UI. Showing a card hides the info and image, fills labels, stars,
 * skill names and portrait from the card data, fades the info back in, and shows the image last.
 */
using Assets.Script.Controls.NewUICode.UICoumon;
using UnityEngine;
using System.Collections.Generic;

public class UIAskCardResult : MonoBehaviour
{
    //卡牌预览比例
    const float fScale = 1.1f;

    public GameObject mCardInfo = null;      //卡牌内容的集合

    public UICardTypeInfo mCounty = null;     //国家
    public UILabel mName = null;             //名字
    public UILabel mLevel = null;            //等级
    public List<GameObject> mStarList = new List<GameObject>();   //星星数列
    public UILabel mSkillName = null;        //技能名称
    public UILabel mHaloSkillName = null;    //光环技能名称
    public UILabel mTalentName1 = null;       //天赋1
    public UILabel mTalentName2 = null; //天赋2
    public UILabel mTalentName3 = null; //天赋3
    public UILabel mSecretName = null;       //秘计名称
    public UILabel mLeadSkill = null;        //统率名称


    public UITexture mImage = null;          //人物图片
    public GameObject mCardImage = null;     //卡牌集合
    public GameObject mNormalPanel = null;
    public GameObject mJunShiPanel = null;
    /// <summary>
    /// 当前播放对象索引
    /// </summary>
    private int nPlayIndex = 0;
    /// <summary>
    /// 显示卡牌索引
    /// </summary>
    private int nIndex = 0;

    // Use this for initialization
    void Start()
    {
        // The click handler sits on this object itself, so a click on the panel's own object
        // advances the sequence.
        UIEventListener.Get(gameObject).onClick = OnClickPanel;
    }

    /// <summary>
    /// Each showing plays the movie, then reveals the first drawn card.
    /// </summary>
    void OnEnable()
    {
        PlayMovie();
        PlayMovieEnd();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 点击场景前往下一个界面
    /// </summary>
    /// <param name="obj"></param>
    void OnClickPanel(GameObject obj)
    {
        // With 3 cards, a click at index 2 gives 2 + 1 >= 3 and leaves. With 0 or 1 cards, the
        // first click leaves.
        if (nPlayIndex + 1 >= MallManager.GetInst().GetAskCardCount())
        {
            UIManager.GetIns().BackToPreUI();
        }
        else
        {
            ++nPlayIndex;
            PlayEffect(nPlayIndex);
        }

    }

    void PlayEffect(int nIndex)
    {
        // Both parts stay hidden while the labels and portrait are swapped; the info returns
        // through ShowCardInfo and the image comes back last.
        mCardInfo.SetActive(false);
        mCardImage.SetActive(false);

        nPlayIndex = nIndex;
        RefPanelInfo();
        ShowCardInfo();

        mCardImage.SetActive(true);
    }

    void RefPanelInfo()
    {
        // A null card returns early and leaves the previous card's text, stars and portrait in
        // place.
        NewCardInstanceInfo card = MallManager.GetInst().GetAskCard(nPlayIndex);
        if (card == null)
        {
            return;
        }

        mCounty.setInfo(UIHelper.GetCardCounty(card.tempelateInfo),card.tempelateInfo.mProfession);
        mName.text = card.tempelateInfo.mCardName;
        mLevel.text = card.Level.ToString();

        //星级
        int nStar = UIHelper.GetCardStar(card.tempelateInfo.mCardID,false);
        // Stars are lit from the front: with nStar 3 and five entries, indices 0 to 2 are active
        // and 3 to 4 are hidden.
        for (int i = 0; i < mStarList.Count; i++)
        {
            mStarList[i].SetActive(i < nStar);
        }

        //判断是否为君主
        if (card.tempelateInfo.mProfession == (int)CardRace.EmChief)
        {
            // Chief cards use their own panel, with the first skill as the halo skill and the
            // second as the secret. Other cards show the first skill plus three talent skills.
            mJunShiPanel.SetActive(true);
            mNormalPanel.SetActive(false);
            mHaloSkillName.text = NewSkillManager.GetInst().GetSkillName(card.tempelateInfo.mFirstSkillID);
            mSecretName.text = NewSkillManager.GetInst().GetSkillName(card.tempelateInfo.mSecondSkillID);
        }
        else
        {
            mJunShiPanel.SetActive(false);
            mNormalPanel.SetActive(true);
            mSkillName.text = NewSkillManager.GetInst().GetSkillName(card.tempelateInfo.mFirstSkillID);
            mTalentName1.text = NewSkillManager.GetInst().GetSkillName(card.talent1);
            mTalentName2.text = NewSkillManager.GetInst().GetSkillName(card.talent2);
            mTalentName3.text = NewSkillManager.GetInst().GetSkillName(card.talent3);
        }
        
        // The leader skill label is filled for both kinds of card.
        mLeadSkill.text = NewSkillManager.GetInst().GetSkillName(card.chiefSkillID);
        ChangeImage(card.tempelateInfo.mImageID);
    }

    /// <summary>
    /// Copies the widget's current material into a new one and sets the texture on that copy, so
    /// the material it started from is left unchanged; a texture that fails to load keeps the old
    /// portrait.
    /// </summary>
    void ChangeImage(int nImageId)
    {
        Texture texture = UIHelper.LoadTextureById(nImageId, ResUse.EmNormal);
        if (texture == null)
        {
            return;
        }

        //动态生成材质
        Material material = new Material(mImage.material);
        //对动态生成的材质修改语句,和复制的图片是没有关系的
        material.mainTexture = texture;
        //应用到对象材质
        mImage.material = material;
    }

    void ShowCardInfo()
    {
        mCardInfo.SetActive(true);
        // Runs after mCardInfo is activated, since GetComponentsInChildren skips inactive objects
        // by default; each widget found gets its own fade-in.
        UIWidget[] widgets = mCardInfo.GetComponentsInChildren<UIWidget>();

        for (int i = 0; i < widgets.Length; i++)
        {
            UIEffectHelper.getInstance().FadeIn(widgets[i]);
        }
    }

    /// <summary>
    /// 播放播放视频
    /// </summary>
    void PlayMovie()
    {
        Handheld.PlayFullScreenMovie("AskCard_Slider.mp4", Color.black, FullScreenMovieControlMode.Full);
        
    }

    void PlayMovieEnd()
    {
        // Starts the sequence from index 0, which also resets nPlayIndex for a fresh showing.
        PlayEffect(0);
    }
}
