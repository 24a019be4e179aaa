/*
 * Shows one row of the reward list. UIReward calls InitContent with a reward and its state, and
 * InitContent fills the texts and shows either the claim flag or the in-progress flag. It also
 * picks a frame sprite from the reward id and, when the head icon was set, lets the icon open an
 * item detail popup.
 */
using UnityEngine;
using CardGame;
using System;
using Assets.Script.Item;

public class UIRewardItem : MonoBehaviour
{
    public UILabel mLbName;
    public UILabel mLbDesc;
    public UILabel mLbProgress;
    public UISprite mSpIcon;
    public GameObject mGoDoingFlag;
    public GameObject mGoFinishFlag;
	public UISprite kuang;

    RewardManager.GameRewardInfo mInfo;

    void OnEnable()
    {
       
    }

    void OnClickHead(GameObject obj)
    {
        int itemId;
        // Ids that do not parse, such as comma lists, open nothing.
        if (!int.TryParse(mInfo.m_nRewardItemId, out itemId))
            return;
        UIPopupErrorManager.GetInst().OpenAwardDetail(itemId, mInfo.m_nRewardItemNum, (AwardType)mInfo.m_GiftType);
	}
	
	
    public void InitContent(RewardManager.GameRewardInfo rewardInfo,RewardState rt)
    {
        mInfo = rewardInfo;
        mLbName.text = rewardInfo.m_szDesc;
        mLbDesc.text = rewardInfo.m_szConditionDesc;
        mLbProgress.text = rewardInfo.m_nCurProgress + "/" + rewardInfo.m_nTotalProgress;
        if (rt == RewardState.Finish)
        {
            mGoFinishFlag.SetActive(true);
            mGoDoingFlag.SetActive(false);
        }
        else
        {
            mGoDoingFlag.SetActive(true);
            mGoFinishFlag.SetActive(false);
        }
        // Ids containing a comma skip the frame; a null or non-numeric id throws and is logged
        // here instead of stopping the row fill.
        try
        {
            //设置框

            if (!rewardInfo.m_nRewardItemId.Contains(","))
            {
                int ret = int.Parse(rewardInfo.m_nRewardItemId);

                SetKuang(ret);
            } 
        }
        catch (Exception ex)
        {
            UIDebug.LogError("该奖励没有m_nRewardItemId----->" + ex.ToString());
        }
        // The click handler is attached only when the head icon was set, and = keeps it to one
        // handler.
        bool ret2 = UIHelper.SetHeadIconSprite(mSpIcon.gameObject, rewardInfo.m_nHeadId);
        
       if (ret2)
        {
           UIEventListener.Get(mSpIcon.gameObject).onClick = OnClickHead;
        }
    }

	/// <summary>
	/// The digit count of the id picks the rule: 0, 1004 and 1005 get fixed sprite names; 7 digits
	/// starting with 1 (e.g. 1234567 / 1000000 = 1) use the card's quality frame, and 7 digits
	/// starting with 4 a fixed sprite; 8 digits starting with 1 use the star frame of the item
	/// template's card. Any other id keeps the row's previous sprite.
	/// </summary>
	void SetKuang(int rewardId)
	{
		int start = rewardId.ToString().ToCharArray().Length;

		if (start == 1)
		{
			if (rewardId == 0)
				kuang.spriteName = "道具框";
		}
		else if (start == 4)
		{
			if (rewardId == 1004)
				kuang.spriteName = "头像显示框蓝";
			else if (rewardId == 1005)
				kuang.spriteName = "头像显示框紫";
		}
		else if (start == 7)
		{
			int def = rewardId / 1000000;
			if (def == 1)
			{
				var cd = NewCardManager.GetInst().GetCard(rewardId);
				var head = NewCardManager.GetInst().GetCardHeadInfo(cd);

				kuang.spriteName = UIHelper.SetHeadFrameSprite((E_CardReliveMax)head.ICardQuality);
			}
			else if (def == 4)
			{
			   kuang.spriteName = "道具框";
			}
		}
		else if (start == 8)
		{
			int def = rewardId / 10000000;
			if (def == 1)
			{
				var temp = rewardId / 10;
				var bi = ItemManager.getInstance().getItemTemplate(rewardId);
				kuang.spriteName = UIHelper.SetHeadFrameSprite((E_CardReliveMax)UIHelper.GetCardStarMax(bi.cardId));
			}
			
		}
	}
	
}
