/*
 * Drives the new-character popup, where the player selects a country, receives a random name and
 * submits name, country and hero to the server. Buttons 20001 to 20003 select a country and 20004
 * submits, both through ChildButtonClicked. The dice button only sets an animation flag. When
 * CUISpriteAnimation raises EvnAnimStop, GetRandomName stops the dice, resets its sprite and takes
 * one name out of CharacterManager's list. EvnStartLoading is a one-shot event that is cleared
 * right after it fires.
 */
using UnityEngine;
using CardGame.Enums;

public class NickInfoController : UIPopupBase
{
    public delegate void Delegate_StartLoading();

    /// <summary>
    /// Static, and each raise sets it back to null, so a listener is called once and must subscribe
    /// again to hear a later raise.
    /// </summary>
    public static event Delegate_StartLoading EvnStartLoading;

    public GameObject m_GObjRandomNameBtn;
    public UIPopupLogin m_UIPopupLogin;
    public CUISpriteAnimation m_CUISpriteAnimation;

    public UIInput mNickInputCtrl;
    protected string mCurrNickName;

    public GameObject[] m_countrys;
    public UISprite[] m_countryImage;
    public GameObject[] txList;

    /// <summary>
    /// Offset subtracted from button ids, so ids 20001 to 20003 map to country indices 1 to 3.
    /// </summary>
    protected static int BASE_INDEX = 20000;

    /// <summary>
    /// Starts at country 1, which is 20001 minus the offset.
    /// </summary>
    protected int mCurrCountryIndex = 20001 - BASE_INDEX;

    protected int mCurrPlayerIndex = 1;

    /// <summary>
    /// Button whose Select child is currently shown; it is hidden again on the next selection.
    /// </summary>
    private GameObject m_lastBtn = null;

    private int m_nTmpDeviceID = -1;

    public static NickInfoController s_currentNickinfo; 

    public int TmpDeviceID
    {
        get { return m_nTmpDeviceID; }
        set { m_nTmpDeviceID = value; }
    }

    private bool m_bUseDevice = false;
    public bool IsUseDevice
    {
        set { m_bUseDevice = value; }
    }

    /// <summary>
    /// For a country id, the index is the id minus BASE_INDEX and the array slot is one less; for
    /// example, 20002 gives country 2 and m_countrys[1]. The old Select marker is hidden and the
    /// new one shown. The chosen country image turns white with its txList entry active, while the
    /// rest turn gray and inactive, so txList must be at least as long as m_countryImage. A
    /// selection sound is then broadcast with a different id per button. Ids other than these and
    /// 20004 do nothing.
    /// </summary>
    private void ChildButtonClicked(int index)
    {
        UIDebug.Log("ChildButtonClicked:" + index, UIDebugLogType.Debug);
        switch (index)
        {
            case 20001:
            case 20002:
            case 20003:
                if (m_lastBtn != null)
                {
                    GameObject select = UIHelper.GetChildByName(m_lastBtn, "Select");
                    if (select != null)
                        select.SetActive(false);
                }
                mCurrCountryIndex = index - BASE_INDEX;

                GameObject curbtn = m_countrys[mCurrCountryIndex -1];
                GameObject curselect = UIHelper.GetChildByName(curbtn, "Select");
                if (curselect != null)
                {
                    curselect.SetActive(true);
                    m_lastBtn = curbtn;
                }

                for (int i = 0; i < m_countryImage.Length; i++)
                {
                    UISprite item = m_countryImage[i];
                    GameObject txObj = txList[i];
                    if (item != null)
                    {
                        if (i == mCurrCountryIndex - 1)
                        {
                            item.color = Color.white;
                            txObj.SetActive(true);
                        }
                        else
                        {
                            item.color = Color.gray;
                            txObj.SetActive(false);
                        }
                    }
                }
                if (index == 20001)
                    MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam((long)1, AudioPlayer.RandomSoundType.EmSelectHero));
                else if (index == 20002)
                    MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam((long)3, AudioPlayer.RandomSoundType.EmSelectHero));
                else if (index == 20003)
                    MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam((long)2, AudioPlayer.RandomSoundType.EmSelectHero));
                break;
            case 20004:
                RequestSetNickInfo();
                break;
        }
    }

    /// <summary>
    /// Registers the dice click and the animation-stop handler, fills in a first name, and records
    /// this instance in s_currentNickinfo.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_GObjRandomNameBtn).onClick = Begin;
        GetRandomName(0);
        CUISpriteAnimation.EvnAnimStop += GetRandomName; 
        s_currentNickinfo = this; 

        // Next excludes its upper bound, so index runs from 1 to Length minus 1. That value then
        // goes through the same path as a click on button 20000 plus index.
        System.Random ran = new System.Random();
        int index = ran.Next(1, m_countrys.Length);
        m_lastBtn = m_countrys[index];
        ChildButtonClicked(20000 + index); 
        if (m_lastBtn != null)
        {
            GameObject select = UIHelper.GetChildByName(m_lastBtn, "Select");
            if (select != null)
                select.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the typed name under key 2 as VerifyNick, reusing the login popup's peer or creating
    /// one, and then raises EvnStartLoading through ShowWaitingForm.
    /// </summary>
    private void RequestVerifyNickName()
    {
        if (mNickInputCtrl != null)
        {
            mCurrNickName = mNickInputCtrl.text;
            if (mCurrNickName == null)
            {
                ShowErrorForm();
                return;
            }
            SanGuoPeer peer = UIPopupLogin.GetActiveInst().GetPeer();
            if (peer == null)
                peer = SanGuoClient.GetActiveInst().CreateNewPeer();
            if (peer != null)
            {
                System.Collections.Generic.Dictionary<byte, object> dataDict = new System.Collections.Generic.Dictionary<byte,object>();
                dataDict[(byte)2] = mCurrNickName;
                peer.OpCustom((byte)OperationCode.VerifyNick, dataDict, true);
                ShowWaitingForm();
            }
        }
    }

    public void SetCurrentHero(int heroID)
    {
        mCurrPlayerIndex = heroID;
    }
    /// <summary>
    /// The name must first pass StringDetection against letters, digits and the common CJK range,
    /// then have a GetStrCharLength from 1 to 14. Either failure shows an error and sends nothing.
    /// Each stage is logged to a local file.
    /// </summary>
    public void RequestSetNickInfo()
    {
        CommonToolScript.WriteLocalFile("RequestSetNickInfo::::StringDetection" + mNickInputCtrl.text);

        mCurrNickName = mNickInputCtrl.text;
        if (!UIHelper.StringDetection(mCurrNickName, "[a-zA-Z0-9一-龥]"))
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.NameNoMatch, DialogType.Error);
            return;
        }
        CommonToolScript.WriteLocalFile("RequestSetNickInfo::::角色名称规则判断");
        
        int nameLength = UIHelper.GetStrCharLength(mCurrNickName);
        if (nameLength > 14 || nameLength < 1)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.NameLength, DialogType.Error);
            return;
        }
        CommonToolScript.WriteLocalFile("RequestSetNickInfo::::角色名称长度判断");
        SanGuoPeer peer = UIPopupLogin.GetActiveInst().GetPeer();
        // A fresh peer is used on scene 1, or when the login popup has none.
        if (Application.loadedLevel == 1 || peer == null)
            peer = SanGuoClient.GetActiveInst().CreateNewPeer();

        CommonToolScript.WriteLocalFile("RequestSetNickInfo::::peer:::::" + peer + ":::::State::" + (peer != null ? peer.PeerState.ToString() : "null"));
        if (peer != null)
        {
            // Request keys are 0 user id, 1 user name, 2 nickname, 3 country index from 1 to 3, 4
            // the hero id set through SetCurrentHero, and 5 CharacterManager's random-name table
            // id.
            System.Collections.Generic.Dictionary<byte, object> dataDict = new System.Collections.Generic.Dictionary<byte, object>();
            dataDict[(byte)0] = SanGuoLogin.UserID;
            dataDict[(byte)3] = mCurrCountryIndex;
            dataDict[(byte)4] = mCurrPlayerIndex;
            dataDict[(byte)2] = mCurrNickName;
            dataDict[(byte)1] = SanGuoLogin.UserName;
            dataDict[(byte)5] = CharacterManager.GetInst().m_iRandomNameTableID;

            bool isSend = peer.OpCustom((byte)OperationCode.SetNickInfo, dataDict, true);
            string mStr = SanGuoLogin.UserID.ToString();
            mStr = mStr + "|" + mCurrCountryIndex.ToString();
            mStr = mStr + "|" + mCurrNickName.ToString();
            mStr = mStr + "|" + SanGuoLogin.UserName.ToString();
            mStr = mStr + "|" + CharacterManager.GetInst().m_iRandomNameTableID.ToString();
            CommonToolScript.WriteLocalFile("RequestSetNickInfo::::peer:::::SetNickInfo:::" + isSend + "::::::" + mStr);

            // The loading event fires here only when no active client instance exists, and it is
            // cleared afterwards.
            if (EvnStartLoading != null)
                if (null == SanGuoClient.GetActiveInst())
                {
                    EvnStartLoading();
                    EvnStartLoading = null;
                }
        }
    }

    private void ShowWaitingForm()
    {
        if (EvnStartLoading != null)
        {
            EvnStartLoading();
            EvnStartLoading = null;
        }
    }

    private void ShowErrorForm()
    { 
    }

    /// <summary>
    /// Only starts the dice animation; the name is picked once the animation stops.
    /// </summary>
    private void Begin(GameObject go)
    {
        if (null != m_CUISpriteAnimation && false == m_CUISpriteAnimation.m_bIsPlayAnimation)
        {
            m_CUISpriteAnimation.m_bIsPlayAnimation = true;
        }
    }

    /// <summary>
    /// A name is drawn at random and removed from the list so it is not offered twice. Once the
    /// list is empty, a login request is sent again with a newly created peer. That happens in the
    /// same call that draws the last name.
    /// </summary>
    private void GetRandomName(int iflag)
    {
        if (null != m_CUISpriteAnimation && true == m_CUISpriteAnimation.m_bIsPlayAnimation)
        {
            m_CUISpriteAnimation.m_bIsPlayAnimation = false;
            if (null != m_CUISpriteAnimation.gameObject.GetComponent<UISprite>())
            {
                m_CUISpriteAnimation.gameObject.GetComponent<UISprite>().spriteName = "dice_num1";
            }
        }

        if (CharacterManager.GetInst().m_stringName.Count > 0)
        {
            int iIndex = Random.Range(0, CharacterManager.GetInst().m_stringName.Count);
            mNickInputCtrl.text = CharacterManager.GetInst().m_stringName[iIndex];
            CharacterManager.GetInst().m_stringName.RemoveAt(iIndex);
        }

        if (CharacterManager.GetInst().m_stringName.Count == 0)
        {
            UIPopupLogin.GetActiveInst().RequestPlayerLogin(SanGuoLogin.UserName, SanGuoLogin.UserID, SanGuoLogin.Key, SanGuoClient.GetActiveInst().CreateNewPeer());
        }
    }

}
