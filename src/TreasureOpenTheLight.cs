/*
 * Popup for opening light slots on one treasure card. SetParam takes the card, resets the stored
 * operation type and calls InitEquipInfo, which draws the image, quality frame and name and reads
 * the owned count of item 4200005. InitEquipInfo then lays out each slot via SetOpenLightInfo and
 * computes costs via SetOpenCostInfo. The open button checks for an open slot, enough stones and
 * enough silver, then asks TreasureManager to send action 3. On the success event the card is
 * reloaded, the slot effect plays and the view is rebuilt, delayed and with a glow effect after a
 * wash.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Item;
using SanGuo.Common;
using Assets.Script.Bag;

public class TreasureOpenTheLight : UIPopupBase
{
    public UITexture m_TextureTreasureImage;
    public UISprite m_TreasureQuality;
    public GameObject m_GObjBackBtn;
    public GameObject m_GObjIntroduceBtn;
    public GameObject m_GObjOpenLightBtn;

    public UILabel m_LabelTreasureName;
    public UILabel m_LabelRemainNumber;//剩余碎片
    public UILabel m_LabelUseStoneNumber;//总消耗碎片
    public UILabel m_LabelUseSilverNumber;//总消耗银两

    public List<GameObject> m_GObjTreasureBgList = new List<GameObject>();
    public List<OpeningLigthItem> m_ListOpeningLigthScript = new List<OpeningLigthItem>();//5个格子脚本
    private List<GameObject> m_GObjEffectList = new List<GameObject>();

    //info
    private NewCardInstanceInfo m_CardInstanceInfo;
    private int m_iHaveStoneNum;
    private int m_iUseStoneNum;
    private int m_iUseSilverNum;

    /// <summary>
    /// Handlers are assigned with = rather than +=, replacing any handler already on these buttons.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(m_GObjBackBtn).onClick = OnClickBack;
        UIEventListener.Get(m_GObjOpenLightBtn).onClick = OnClickOpenLigth;
        UIEventListener.Get(m_GObjIntroduceBtn).onClick = OnClickIntroduce;
    }

    /// <summary>
    /// The success handler is registered only while the popup is enabled, so replies arriving while
    /// it is hidden are not handled here.
    /// </summary>
    void OnEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_TreasureOpenLightSuc, TreasureOpenLightSuc);
    }

    /// <summary>
    /// Glow effects added after a wash are destroyed here so they do not outlive the popup.
    /// </summary>
    void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_TreasureOpenLightSuc, TreasureOpenLightSuc);
        foreach (GameObject effect in m_GObjEffectList)
        {
            DestroyImmediate(effect);
        }
        
    }

    //开光成功后的回调
    private void TreasureOpenLightSuc(MsgEventParam param)
    {
        // Screen control is turned off here and turned back on at the start of InitEquipInfo. It
        // therefore stays off through the 1.5 s delay after a wash.
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(false);
        // The card is fetched again by rid, so the rebuild reads the updated slot arrays from the
        // bag.
        m_CardInstanceInfo = NewBagManager.getInstance().getCard(m_CardInstanceInfo.rid);
        try
        {
            // param.objParam is used as a 1-based slot number, so 2 plays the effect on the second
            // slot. Cast and index failures are swallowed.
            m_ListOpeningLigthScript[(int)param.objParam - 1].PlayEffect();
        }
        catch{}
        // After a wash, a glow effect and sound play and the rebuild waits 1.5 s. Invoke finds
        // InitEquipInfo by name, so the string must match the method name. Other operations
        // rebuild at once.
        if (TreasureManager.GetInst().mTreasureOperationType == E_TreasureOperationType.Xilian)
        {
            GameObject bg = UIHelper.GetTX_UI_ZB_jingliang_guang(m_TextureTreasureImage.transform.parent.gameObject);
            AudioPlayer.GetIns().PlayEffectSound("Media/Sound/gacha");
            m_GObjEffectList.Add(bg);
            Invoke("InitEquipInfo", 1.5f);
        }
        else
        {
            InitEquipInfo();
        }
        
    }

    /// <summary>
    /// Returns to the team screen if that was the previous UI; otherwise it opens the equipment bag
    /// on the treasure tab.
    /// </summary>
    private void OnClickBack(GameObject sender)
    {
        if (UIManager.GetIns().PreUI == GameUIType.TeamFirst)
        {
            UIManager.GetIns().ShowUI(UIManager.GetIns().PreUI);
        }
        else
        {
            object[] param = new object[] { EquipUIType.Treasure};
            UIManager.GetIns().ShowUI(GameUIType.EquipBag,param);
        }
    }

    private void OnClickIntroduce(GameObject sender)
    {
        UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.OpenLightIntroduce), DialogType.Point, null, UIHelper.GetString(ErrCodeEnum.OpenLightDescription), null, 0);
    }

    //点击开光
    private void OnClickOpenLigth(GameObject sender)
    {
        if (IsCanOpenTheLight(true) == true)
        {
            TreasureManager.GetInst().RquestTreasure(m_CardInstanceInfo.rid, 3, 0);
        }
    }

    /// <summary>
    /// Checks run in order: some slot is open, there are enough stones, there is enough silver. The
    /// first failing check shows its error only when isShowError is true, then returns false.
    /// </summary>
    private bool IsCanOpenTheLight(bool isShowError)
    {
        int iIsOpenCount = 0;
        // The loop stops at the first open slot, so iIsOpenCount is only ever 0 or 1 and acts as a
        // flag.
        foreach (int beOpen in m_CardInstanceInfo.m_iArrayOpenLightIsOpen)
        {
            if (beOpen == 1)
            {
                iIsOpenCount += 1;
                break;
            }
        }
        if (iIsOpenCount == 0)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.QingXianKaiGuangBaoWuShuXing), DialogType.Error, null, string.Empty);
            }
            return false;
        }
        // Both stone counts come from the last InitEquipInfo, so they reflect the state when the
        // view was last built.
        if (m_iHaveStoneNum < m_iUseStoneNum)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.KaiGuangShiNotEnough), DialogType.Error, null, string.Empty);
            }
            return false;
        }
        if (CharacterManager.GetInst().GetCharacterInfo().mSliver < m_iUseSilverNum)
        {
            if (isShowError)
            {
                UIPopupErrorManager.GetInst().ShowClientError(UIHelper.GetString(ErrCodeEnum.SilverLow), DialogType.Error, null, string.Empty);
            }
            return false;
        }
        return true;
    }

    public override void SetParam(object param)
    {
        base.SetParam(param);
        // Resetting to NONO makes the first InitEquipInfo redraw the quality frame. It also keeps
        // a wash or lock type from an earlier visit from affecting this view.
        TreasureManager.GetInst().mTreasureOperationType = E_TreasureOperationType.NONO;
        m_CardInstanceInfo = (NewCardInstanceInfo)param;
        InitEquipInfo();
    }

    private void InitEquipInfo()
    {
        NewhandLeadManager.GetInstance().GetLeadScript().CanControlScreen(true);
        NewCardInstanceInfo info = m_CardInstanceInfo;
        if (info == null)
        {
            return;
        }
        if (null != m_TextureTreasureImage)
        {
            UIHelper.SetRoleTexture(m_TextureTreasureImage, info.equipTemplate.imageId, ResUse.EmNormal);
        }

        if (null != m_TreasureQuality)
        {
            m_TreasureQuality.spriteName = UIHelper.SetReliveMaxInfo(info.equipTemplate.GetEquipQuality());
        }

        // The quality frame is redrawn after every operation except lock and unlock replies.
        if (TreasureManager.GetInst().mTreasureOperationType != E_TreasureOperationType.Lock
           && TreasureManager.GetInst().mTreasureOperationType != E_TreasureOperationType.Unlock)
        {
            NewCardManager.GetInst().ShowQualityFrame(m_GObjTreasureBgList, info.equipTemplate.quality);
        }
        
        SetLabelText(m_LabelTreasureName, info.equipTemplate.name);

        // The stone count is the inventory count of item 4200005; if the item is absent, 0 is
        // shown and stored.
        ItemInfo iteminfo = ItemManager.getInstance().getItem(4200005);
        if (iteminfo != null)
        {
            SetLabelText(m_LabelRemainNumber, iteminfo.getCount().ToString());
            m_iHaveStoneNum = iteminfo.getCount();
        }
        else
        {
            SetLabelText(m_LabelRemainNumber, "0");
            m_iHaveStoneNum = 0;
        }

        //5个格子
        SetOpenLightInfo(info);
        SetOpenCostInfo();
    }

    //开光信息
    private void SetOpenLightInfo(NewCardInstanceInfo info)
    {
        // Slots beyond the quality's count are marked as not present. Quality A gives 4, so with
        // five slot scripts only the fifth is marked absent.
        int iOpenLightCount = TreasureManager.GetInst().GetOpenLightCount((E_CardReliveMax)info.equipTemplate.quality);

        for (int i = 0; i < m_ListOpeningLigthScript.Count; i++)
        {
            m_ListOpeningLigthScript[i].SetIsHaveState(i < iOpenLightCount);

            if (i < iOpenLightCount)
            {
                m_ListOpeningLigthScript[i].SetTreasureInstanceInfo(info, i);
                // An open slot shows its skill ID, value and lock flag from the parallel arrays at
                // the same index.
                if (info.m_iArrayOpenLightIsOpen[i] == 1)
                {
                    m_ListOpeningLigthScript[i].SetOpenState(true, null);
                    m_ListOpeningLigthScript[i].SetOpenLightItemInfo(info.m_iArrayOpenLightSkillID[i], info.m_iArrayOpenLightSkillValue[i], (E_CardReliveMax)info.equipTemplate.quality);
                    if (info.m_iArrayOpenLightIsLock[i] == 1)
                    {
                        m_ListOpeningLigthScript[i].SetLockState(true);
                    }
                    else 
                    {
                        m_ListOpeningLigthScript[i].SetLockState(false);
                    }
                    
                    
                }
                else
                {
                    // The first slot can always be opened. A later closed slot can be opened only
                    // if the slot before it is open, so flags {1,0,0} allow the second slot but
                    // not the third.
                    if (i == 0)
                    {
                        m_ListOpeningLigthScript[i].m_bIsCanOpen = true;
                    }
                    else
                    {
                        if (info.m_iArrayOpenLightIsOpen[i - 1] == 1 && info.m_iArrayOpenLightIsOpen[i] == 0)
                        {
                            m_ListOpeningLigthScript[i].m_bIsCanOpen = true;
                        }
                        else
                        {
                            m_ListOpeningLigthScript[i].m_bIsCanOpen = false;
                        }
                    }
                    // Closed slots show cost row i + 1 from the slot-ID table, so the cost table's
                    // SpaceID values are read as 1-based.
                    m_ListOpeningLigthScript[i].SetOpenState(false, TreasureManager.GetInst().DictOpenLigthCostInfo[i + 1]);
                }
            }
        }
    }

    //开光的消耗信息
    private void SetOpenCostInfo()
    {
        // Counts slots that are both open and locked; that count is the key into the locked-count
        // cost table. Two locked open slots read key 2.
        int iLockedNumber = 0;
        for (int i = 0; i < m_CardInstanceInfo.m_iArrayOpenLightIsLock.Length; i++)
        {
            if (m_CardInstanceInfo.m_iArrayOpenLightIsLock[i] == 1 && m_CardInstanceInfo.m_iArrayOpenLightIsOpen[i] == 1)
            {
                iLockedNumber += 1;
            }
        }

        OpenLigthCostInfo info = TreasureManager.GetInst().DictOpenLigthCostInfo_2[iLockedNumber];
        if (info != null)
        {
            // These costs are what IsCanOpenTheLight compares against the owned stones and silver.
            m_iUseStoneNum = info.m_iNeedItem;
            m_iUseSilverNum = info.m_iNeedMoney;
        }

        SetLabelText(m_LabelUseStoneNumber, m_iUseStoneNum.ToString());
        SetLabelText(m_LabelUseSilverNumber, m_iUseSilverNum.ToString());
    }

    /// <summary>
    /// A null label is skipped. A non-null label is made active before its text is set.
    /// </summary>
    private void SetLabelText(UILabel label, string text)
    {
        if (null != label)
        {
            label.gameObject.SetActive(true);
            label.text = text;
        }
    }
   
}
