/*
 * Fills one PVP rival entry: SetEva colours the fight value and score by slot type, works out how
 * many attacks remain, and shows either the attack button or the already-hit mark.
 */
using CardGame.Enums;
using UnityEngine;

public class UIPVPRoleInfo : MonoBehaviour
{
	public Assets.Script.Controls.NewUICode.Head.UIHead spHead;
	public UILabel lbName;
	public UILabel lbLevel;
	public UILabel lbFightValue;
	public UILabel lbScore;
	public GameObject btnBattle;
	public GameObject lblState;
	public UILabel lbHitTimes;
	public GameObject spHitten;
	
	/// <summary>
	/// Both arrays are indexed by nSlotType. mAwardPoint has only four entries, so a type of 4
	/// uses its last entry.
	/// </summary>
	private string[] mColorStr = {"e47419","fef78d","65e738","2f960b","2f960b"};
	private int[]	 mAwardPoint = { 30, 20, 15,10};
	
	public void SetEva(PVPRoleInfo info)
	{
		int type = info.nSlotType;
		int time = info.byFightableTimes;
		bool bFight = info.bFightable;
		
		// Wraps the label's existing text in NGUI colour tags, indexing the colour array directly
		// by slot type.
		lbFightValue.text = "[" + mColorStr[type] + "]" + lbFightValue.text + "[-]";
		lbScore.text = "[" + mColorStr[type] + "]" + mAwardPoint[Mathf.Min(type, mAwardPoint.Length - 1)] + "[-]";
		// Only the super-strong slot allows two attacks; every other listed type, and any unlisted
		// one, allows one.
		int maxTime = 1;
		switch (type)
		{
			case (int)SlotType.SlotType_SuperStrong:
				maxTime = 2;
				break;
			case (int)SlotType.SlotType_Strong:
				maxTime = 1;
				break;
			case (int)SlotType.SlotType_General:
				maxTime = 1;
				break;
			case (int)SlotType.SlotType_Weak:
				maxTime = 1;
				break;
		}
		
		if (bFight)
		{
			lblState.gameObject.SetActive(false);
			// For example, a super-strong slot with one fight used gives maxTime 2, so the button
			// stays enabled and lbLevel shows 1.
			if (info.byFightableTimes >= maxTime)
			{
				UIHelper.SetBtnEnable(btnBattle, false, false);
			}
			else
			{
				UIHelper.SetBtnEnable(btnBattle, true, false);
			}
			lbLevel.gameObject.SetActive(true);
			lbLevel.text = (maxTime - time).ToString();
			btnBattle.SetActive(true);
		}
		else
		{
			btnBattle.SetActive(false);
			lbHitTimes.gameObject.SetActive(false);
			lbLevel.gameObject.SetActive(false);
			spHitten.SetActive(true);
		}
		
	}

    /// <summary>
    /// 给攻击按钮一个特殊的名字用于判断引导
    /// </summary>
    public void SetFightName()
    {
        btnBattle.name = "NewHandFight";
    }
    /// <summary>
    /// Turns the attack button back on whenever the entry is re-enabled with its collider off.
    /// </summary>
    private void OnEnable()
    {
        if (btnBattle.collider.enabled == false)
        {
            UIHelper.SetBtnEnable(btnBattle, true, true);
        }
    }

}
