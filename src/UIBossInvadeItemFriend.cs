/*
 * Fills one friend row for a boss fight from a BIFriendAttackInfo: name, level, attack count, the
 * absolute HP value and the lead card's head icon. The outer background is hidden on every call. A
 * null record or an unknown lead card stops the filling early and leaves the remaining widgets as
 * they were.
 */
using Assets.Script.Friend;
using Assets.Script.Controls.NewUICode.Head;
using UnityEngine;

public class UIBossInvadeItemFriend : MonoBehaviour
{
	public GameObject m_GObjItemOutBg;

	public UILabel mLblFriendName;

	public UILabel mLblFriendLevel;

	public UILabel mLblFriendAttackCount;

	public UILabel mLblFriendAttackHp;

	public GameObject mFriendHead;

	public BIFriendAttackInfo mFriendAttackInfo;

	public void InitControls(BIFriendAttackInfo friendAttackInfo)
	{
		CommonToolScript.SetGameObjectActive(m_GObjItemOutBg, b: false);
		mFriendAttackInfo = friendAttackInfo;
		if (mFriendAttackInfo == null)
		{
			return;
		}
		mLblFriendName.text = mFriendAttackInfo.m_Name;
		mLblFriendLevel.text = mFriendAttackInfo.m_Level.ToString();
		mLblFriendAttackCount.text = mFriendAttackInfo.m_AttackCount.ToString();
		// The absolute value is shown, so a negative m_Hp appears without its sign.
		mLblFriendAttackHp.text = Mathf.Abs(mFriendAttackInfo.m_Hp).ToString();
		NewCardInfo card = NewCardManager.GetInst().GetCard(mFriendAttackInfo.m_LeadCard);
		if (card == null)
		{
			return;
		}
		HeadInfo cardHeadInfo = NewCardManager.GetInst().GetCardHeadInfo(card);
		mFriendHead.GetComponent<UIHead>().SetShowHead(cardHeadInfo);
	}

	private void OnDestroy()
	{
		mLblFriendName = null;
		mLblFriendLevel = null;
		mLblFriendAttackCount = null;
		mLblFriendAttackHp = null;
		mFriendHead = null;
		mFriendAttackInfo = null;
	}
}
