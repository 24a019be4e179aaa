/*
 * Offers three ladder-fight choices against one ranked opponent. SetParam stores the RankRoleInfo
 * and writes the three bonus labels as SqPoint times 5 percent. Each button copies the stored role
 * into a new PVPRoleInfo, with byFightableTimes set to 1, 2 or 3 depending on the button. It then
 * opens Fight_StartPK with that object and closes this dialog.
 */
using Assets.Script.Common;
using SanGuo.Common;
using UnityEngine;

public class FightUp : UIDialogBase
{

    public GameObject btnFightUp;
    public GameObject btnLifeUP;
    public GameObject btnSpeedUp;
    public GameObject btnClose;

    /// <summary>
    /// Starts as a new instance, so it is null only if SetParam is passed null.
    /// </summary>
    private RankRoleInfo roleinfo = new RankRoleInfo();
    /// <summary>
    /// Fetched once when the component is constructed, not on each SetParam call.
    /// </summary>
    private CharacterManager.CharacterInfo mroleinfo = CharacterManager.GetInst().GetCharacterInfo();
    public UILabel labFight;                    //战力
    public UILabel labLife;                     //生命
    public UILabel labSpeed;                    //速度

    public override void SetParam(object objectParam)
    {
        this.roleinfo = (RankRoleInfo)objectParam;
        // For example, SqPoint 3 gives "攻击增加15%"; all three labels use the same percentage.
        this.labFight.text = "攻击增加"+mroleinfo.SqPoint*5+"%";
        this.labLife.text = "生命增加"+mroleinfo.SqPoint*5+"%";
        this.labSpeed.text = "速度增加"+mroleinfo.SqPoint*5+"%";
    }

    void Awake()
    {
        UIEventListener.Get(btnFightUp).onClick = FightUpClick;
        UIEventListener.Get(btnLifeUP).onClick = LifeUpClick;
        UIEventListener.Get(btnSpeedUp).onClick = SpeedUpClick;
        UIEventListener.Get(btnClose).onClick = CloseClick;
    }

    void CloseClick(GameObject go)
    {
        // Closing goes through the base dialog's cancel handling.
        OnClickCancel(null);
    }

    void FightUpClick(GameObject go)
    {
        // Fields match the other two handlers except byFightableTimes, which is 1 here.
        PVPRoleInfo pi = new PVPRoleInfo();
        if (this.roleinfo != null)
        {
            pi.nRoleId = roleinfo.nRoleId;
            pi.sName = roleinfo.sName;
            pi.nLevel = roleinfo.nLevel;
            pi.nLeadCard = roleinfo.nLeadCard;
            pi.nFightPower = roleinfo.nFightPower;
            // nSlotType is narrowed to short, nIdx comes from rankNum and rankPoint from winPoint.
            pi.nSlotType = (short)roleinfo.nSlotType;
            pi.nIdx = roleinfo.rankNum;
            pi.bFightable = true;
            pi.byFightableTimes = 1;
            pi.battleReasonType = BattleReason.Battle_ForLadder;
            pi.m_iArrayTroop = roleinfo.m_iArrayTroop;
            pi.rankPoint = roleinfo.winPoint;
            UIManager.GetIns().ShowUI(GameUIType.Fight_StartPK, pi);
        }
        // The dialog closes even when no fight was started.
        CloseClick(null);
    }

    void LifeUpClick(GameObject go)
    {
        PVPRoleInfo pi = new PVPRoleInfo();
        if (this.roleinfo != null)
        {
            pi.nRoleId = roleinfo.nRoleId;
            pi.sName = roleinfo.sName;
            pi.nLevel = roleinfo.nLevel;
            pi.nLeadCard = roleinfo.nLeadCard;
            pi.nFightPower = roleinfo.nFightPower;
            pi.nSlotType = (short)roleinfo.nSlotType;
            pi.nIdx = roleinfo.rankNum;
            pi.m_iArrayTroop = roleinfo.m_iArrayTroop;
            pi.bFightable = true;
            // This button uses 2.
            pi.byFightableTimes = 2;
            pi.battleReasonType = BattleReason.Battle_ForLadder;
            pi.rankPoint = roleinfo.winPoint;
            UIManager.GetIns().ShowUI(GameUIType.Fight_StartPK, pi);
        }
        CloseClick(null);
    }

    void SpeedUpClick(GameObject go)
    {
        PVPRoleInfo pi = new PVPRoleInfo();
        if (this.roleinfo != null)
        {
            pi.nRoleId = roleinfo.nRoleId;
            pi.sName = roleinfo.sName;
            pi.nLevel = roleinfo.nLevel;
            pi.nLeadCard = roleinfo.nLeadCard;
            pi.nFightPower = roleinfo.nFightPower;
            pi.nSlotType = (short)roleinfo.nSlotType;
            pi.nIdx = roleinfo.rankNum;
            pi.bFightable = true;
            // This button uses 3.
            pi.byFightableTimes = 3;
            pi.battleReasonType = BattleReason.Battle_ForLadder;
            pi.m_iArrayTroop = roleinfo.m_iArrayTroop;
            pi.rankPoint = roleinfo.winPoint;
            UIManager.GetIns().ShowUI(GameUIType.Fight_StartPK, pi);
        }
        CloseClick(null);
    }
}
