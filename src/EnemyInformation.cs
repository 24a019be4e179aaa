/*
 * Shows an opponent's lineup in a dialog. SetParam takes the ranked role and a ladder card-list
 * response, and SetbattleValue turns the response's parallel per-card arrays into mCardList
 * entries. It then fills each head slot with RefSelfCardInfo, places the leader mark and selects
 * the first head. Clicking a head highlights that slot and fills the detail panel from the
 * mCardList entry at the same index. Awake must run before SetParam, because selecting head 0
 * reads the UIUserData index that Awake attaches.
 */
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.UICoumon;
using CardGame.Enums;
using SanGuo.Common;
using UnityEngine;

public class EnemyInformation : UIDialogTopBase
{
    #region 声明变量
    //==================================首行布局===============================//
    public GameObject[] heroHeadList;//武将头像列表uI
    public GameObject backBtn;//返回按钮             
    public UILabel attackValue;//攻击力数值对应的UILabel  
    public UILabel leadValue;//带兵数值对应的UILabel     

    //======================武将头像对应的其他控件初始化=======================//
    public List<UISprite> mBackKuangList = new List<UISprite>();
    /// <summary>
    /// One highlight sprite per head slot; OnHeroHeadClick keeps exactly the clicked index enabled.
    /// </summary>
    public List<UISprite> selectKuangList = new List<UISprite>();

    /// <summary>
    /// Rebuilt on every SetbattleValue; position i matches heroHeadList[i] and the per-slot UI
    /// lists.
    /// </summary>
    private List<EnemyRoleInfo> mCardList = new List<EnemyRoleInfo>();


    public GameObject CardType;                 //武将兵种类型
    public UISprite cardPZ;                     //武将的品质
    public GameObject heroInfoPanle;            //武将信息
    public UILabel m_LabelName;                 //武将名字
    public UILabel mHp;                         //武将血量
    public UILabel mAttack;                     //武将攻击
    public UILabel mSpeed;                      //武将速度
    public UILabel mLead;                       //武将统率
    public UILabel m_LabelLevel;                //武将等级
    public GameObject stars;                    //武将星级
    public GameObject[] Partner;                //武将情缘
    public UITexture image;                      //武将形像
    public UILabel skillName;                   //统率技能名称
    public UILabel skillHp;                     //统率技能消耗
    public UILabel skillDesc;                   //统率技能详细说明
    public UILabel skillT;

    /// <summary>
    /// Card id taken from nLeadCard and compared against each entry of role.m_iArrayTroop to place
    /// the leader mark.
    /// </summary>
    private int leadID;
    /// <summary>
    /// Set by SetParam; when null, the leader marks keep whatever state they had before.
    /// </summary>
    private RankRoleInfo role;
    private EnemyRoleInfo[] enemyRole;

    #endregion
    public static event EnemyInformation.Delegate_RefreshCharacterDetail EvnRefreshCharDetail;

    void OnDisable()
    {

    }

    void OnEnable()
    {

    }

    /// <summary>
    /// These per-slot lists are indexed by card position, so each needs at least as many entries as
    /// the response has cards.
    /// </summary>
    public List<UITexture> mImageList = new List<UITexture>();
    public List<UILabel> mNameList = new List<UILabel>();
    public List<UILabel> mLevelList = new List<UILabel>();
    public List<UICardTypeInfo> mCardInfoList = new List<UICardTypeInfo>();
    /// <summary>
    /// Indexed by position in role.m_iArrayTroop rather than by mCardList position.
    /// </summary>
    public List<GameObject> mLeaderMarkList = new List<GameObject>();

    public override void SetParam(object objectParam)
    {
        // objectParam must be an object[] holding a RankRoleInfo at 0 and a MsgEventParam at 1, or
        // the casts throw. role is assigned first because SetbattleValue reads it for the leader
        // marks.
        object[] param = (object[])objectParam;
        role = (RankRoleInfo)param[0];
        
        MsgEventParam msgparam = (MsgEventParam)param[1];
        SetbattleValue(msgparam);
    }
    /// <summary>
    /// 初始化显示
    /// </summary>
    void Awake()
    {

        // Stores each head's slot index so a click can be mapped back to the mCardList position.
        // An existing UIUserData is reused and one is added only when missing.
        for (int i = 0; i < heroHeadList.Length; i++)
        {
            if (heroHeadList[i].GetComponent<UIUserData>() != null)
            {
                heroHeadList[i].GetComponent<UIUserData>().Index = i;
            }
            else
            {
                heroHeadList[i].AddComponent<UIUserData>();
                heroHeadList[i].GetComponent<UIUserData>().Index = i;
            }
            UIEventListener.Get(heroHeadList[i]).onClick = OnHeroHeadClick;
        }
        // Starts with no head highlighted until the first OnHeroHeadClick.
        for (int i = 0;i < selectKuangList.Count;i++)
        {
            selectKuangList[i].enabled = false;
        }

        UIEventListener.Get(backBtn).onClick = OclickBack;
        
    }
    void SetbattleValue(MsgEventParam param)
    {
        // Clearing prevents a repeated SetParam from appending a second lineup after the first.
        mCardList.Clear();
        LadderCardListResponseInfo info = (LadderCardListResponseInfo)param.objParam;
        leadValue.text = info.nTroopCurrentLeadership.ToString();
        attackValue.text = info.nFightPower.ToString();
        leadID = info.nLeadCard;
        // nLevel.Length sets the card count, so every other per-card array in the response must be
        // at least that long.
        for (int i = 0; i < info.nLevel.Length; i++)
        {
            EnemyRoleInfo cardInfo = new EnemyRoleInfo();
            cardInfo.nRoleImageID = info.nRoleImageID[i];
            cardInfo.nRoleTroopHeadID = info.nRoleTroopHeadID[i];
            cardInfo.nLevel = info.nLevel[i];
            cardInfo.nHp = info.nHp[i];
            cardInfo.nSp = info.nSp[i];
            cardInfo.nName = info.nName[i];
            cardInfo.nStar = info.nStar[i];
            cardInfo.nVocation = info.nVocation[i];
            cardInfo.nCountryCode = info.nCountryCode[i];
            cardInfo.nCardFightPower = info.nCardFightPower[i];
            cardInfo.nChiefSkill = info.nChiefSkill[i];
            cardInfo.nPartner = info.nPartner[i];
            cardInfo.cardPz = info.nMaxStarAndQuality[i];
            mCardList.Add(cardInfo);

            // Partner[0], [1] and [2] follow the nPartner value of the cards at positions 1, 3 and
            // 5. A value of 1 shows the indicator and anything else hides it. With fewer than six
            // cards, the later indicators keep their previous state.
            if ( i == 1) {
                if (cardInfo.nPartner == 1) {
                    Partner[0].SetActive(true);
                } else {
                    Partner[0].SetActive(false);
                }
            }

            if ( i == 3 ) {
                if (cardInfo.nPartner == 1) {
                    Partner[1].SetActive(true);
                } else {
                    Partner[1].SetActive(false);
                }
            }
            if ( i == 5 ) {
                if (cardInfo.nPartner == 1) {
                    Partner[2].SetActive(true);
                }else {
                    Partner[2].SetActive(false);
                }
            }
        }

        // Run as a second pass, once mCardList holds every card.
        for (int i = 0; i < info.nLevel.Length; i++)
        {
            RefSelfCardInfo(i);
        }

        // Only the troop slot whose id equals leadID gets its mark. For example, troop {12, 40, 7}
        // with leadID 40 lights only mark 1.
        if(role!=null)
        for (int i = 0; i < role.m_iArrayTroop.Length; i++)
        {
            if (leadID == role.m_iArrayTroop[i])
                mLeaderMarkList[i].SetActive(true);
            else
                mLeaderMarkList[i].SetActive(false);
        }

        // Fills the detail panel with the first card; with an empty card list this throws.
        OnHeroHeadClick(heroHeadList[0]);

    }
     /// <summary>
     /// Fills one head slot with its troop head image, name, level and quality frame from
     /// mCardList[index].
     /// </summary>
     void RefSelfCardInfo(int index)
    {
        EnemyRoleInfo info = mCardList[index];
        // The material is cleared before ResourceManager assigns the new head image.
        mImageList[index].material = null;
        ResourceManager.GetIns().SetImage(info.nRoleTroopHeadID, mImageList[index], ResUse.EmNormal);
        mNameList[index].text = info.nName;
        mLevelList[index].text = info.nLevel.ToString();
        // cardPz values 1 to 4 map to C, B, A and S; any other value leaves both the frame and
        // cardPZ unchanged. cardPZ is shared, so after the loop it holds the last card's quality
        // until a head click overwrites it.
        if (info.cardPz == 1)
        {
            cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.C);
            SetKuang(E_CardReliveMax.C, mBackKuangList[index]);
        }
        else if (info.cardPz == 2)
        {
            cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.B);
            SetKuang(E_CardReliveMax.B, mBackKuangList[index]);
        }
        else if (info.cardPz == 3)
        {
            SetKuang(E_CardReliveMax.A, mBackKuangList[index]);
            cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.A);
        }
        else if (info.cardPz == 4)
        {
            SetKuang(E_CardReliveMax.S, mBackKuangList[index]);
            cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.S);

        }
    }

    /// <summary>
    /// Sets the given frame sprite to the head-frame name that UIHelper returns for the quality
    /// grade.
    /// </summary>
    protected void SetKuang(E_CardReliveMax cardrelive, UISprite mKuang)
    {
        string strPz = string.Empty;
        strPz = UIHelper.SetHeadFrameSprite(cardrelive);
        mKuang.spriteName = strPz;
    }
    void OnHeroHeadClick(GameObject sender)
    {
        // Reads the slot index that Awake stored on the head object.
        int index = sender.GetComponent<UIUserData>().Index;

        for(int i= 0;i < selectKuangList.Count;i++)
        {
            if(i == index)
            {
                selectKuangList[i].enabled = true;
            }
            else
            {
                selectKuangList[i].enabled = false;
            }
        }
        EnemyRoleInfo info = mCardList[index];
        Debug.LogError("111111111hero    HeadClick");
        m_LabelName.text = info.nName;
        mHp.text = info.nHp.ToString();
        // The attack label shows the card's fight power value.
        mAttack.text = info.nCardFightPower.ToString();
        mSpeed.text = info.nSp.ToString(); 
        // The same star count is passed for both arguments.
        stars.GetComponent<StarUI>().InitStar(info.nStar, info.nStar);
        m_LabelLevel.text = info.nLevel.ToString();
        // Uses the same 1 to 4 mapping as RefSelfCardInfo.
        if (info.cardPz == 1) cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.C);
        else if (info.cardPz == 2) cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.B);
        else if (info.cardPz == 3) cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.A);
        else if (info.cardPz == 4) cardPZ.spriteName = UIHelper.SetReliveMaxInfo(E_CardReliveMax.S);
        
        ResourceManager.GetIns().SetImage(info.nRoleImageID, image, ResUse.EmNormal);
        //统率
        NewSkillInfo skill = NewSkillManager.GetInst().GetSkill(info.nChiefSkill);
        // The skill is looked up by nChiefSkill; if the lookup yields null, these reads throw.
        skillName.text = skill.mSkillName;
        // The cost label is a localized prefix followed by mSkillPay.
        skillHp.text = UIHelper.GetString(ErrCodeEnum.GasUse) + skill.mSkillPay;
        skillDesc.text = skill.mSkillContent;
        skillT.text = skill.mSkillContent2;
        // Only the first UICardTypeInfo is used; it shows the selected card's country and
        // vocation.
        mCardInfoList[0].setInfo(info.nCountryCode, info.nVocation);
    }

    void OclickBack(GameObject sender)
    {
        // Hides the dialog object rather than going through a UI manager.
        gameObject.SetActive(false);
    }

    public delegate void Delegate_RefreshCharacterDetail(NewCardInstanceInfo cardInfo);
}
