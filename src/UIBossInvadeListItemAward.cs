/*
 * Shows one boss-invade reward row. InitControls stores the award record, wires the receive and
 * detail buttons, fills the needed points, description and icon, and sets the receive button by
 * comparing the manager's BossPoint with the award's needed points. Receiving sends a
 * receive-reward request, removes the award from the manager, hides this row and repositions the
 * parent grid. Detail opens a popup for the award's first item.
 */
using UnityEngine;

public class UIBossInvadeListItemAward: MonoBehaviour
{
    public BIBossAwardInfo mAwardInfo;

    public UILabel mLblResState;
    public UILabel mLblNeedPoint;
    public UILabel mLblAwardDesc;
    public UISprite mSpIcon;
    public GameObject mBtnReceive;
    public GameObject mBtnDetail;

    public void InitControls(BIBossAwardInfo awardInfo)
    {
        mAwardInfo = awardInfo;
        // With a null award nothing is wired or filled, so the row keeps whatever it showed
        // before.
        if (mAwardInfo == null)
        {
            return;
        }
        UIEventListener.Get(mBtnReceive).onClick = OnChickReceive;

        SetReceiveState();
        mLblNeedPoint.text = awardInfo.m_NeedPoint.ToString();
        mLblAwardDesc.text = awardInfo.m_AwardDesc;
        UIHelper.SetHeadIconSprite(mSpIcon.gameObject, awardInfo.m_AwardImg);

        UIEventListener.Get(mBtnDetail).onClick = OnCliclDetail;
    }

    void OnChickReceive(GameObject go)
    {
        BossInvadeManager.GetInstance().RequestList(CardGame.Enums.GhostRequest.RequestType.RequestType_ReceiveReward, mAwardInfo.m_Id);        
        // The award is dropped from the manager right after the request is sent, without waiting
        // for a reply.
        BossInvadeManager.GetInstance().DelAwardInfo(mAwardInfo.m_Id);
        this.gameObject.SetActive(false);
        // The parent must carry a UIGrid. Without Reposition the hidden row would leave a gap in
        // the list.
        transform.parent.GetComponent<UIGrid>().Reposition();
    }

    void OnCliclDetail(GameObject go)
    {
        UIPopupErrorManager.GetInst().OpenAwardDetail(mAwardInfo.m_AwardID1, mAwardInfo.m_AwardNum1, (AwardType)mAwardInfo.m_AwardType1);
    }

    void SetReceiveState()
    {
        if (mAwardInfo.m_HasReceive == false)
        {
            // Meeting the points exactly counts: with BossPoint 100 and m_NeedPoint 100 the button
            // is enabled and the points shown white. With BossPoint 80 it is disabled and shown
            // red.
            if (BossInvadeManager.GetInstance().BossPoint >= mAwardInfo.m_NeedPoint)
            {
                UIHelper.SetBtnEnable(mBtnReceive, true);
                mBtnReceive.transform.FindChild("Label").GetComponent<UILabel>().text = "领   取";
                mLblNeedPoint.color = Color.white;
            }
            else
            {
                UIHelper.SetBtnEnable(mBtnReceive, false);
                mBtnReceive.transform.FindChild("Label").GetComponent<UILabel>().text = "讨伐点不足";
                mLblNeedPoint.color = Color.red;
            }
        }
        else
        {
            // For an already received award the button is disabled, and the need-point colour is
            // left as it was.
            UIHelper.SetBtnEnable(mBtnReceive, false);
            mBtnReceive.transform.FindChild("Label").GetComponent<UILabel>().text = "讨伐点不足";
        }
    }


}
