/*
 * Fills one row of a ranking list from a RankRoleInfo and handles that row's buttons. setValue
 * must run first. It stores the row's data, picks the rank image, background and buttons, and,
 * when the row is the local player's, subscribes UpdateSQPoint to the main-player refresh event,
 * which OnDisable drops again. Both fight buttons go through OnclickFight, which either opens a
 * dialog or hands a PVPRoleInfo built from the stored row to the Fight_StartPK screen. The view
 * button sends a ladder request and shows the reply through the one-shot handler SetbattleValue.
 */
using UnityEngine;
using CardGame.Enums;
using System.Collections.Generic;
using Assets.Script.Controls.NewUICode.Head;
using SanGuo.Common;
using Assets.Script.Common;

public class UIRankroleInfo : UIDialogTopBase
{
    public UILabel nRoleId;
    public UILabel sName; 
    public UILabel nLevel;
    /// <summary>
    /// Card id copied from the row and used in setValue to look up the head picture.
    /// </summary>
    public int nLeadCard;
    public UILabel nFightPower;
    public int nSlotType;
    public int nIdx; 
    public bool bFightable;
    public UILabel rankNum;
    public UILabel rankpoint;
    public UIHead m_Head;

    public GameObject fightBtn;
    public GameObject SeeBtn;
    public GameObject myRank;

    /// <summary>
    /// When true on another player's row, setValue shows FCBtn instead of fightBtn or SeeBtn.
    /// </summary>
    public bool isCR;
    public GameObject FCBtn;

    public GameObject SQGameObject;
    /// <summary>
    /// setValue and UpdateSQPoint turn on the first SQPoint entries and turn off the rest.
    /// </summary>
    public List<GameObject> SQParticleSystem = new List<GameObject>();
    public int SQPoint;
    /// <summary>
    /// Fetched once when the component is created. It is compared with the row's nRoleId to detect
    /// the player's own row, and OnclickFight reads its counters.
    /// </summary>
    CharacterManager.CharacterInfo mroleinfo = CharacterManager.GetInst().GetCharacterInfo();
    RankRoleInfo roleinfo;

    public GameObject levBackground;
    public GameObject levImage;
    public GameObject lev;
    public GameObject fight;
    public GameObject fightValue;
    /// <summary>
    /// Slot 0 serves ranks 1 to 9 and slots 1 to 4 serve ranks with 2, 3, 4 and 5 or more digits,
    /// so setValue needs at least five entries.
    /// </summary>
    public GameObject[] rankImage;
    /// <summary>
    /// Slot 0 is the plain row, slot 1 is the top-ten row and slot 2 is the player's own row.
    /// </summary>
    public GameObject[] background;
    void Awake()
    {
        // Both fight buttons share one handler, and setValue decides which of them is visible from
        // isCR.
        UIEventListener.Get(fightBtn).onClick = OnclickFight;
        UIEventListener.Get(FCBtn).onClick = OnclickFight;
        
        UIEventListener.Get(SeeBtn).onClick = OnclickSeeFight;
    }
    void OnDisable()
    {
        // Mirrors the condition setValue registers under, so only the player's own row
        // unsubscribes.
        if (roleinfo != null && mroleinfo != null && roleinfo.nRoleId == mroleinfo.mId)
        {
            MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, UpdateSQPoint);
        }
    }
    public void setValue(RankRoleInfo info)
    {

        roleinfo = info;
        if (roleinfo.nRoleId == mroleinfo.mId)
        {
            MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_RefreshMainPlayerInfo, UpdateSQPoint);
        }
        // Hides every rank image first so a reused row keeps none from an earlier call.
        for (int i = 0; i < rankImage.Length; i++)
        {
            rankImage[i].SetActive(false);
        }
        // Ranks 1 to 3 use named sprites on slot 0 instead of digits.
        if (info.rankNum >= 1 && info.rankNum <= 3)
        {
            rankImage[0].SetActive(true);
            if (info.rankNum == 1)
            {
                rankImage[0].GetComponent<RankingNum>().SetNumberInputF("Ranking_first");
            }
            else if (info.rankNum == 2)
            {
                rankImage[0].GetComponent<RankingNum>().SetNumberInputF("Ranking_second");
            }
            else if (info.rankNum == 3)
            {
                rankImage[0].GetComponent<RankingNum>().SetNumberInputF("Ranking_third");
            }
        }
        // For example, rank 42 activates slot 1 showing "42". A rank of 0 or below matches no
        // branch and leaves every image hidden.
        if (info.rankNum >= 4 && info.rankNum <= 9)
        {
            rankImage[0].SetActive(true);
            rankImage[0].GetComponent<RankingNum>().SetNumberInput(info.rankNum.ToString(), "Ranking_num");
        }
        else if (info.rankNum >= 10 && info.rankNum <= 99)
        {
            rankImage[1].SetActive(true);
            rankImage[1].GetComponent<RankingNum>().SetNumberInput(info.rankNum.ToString(), "Ranking_num");
        }
        else if (info.rankNum >= 100 && info.rankNum <= 999)
        {
            rankImage[2].SetActive(true);
            rankImage[2].GetComponent<RankingNum>().SetNumberInput(info.rankNum.ToString(), "Ranking_num");
        }
        else if (info.rankNum >= 1000 && info.rankNum <= 9999)
        {
            rankImage[3].SetActive(true);
            rankImage[3].GetComponent<RankingNum>().SetNumberInput(info.rankNum.ToString(), "Ranking_num");
        }
        else if (info.rankNum >= 10000)
        {
            rankImage[4].SetActive(true);
            rankImage[4].GetComponent<RankingNum>().SetNumberInput(info.rankNum.ToString(), "Ranking_num");
        }
        
        // Rank 10 counts as top ten here, although its image came from the two-digit slot. In both
        // branches the player's own row overrides the highlight with background 2 and hides the
        // fight and level parts.
        if(info.rankNum <= 10)
        {
            background[0].SetActive(false);
            background[1].SetActive(true);
            background[2].SetActive(false);
            levBackground.SetActive(true);
            if (info.nRoleId == mroleinfo.mId)
            {
                background[0].SetActive(false);
                background[1].SetActive(false);
                background[2].SetActive(true);

                fight.SetActive(false);
                fightValue.SetActive(false);
                levBackground.SetActive(false);
            }
            else
            {
                fight.SetActive(true);
                fightValue.SetActive(true);
                levBackground.SetActive(true);
            }
        }
        else if (info.nRoleId == mroleinfo.mId)
        {
            background[0].SetActive(false);
            background[1].SetActive(false);
            background[2].SetActive(true);

            fight.SetActive(false);
            fightValue.SetActive(false);
            levBackground.SetActive(false);
        }
        else
        {
            levBackground.SetActive(true);
            background[0].SetActive(true);
            background[1].SetActive(false);
            background[2].SetActive(false);
            fight.SetActive(true);
            fightValue.SetActive(true);
        }

        // These are hidden on every path, whatever the rank.
        levImage.SetActive(false);
        lev.SetActive(false);

        if (nRoleId != null)
        {
            nRoleId.text = info.nRoleId.ToString();
        }
        if (sName != null)
        {
            sName.text = info.sName;
        }
        if (nLevel != null )
        {
            nLevel.text = info.nLevel.ToString();
        }
        nLeadCard = info.nLeadCard;
        // The head is replaced only when the card is found; otherwise the previous head picture
        // stays.
        NewCardInfo nCard = NewCardManager.GetInst().GetCard(nLeadCard);
        if (nCard != null)
        {
            m_Head.SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(nCard));   
        }
        if (nFightPower != null)
        {
            nFightPower.text = info.nFightPower.ToString();
        }
        this.nSlotType = info.nSlotType;
        this.nIdx = info.nIdx;
        this.bFightable = info.bFightable;
        // SQPoint comes from the local player, not from the row's data.
        this.SQPoint = mroleinfo.SqPoint;
        this.isCR = info.isCR;
        if (info.nRoleId == mroleinfo.mId)
        {
            if (myRank != null)
            {
                myRank.SetActive(true);
            }
            if (FCBtn != null)
            {
                FCBtn.SetActive(false);
            }
            if (fightBtn != null)
            {
                fightBtn.SetActive(false);
            }
            if (SeeBtn != null)
            {
                SeeBtn.SetActive(false);
            }
            if(SQGameObject != null)
            {
                SQGameObject.SetActive(true);
            }
            // For example, with SQPoint 2 and five particle objects, entries 0 and 1 turn on and 2
            // to 4 turn off.
            for (int i = 0; i < SQParticleSystem.Count; i++)
            {
                if (i < SQPoint)
                {
                    if (SQParticleSystem[i] != null)
                    {
                        SQParticleSystem[i].SetActive(true);
                    }
                }
                else
                {
                    if (SQParticleSystem[i] != null)
                    {
                        SQParticleSystem[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (SQGameObject != null)
            {
                SQGameObject.SetActive(false);
            }
            if (myRank != null)
            {
                myRank.SetActive(false);
            }
            if (FCBtn != null)
            {
                // At most one of the three buttons appears. isCR selects FCBtn; otherwise
                // bFightable chooses between fightBtn and SeeBtn.
                FCBtn.SetActive(isCR);
            }
            if (fightBtn != null)
            {
                fightBtn.SetActive(!isCR && bFightable);
            }
            if (SeeBtn != null)
            {
                SeeBtn.SetActive(!isCR && !bFightable);
            }
        }


        if (rankNum != null)
        {
            rankNum.text = info.rankNum.ToString();
        }
        if (rankpoint != null)
        {
            rankpoint.text = info.rankpoint.ToString();
        }
    }
    /// <summary>
    /// Reads the point count fresh from CharacterManager rather than from the cached mroleinfo, and
    /// redraws only the particle display.
    /// </summary>
    void UpdateSQPoint(MsgEventParam param)
    { 
        SQPoint = CharacterManager.GetInst().GetCharacterInfo().SqPoint;
        if (SQGameObject != null)
        {
            SQGameObject.SetActive(true);
        }
        for (int i = 0; i < SQParticleSystem.Count; i++)
        {
            if (i < SQPoint)
            {
                if (SQParticleSystem[i] != null)
                {
                    SQParticleSystem[i].SetActive(true);
                }
            }
            else
            {
                if (SQParticleSystem[i] != null)
                {
                    SQParticleSystem[i].SetActive(false);
                }
            }
        }
    }

    void OnclickFight(GameObject sender)
    {
        // The checks run in order: a count of 10 or more opens the buy-times dialog, positive
        // SqPoint opens the FightUP dialog with the row, and only when neither applies does a
        // battle start.
        if (mroleinfo.mRankCount >= 10)
        {
            int[] v = new int[1] { 50 };
            UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.RankBuyTimes, null, string.Empty, v);
        }
        else if (mroleinfo.SqPoint > 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(string.Empty, DialogType.FightUP, null, string.Empty, roleinfo);
        }
        else
        {
            // A battle needs data stored by setValue and a row that is either a CR row or
            // fightable.
            if ((isCR && roleinfo != null) || (bFightable && roleinfo != null))
            {
                PVPRoleInfo info = new PVPRoleInfo();
                if (roleinfo != null)
                {
                    info.nRoleId = roleinfo.nRoleId;
                    info.sName = roleinfo.sName;
                    info.nLevel = roleinfo.nLevel;
                    info.nLeadCard = roleinfo.nLeadCard;
                    info.nFightPower = roleinfo.nFightPower;
                    info.nSlotType = (short)roleinfo.nSlotType;
                    // The battle index is taken from the rank number, not from the row's nIdx, and
                    // the rank point comes from winPoint.
                    info.nIdx = roleinfo.rankNum;
                    info.bFightable = true;
                    info.byFightableTimes = 0;
                    info.battleReasonType = BattleReason.Battle_ForLadder;
                    info.m_iArrayTroop = roleinfo.m_iArrayTroop;
                    info.rankPoint = roleinfo.winPoint;
                    UIManager.GetIns().ShowUI(GameUIType.Fight_StartPK, info);
                }
            }
        }
    }

   
    void OnclickSeeFight(GameObject sender)
    {
        // The handler is registered before the request is sent, so the reply cannot arrive with no
        // listener.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_enemyBattle, SetbattleValue);

        Dictionary<byte, object> param = new Dictionary<byte, object>();
        // The request asks for the battle info of the row's player at its rank, identified by both
        // id and name.
        var v = new CardGame.Enums.LadderRequest(SanGuoLogin.UserName, roleinfo.rankNum, 
            (byte)CardGame.Enums.LadderRequest.LadderOperateType.CHECK_BATTLE_INFO, 0, 0,roleinfo.nRoleId,roleinfo.sName,SanGuoLogin.SSECRET_KEY);
        v.ToDictionary(ref param);
        bool ret = SanGuoClient.GetActiveInst().Request((byte)OperationCode.LadderRequest, param, true);
    }
    void SetbattleValue(MsgEventParam param)
    {
        // The handler removes itself first, so each reply opens the enemy card dialog only once,
        // with the row and the reply payload.
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_enemyBattle, SetbattleValue);
        UIPopupErrorManager.GetInst().ShowTopDialog(DialogType.EnemyCardDetail, new object[] { roleinfo, param });
    }
}
