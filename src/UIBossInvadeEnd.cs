/*
 * Shows the result of one attack on an invading boss as a popup, then sends the player on to the
 * boss invasion list. SetParam takes the attack record and clamps its remaining HP at zero. It
 * then fills the damage, HP bar, soul, point, rank and next-award widgets and plays a win or lose
 * voice for the boss card. When the boss survived and its attack count is 1, it also sends a share
 * request. Tapping the background swaps the current-award panel for the next-award panel, and
 * OnEnable resets that swap. Confirm may chain up to two dialogs, each matched by its stored
 * index, before the list opens.
 */
using CardGame.Enums;
using SanGuo.Common;
using UnityEngine;

public class UIBossInvadeEnd : UIPopupBase
{
	public BIAttackBossInfo attackInfo;

	public GameObject mBtnClose;

	public GameObject mBtnConfirm;

	public UILabel mLblAttackHp;

	public UILabel mLblSurHp;

	public UILabel mLblAttackSoul;

	public UILabel mLblAttackPoint;

	public UILabel mLblRank;

	public GameObject m_GObjAwardInfo;

	public UILabel m_LabelHaveNoAward;

	public UILabel mLblNextAward;

	public UISprite m_SpriteIcon;

	public UILabel LabelNeedBossPoint;

	public GameObject mSpriteHp;

	public UITexture mBossImg;

	public GameObject m_GObjNowAwardInfo;

	public GameObject m_GObjNextAwardInfo;

	public GameObject m_GObjBackGround;

	/// <summary>
	/// Index returned by ShowClientError for the invite-friend dialog, so OnDialogSelect can ignore
	/// selections that belong to other dialogs.
	/// </summary>
	private int mDialogIndex;

	/// <summary>
	/// Index of the award-can-receive dialog; it is set by either OnClickConfirm or OnDialogSelect
	/// and checked by OnDialogSelect2.
	/// </summary>
	private int mDialogIndex2;

	private void Awake()
	{
		AddEventListener();
	}

	private void OnEnable()
	{
		// Each time the popup opens it starts on the current-award panel; OnClickNext is what
		// reveals the next-award panel.
		CommonToolScript.SetGameObjectActive(m_GObjNowAwardInfo, b: true);
		CommonToolScript.SetGameObjectActive(m_GObjNextAwardInfo, b: false);
		UIManager.GetIns().ShowMainInfoUI(b: false, b2: true);
	}

	public override void SetParam(object param)
	{
		base.SetParam(param);
		// The param must be a BIAttackBossInfo, because another type throws InvalidCastException.
		// A null param leaves attackInfo null, so ShowBossInfo throws on its first member access.
		attackInfo = (BIAttackBossInfo)param;
		ShowBossInfo();
		ShowPointAward();
	}

	private void AddEventListener()
	{
		UIEventListener.Get(m_GObjBackGround).onClick = OnClickNext;
		UIEventListener.Get(mBtnConfirm).onClick = OnClickConfirm;
	}

	private void OnClickNext(GameObject g)
	{
		CommonToolScript.SetGameObjectActive(m_GObjNowAwardInfo, b: false);
		CommonToolScript.SetGameObjectActive(m_GObjNextAwardInfo, b: true);
	}

	private void ShowBossInfo()
	{
		NewCardInfo card = NewCardManager.GetInst().GetCard(attackInfo.m_ExcelId);
		BIBossInitInfo bossInitInfo = BossInvadeManager.GetInstance().GetBossInitInfo(attackInfo.m_InitId);
		// A negative value is written back as 0, so the label and the later m_SurHp > 0 checks
		// here and in OnClickConfirm treat the boss as dead.
		attackInfo.m_SurHp = ((attackInfo.m_SurHp < 0) ? 0 : attackInfo.m_SurHp);
		mLblAttackHp.text = attackInfo.m_AttackHp.ToString();
		mLblSurHp.text = attackInfo.m_SurHp.ToString();
		// The fill is remaining HP over max HP, so 2500 of 10000 gives 0.25. The float casts keep
		// integer division from giving 0 for anything below max.
		mSpriteHp.GetComponent<UIFilledSprite>().fillAmount = (float)attackInfo.m_SurHp / (float)bossInitInfo.m_MaxHp;
		mLblAttackSoul.text = attackInfo.m_AttackSoul.ToString();
		mLblAttackPoint.text = attackInfo.m_AttackPoint.ToString();
		if (BossInvadeManager.GetInstance().IsInBossRank())
		{
			mLblRank.text = BossInvadeManager.GetInstance().Rank.ToString();
		}
		else
		{
			mLblRank.text = UIHelper.GetString(ErrCodeEnum.NotInRanking);
		}
		ShowBossImg(card);
		if (attackInfo.m_SurHp > 0)
		{
			BIBossInfo bossInfo = BossInvadeManager.GetInstance().GetBossInfo(attackInfo.m_BossId);
			if (bossInfo.m_AttackCount == 1)
			{
				// The share request goes out only when the boss survived and its attack count is
				// exactly 1.
				BossInvadeManager.GetInstance().RequestList(GhostRequest.RequestType.RequestType_ShareBoss, 0, attackInfo.m_BossId);
			}
		}
		BIBossAwardInfo nextAward = BossInvadeManager.GetInstance().GetNextAward();
		if (null != m_GObjAwardInfo)
		{
			m_GObjAwardInfo.SetActive(nextAward != null);
		}
		if (null != m_LabelHaveNoAward)
		{
			m_LabelHaveNoAward.gameObject.SetActive(nextAward == null);
		}
		if (nextAward != null)
		{
			mLblNextAward.text = nextAward.m_AwardDesc;
			if (null != m_SpriteIcon)
			{
				UIHelper.SetHeadIconSprite(m_SpriteIcon.gameObject, nextAward.m_AwardImg);
			}
			// Shows the points still needed: a need of 5000 with 3200 held shows 1800. Nothing
			// clamps the result, so holding more than the threshold shows a negative number.
			LabelNeedBossPoint.text = (nextAward.m_NeedPoint - BossInvadeManager.GetInstance().BossPoint).ToString();
		}
		else
		{
			LabelNeedBossPoint.text = "0";
		}
		if (card != null)
		{
			// The voice follows m_IsKill, not the clamped HP; nothing plays when the card lookup
			// returned null.
			if (attackInfo.m_IsKill)
			{
				MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam(card.m_nSoundId, AudioPlayer.RandomSoundType.EmBossWin));
			}
			else
			{
				MsgEventCenter.GetIns().BroadCastEvent(MsgEvent.UIMsg_PlayRandomSound, new MsgEventParam(card.m_nSoundId, AudioPlayer.RandomSoundType.EmBossLose));
			}
		}
	}

	private void ShowPointAward()
	{
	}

	private void OnClickConfirm(GameObject go)
	{
		// A dead boss goes straight to the list, while a living boss may raise one or two dialogs
		// first.
		if (attackInfo.m_SurHp > 0)
		{
			BIBossInfo bossInfo = BossInvadeManager.GetInstance().GetBossInfo(attackInfo.m_BossId);
			// The invite dialog appears only at attack count 1 with at least one friend. Its
			// handler then decides whether the award dialog follows.
			if (bossInfo.m_AttackCount == 1 && Assets.Script.Friend.FriendMgr.GetInst().GetFriendCount() > 0)
			{
				mDialogIndex = UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveInviteFriend, DialogType.Point, null);
				UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelect);
			}
			else if (BossInvadeManager.GetInstance().IsCanReceiveBossAward())
			{
				mDialogIndex2 = UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.BossAwardCanReceive, DialogType.AskAbout2, null);
				UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelect2);
			}
			else
			{
				UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, null);
			}
		}
		else
		{
			UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, null);
		}
	}

	private void OnDialogSelect(int index, SelectType selectType)
	{
		// The handler removes itself before acting, so it runs once per dialog. The selection type
		// is ignored, so either answer continues to the award check.
		if (mDialogIndex == index)
		{
			UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect);
			if (!BossInvadeManager.GetInstance().IsCanReceiveBossAward())
			{
				UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, null);
				return;
			}
			mDialogIndex2 = UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.BossAwardCanReceive, DialogType.AskAbout2, null);
			UIPopupErrorManager.GetInst().RegisterOnDialogSelect(OnDialogSelect2);
		}
	}

	private void OnDialogSelect2(int index, SelectType selectType)
	{
		if (mDialogIndex2 == index)
		{
			UIPopupErrorManager.GetInst().RemoveOnDialogSelect(OnDialogSelect2);
			// Enter opens the list on the award tab; any other choice opens it on the boss tab.
			if (selectType == SelectType.Enter)
			{
				UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Award);
			}
			else
			{
				UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Boss);
			}
		}
	}

	public void ShowBossImg(NewCardInfo cardInfo)
	{
		// The texture is left as it was when either the widget or the card is missing.
		if (mBossImg != null && cardInfo != null)
		{
			mBossImg.gameObject.SetActive(value: true);
			UIHelper.SetRoleTexture(mBossImg, cardInfo.mImageID);
		}
	}
}
