/*
 * Fills one ranking row from a rank record. Name, level, boss points and rank go straight to
 * labels. The lead card id is then looked up to build the head shown by the UIHead on mPlayerHead.
 */
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Friend;
using UnityEngine;


public class UIBossInvadeListItemRank : MonoBehaviour
{
    BIRankInfo mRankInfo;
    public UILabel mLblPlayerName;
    public UILabel mLblPlayerLevel;
    public UILabel mLblPlayerBossPoint;
    public UILabel mLblPlayerRank;
    public GameObject mPlayerHead;    

    public void InitControls(BIRankInfo rankInfo)
    {
        mRankInfo = rankInfo;
        // A null record leaves every label untouched.
        if (mRankInfo == null)
        {
            return;
        }

        mLblPlayerName.text = mRankInfo.m_Name;
        mLblPlayerLevel.text = mRankInfo.m_Level.ToString();
        mLblPlayerBossPoint.text = mRankInfo.m_BossPoint.ToString();
        mLblPlayerRank.text = mRankInfo.m_Rank.ToString();
        NewCardInfo cardInfo = NewCardManager.GetInst().GetCard(mRankInfo.m_LeadCard);

        // An unknown lead card leaves the head as it was, while the labels are already filled.
        if(cardInfo == null)
            return;
        HeadInfo headInfo = NewCardManager.GetInst().GetCardHeadInfo(cardInfo);
        mPlayerHead.GetComponent<UIHead>().SetShowHead(headInfo);        


    }


}
