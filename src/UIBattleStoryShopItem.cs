/*
 * Keeps references to one shop entry's widgets; each time the object is enabled, the exchange
 * button is switched back on through UIHelper.SetBtnEnable if its collider was left off.
 */
using Assets.Script.Common;
using Assets.Script.Controls.NewUICode.Head;
using Assets.Script.Item.Model;
using UnityEngine;

public class UIBattleStoryShopItem : MonoBehaviour {
	private UIEquipment uep;
	public UILabel lbJunGong;
	public UILabel lbNeedPoint;
	public GameObject btnExchange;
	public UILabel lbLev;
	public UIHead sp;
	public GameObject m_GObjGrade;//限制等级
	private void OnEnable()
	{
		if (btnExchange.collider.enabled == false)
		{
			UIHelper.SetBtnEnable(btnExchange, true, true);
		}
	}
    /// <summary>
    /// 新手引导用于购买特殊物品换name判断
    /// </summary>
    public void SetBtnName()
    {
        btnExchange.name = "NewHandChange";
    }

}
