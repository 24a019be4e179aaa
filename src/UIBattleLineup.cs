/**
 * 描述：讨伐好友战斗结果阵容信息显示
 * **/
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a friend's lineup. SetParam sends the friend-info request, and the reply arrives as the
/// UIMsg_ReceiveFriendInfo event, whose handler fills the name, the fight power and the hero slots.
/// </summary>
public class UIBattleLineup : UIPopupBase 
{
    private int mRoleID = 0;
    private BIFriendInfo mFriendInfo = null;
    public UILabel mLblPalyerName;
    public UILabel mLblBattlePoint;
    public List<GameObject> heroList = new List<GameObject>();//展示模型底座的列表

    public GameObject mBtnEnter;
    void Awake()
    {
        if(mBtnEnter != null)
        UIEventListener.Get(mBtnEnter).onClick = OnClickEnter;
        // Registered in Awake and removed in OnDestroy, so the handler stays live while the popup
        // is hidden.
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_ReceiveFriendInfo, OnReceiveFriendInfo);
    }
    void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_ReceiveFriendInfo, OnReceiveFriendInfo);
    }
    void OnEnable()
    {
        UIManager.GetIns().ShowMainInfoUI(false, true);
        UIManager.GetIns().ShowMainBtnBar(false);
    }
    public override void SetParam(object param)
    {
        base.SetParam(param);
        // The parameter must convert to an int role id. The result comes back only through the
        // event handler.
        mRoleID = System.Convert.ToInt32(param);
        BossInvadeManager.GetInstance().RequestList(CardGame.Enums.GhostRequest.RequestType.RequestType_FriendInfo, mRoleID, string.Empty);
    }
    private void OnClickEnter(GameObject go)
    {
        BackPreUI();
    }
    private void OnReceiveFriendInfo(MsgEventParam parma)
    {
        mFriendInfo = (BIFriendInfo)parma.objParam;
        // A null payload returns early and leaves the previous contents on screen.
        if (mFriendInfo == null)
        {
            return;
        }
        mLblPalyerName.text = mFriendInfo.m_Name;
        mLblBattlePoint.text = mFriendInfo.m_FightPower.ToString();
        BICardInfo biC = null;
        GameObject item = null;
        NewCardInfo card=null;

        // Slots are filled in card order, so heroList needs at least as many entries as the card
        // list.
        for (int i = mFriendInfo.m_CardList.Count, j = 0; j < i; j++)//将武将的卡牌状态取出防止阵亡卡出现
        {
            biC = mFriendInfo.m_CardList[j];
            item = heroList[j];
            if (biC == null || item == null)
            {
                continue;
            }
            card=NewCardManager.GetInst().GetCard(biC.m_CardID);
            // An unknown card id ends the whole loop, so the remaining slots keep whatever they
            // showed before.
            if(card==null)
                return;
            // Each slot needs direct child objects with exactly these names, each carrying a
            // UILabel.
            item.transform.FindChild("lblAttack").GetComponent<UILabel>().text = biC.m_Attack.ToString();
            item.transform.FindChild("LblHp").GetComponent<UILabel>().text = biC.m_Hp.ToString();
            item.transform.FindChild("LblSpeed").GetComponent<UILabel>().text = biC.m_Speed.ToString();
            item.transform.FindChild("LblName").GetComponent<UILabel>().text = card.mCardName;
            item.transform.FindChild("LblLevel").GetComponent<UILabel>().text = biC.m_Level.ToString();
            GameObject headImg = item.transform.FindChild("HeroImg").gameObject;
            headImg.GetComponent<Assets.Script.Controls.NewUICode.Head.UIHead>().SetShowHead(NewCardManager.GetInst().GetCardHeadInfo(card));
        }
    }
}
