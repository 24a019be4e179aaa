/*
 * Runs the boss invasion home page. Each enable reads BossInvadeManager to refresh the boss-button
 * effect, the award-ready tip, the rank and the point total. The buttons open the invasion list on
 * its boss, award, rank or shop tab. A paged rules overlay is stepped through with a single button
 * whose sprite switches between next-page and OK, and m_iCurPageIndex carries the page between
 * openings. The back button's target comes from the manager's m_BossMainPanelBack, which OnDisable
 * resets to the home page.
 */
using Assets.Script.Common;
using SanGuo.Common;
using System;
using UnityEngine;

public class UIBossInvadeHomePage : UIPopupBase
{
	public GameObject m_GObjRules;

	public GameObject[] m_GObjRulesArray;

	/// <summary>
	/// Index of the visible rules page; CloseRulePanel advances it and resets it to 0 after the
	/// last page.
	/// </summary>
	private int m_iCurPageIndex;

	public GameObject m_GObjBtnCloseRulePanel;

	public UISprite m_SpriteBtnText;

	public GameObject mBtnBack;

	public GameObject mBtnAward;

	public GameObject mBtnAwardTips;

	public GameObject mBtnRank;

	public GameObject mBtnBoss;

	public GameObject mBtnChange;

	public GameObject mBtnRule;

	public GameObject mBtnAskHero;

	public UILabel mLblValue;

	public UILabel mLblRank;

	public GameObject mRuleObject;

	/// <summary>
	/// Rotating effect created once under the boss button's parent; after that it is only shown or
	/// hidden.
	/// </summary>
	private GameObject gObjEffect;

	private void Awake()
	{
		AddEventListener();
	}

	private void OnEnable()
	{
		ShowBossInvadeInfo();
	}

	private void OnDisable()
	{
		// Resetting on disable means any other back target stays in effect only until this page
		// closes.
		BossInvadeManager.GetInstance().m_BossMainPanelBack = GameUIType.HomePage;
	}

	private void AddEventListener()
	{
		UIEventListener.Get(m_GObjBtnCloseRulePanel).onClick = CloseRulePanel;
		UIEventListener.Get(mBtnBoss).onClick = OnClickBoss;
		UIEventListener.Get(mBtnAward).onClick = OnClickAward;
		UIEventListener.Get(mBtnRank).onClick = OnClickRank;
		UIEventListener.Get(mBtnChange).onClick = OnClickChange;
		UIEventListener.Get(mBtnBack).onClick = OnClickBack;
		UIEventListener.Get(mBtnAskHero).onClick = OnClickAskHero;
		UIEventListener.Get(mBtnRule).onClick = OnClickRule;
	}

	private void CloseRulePanel(GameObject go)
	{
		if (m_GObjRulesArray == null)
		{
			return;
		}
		// On the last page the button closes the overlay and rewinds to page 0. With 3 pages,
		// presses move from 0 to 1, then 1 to 2, then close.
		if (m_GObjRulesArray.Length - 1 == m_iCurPageIndex)
		{
			m_GObjRulesArray[m_iCurPageIndex].SetActive(value: false);
			m_iCurPageIndex = 0;
			CommonToolScript.SetGameObjectActive(m_GObjRules, b: false);
			return;
		}
		m_GObjRulesArray[m_iCurPageIndex].SetActive(value: false);
		m_iCurPageIndex++;
		// Reaching the last page switches the button sprite to the OK string.
		if (m_GObjRulesArray.Length - 1 == m_iCurPageIndex && null != m_SpriteBtnText)
		{
			m_SpriteBtnText.spriteName = UIHelper.GetString(ErrCodeEnum.OK);
		}
		m_GObjRulesArray[m_iCurPageIndex].SetActive(value: true);
	}

	private void OnClickBoss(GameObject go)
	{
		UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Boss);
	}

	private void OnClickAward(GameObject go)
	{
		UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Award);
	}

	private void OnClickRank(GameObject go)
	{
		UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Rank);
	}

	private void OnClickChange(GameObject go)
	{
		UIManager.GetIns().ShowUI(GameUIType.BossInvadeList, BIListType.Shop);
	}

	private void OnClickBack(GameObject go)
	{
		// When the stored target is the list itself, back goes to the home page instead.
		if (BossInvadeManager.GetInstance().m_BossMainPanelBack == GameUIType.BossInvadeList)
		{
			UIManager.GetIns().ShowUI(GameUIType.HomePage, null);
		}
		else
		{
			UIManager.GetIns().ShowUI(BossInvadeManager.GetInstance().m_BossMainPanelBack, null);
		}
	}

	private void OnClickAskHero(GameObject go)
	{
		UIManager.GetIns().ShowUI(GameUIType.AskCard, null);
	}

	private void OnClickRule(GameObject go)
	{
		// Opening sets the next-page sprite; CloseRulePanel swaps it for OK on the last page.
		if (null != m_SpriteBtnText)
		{
			m_SpriteBtnText.spriteName = UIHelper.GetString(ErrCodeEnum.NextPage);
		}
		if (m_GObjRulesArray != null)
		{
			CommonToolScript.SetGameObjectActive(m_GObjRules, b: true);
			for (int i = 0; i < m_GObjRulesArray.Length && i != m_iCurPageIndex; i++)
			{
				m_GObjRulesArray[m_iCurPageIndex].SetActive(value: false);
			}
			m_GObjRulesArray[m_iCurPageIndex].SetActive(value: true);
		}
	}

	private void ShowBossInvadeInfo()
	{
		CommonToolScript.SetGameObjectActive(m_GObjRules, b: false);
		// The effect shows only while at least one boss is counted. It is created on first need
		// and placed at the boss button's local position.
		if (BossInvadeManager.GetInstance().BossCount > 0)
		{
			if (null == gObjEffect)
			{
				gObjEffect = UIHelper.GetRotateEffect0(mBtnBoss.transform.parent.gameObject);
				gObjEffect.transform.localPosition = mBtnBoss.transform.localPosition;
			}
			else
			{
				gObjEffect.SetActive(value: true);
			}
		}
		else if (null != gObjEffect)
		{
			gObjEffect.SetActive(value: false);
		}
		CommonToolScript.SetGameObjectActive(mBtnAwardTips, BossInvadeManager.GetInstance().IsCanReceiveBossAward());
		if (BossInvadeManager.GetInstance().IsInBossRank())
		{
			mLblRank.text = BossInvadeManager.GetInstance().Rank.ToString();
		}
		else
		{
			mLblRank.text = UIHelper.GetString(ErrCodeEnum.NotInRanking);
		}
		// The point total passes through BigNumChangeToW before it is displayed.
		mLblValue.text = UIHelper.BigNumChangeToW(BossInvadeManager.GetInstance().BossPoint);
	}

	private void Destroy()
	{
		// Logs the cached effect's name, then destroys it immediately.
		if (null != gObjEffect)
		{
			UIDebug.LogError(gObjEffect.name);
			UnityEngine.Object.DestroyImmediate(gObjEffect);
		}
	}
}
