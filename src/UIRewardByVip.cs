/*
 * Fills the VIP reward rows once in Awake. Row i is labelled as level i + 1, shows a fixed button
 * label, and lists the awards VipManager holds under key i. SetUI is registered for
 * UIMsg_Reward_30 from Awake until OnDestroy and is also called on each enable.
 */
using UnityEngine;
using CardGame.Enums;
using System.Collections.Generic;

public class UIRewardByVip : UIChildPopup
{
    public UIGrid uiGrid;
    public GameObject[] allItems;

    private List<GameObject> allBtns = new List<GameObject>();
    private RewardNumInfoRequest info = new RewardNumInfoRequest();

    void Awake()
    {
        InitParam();
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_Reward_30, SetUI);
    }
    void OnDestroy()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_Reward_30, SetUI);
    }
    void OnEnable()
    {
        base.OnEnable();

        SetUI(null);
    }
    void InitParam()
    {
        // Left unsorted so the grid keeps the order of allItems.
        uiGrid.sorted = false;
        UIRewardByMonthItem item = null;
        Dictionary<int, VipInfo> dic = VipManager.GetInstance().MVipInfoList;
        for (int i = 0; i < allItems.Length; i++)
        {
            item = allItems[i].GetComponent<UIRewardByMonthItem>();
            int currDay = i + 1;
            item.currDay = currDay;
            item.name = "RewardVip_" + currDay;
            item.labDay.text = "VIP第" + currDay + "级";
            item.m_LabelBtnText.text = SetGetBtnState(i);
            allBtns.Add(item.btnGet);
            // Adds the handler with += rather than replacing any handler already set.
            UIEventListener.Get(item.btnGet).onClick += SendDayToServer;
            // A missing key or bad award data for one level is logged, and the loop goes on to the
            // next row.
            try
            {
                UIHelper.SetDialogAward(item.objList, dic[i].AwardInfos, 110, 1f, AwardStyle.None, null, false);
            }
            catch (System.Exception)
            {
                UIDebug.LogWarning("奖励数据错误,ID=" + i);
            }
        }
    }
    string SetGetBtnState(int vipLevel)
    {
        // Returns the same label for every level; the argument is not read.
        string strBtnState = string.Empty;

        strBtnState = "已领取";

        return strBtnState;
    }
    void SendDayToServer(GameObject obj)
    {
    }
    void SetUI(MsgEventParam param)
    {
    }
}
