/*
 * Holds the widgets of one ranking-shop row, which Ranking.RefreshShop fills with name, cost,
 * remaining buys and icon.
 */
using UnityEngine;
using Assets.Script.Controls.NewUICode.Head;

public class ShopItem : MonoBehaviour
{
    private UIEquipment uep;
    public UILabel lbName;
    public UILabel lbNeedPoint;
    public GameObject btnExchange;
    //奖励物的等级
    public UILabel lbLev;
    public UIHead sp;
    public GameObject m_GObjGrade;
    //可以购买的次数
    public UILabel buyTimes;
}
