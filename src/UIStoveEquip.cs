/*
 * Lists, for each stove quality, how many unworn equipment pieces the bag can melt, and sends the
 * chosen quality's pieces to the stove. SetParam and every bag-change message both run Refresh.
 * Refresh sorts the bag once per quality, keeps the unworn pieces, updates each StoveEquipItem and
 * stores the selected quality's pieces in m_ListSelect. Clicking a quality item changes m_iSelect
 * and refreshes. The start button sends the stored pieces' rids, and the counts update when a
 * bag-change message arrives.
 */
using System.Collections.Generic;
using Assets.Script.Bag;
using SanGuo.Common;
using UnityEngine;

/// <summary>
/// 装备熔炉 (GameUIType.StoveEquip, opened by DressUI's refine button and the bag-full dialog): one
/// StoveEquipItem for each quality the stove takes (B, A, S) with the count of the pieces it can melt
/// (NewBagManager.EquipSortStove, none worn); the chosen quality's pieces melt
/// (StoveEquipManager.RequestEquipStove).
/// </summary>
public class UIStoveEquip : UIPopupBase
{
    public GameObject m_GObjBackBtn;
    public GameObject m_GObjStartStove;
    /// <summary>The qualities B, A and S, in that order.</summary>
    public List<StoveEquipItem> m_ListStoveItem = new List<StoveEquipItem>();

    /// <summary>
    /// Index i of this array goes with m_ListStoveItem[i], so the inspector list must be ordered
    /// the same way.
    /// </summary>
    private static readonly E_CardReliveMax[] m_Qualities = { E_CardReliveMax.B, E_CardReliveMax.A, E_CardReliveMax.S };
    /// <summary>
    /// Starts at 0, so quality B is selected until another item is clicked.
    /// </summary>
    private int m_iSelect = 0;
    private List<NewCardInstanceInfo> m_ListSelect = new List<NewCardInstanceInfo>();

    void Awake()
    {
        UIEventListener.Get(m_GObjBackBtn).onClick = OnClickBack;
        UIEventListener.Get(m_GObjStartStove).onClick = OnClickStove;
        foreach (StoveEquipItem item in m_ListStoveItem)
        {
            UIEventListener.Get(item.gameObject).onClick = OnClickQuality;
        }
    }

    void OnEnable()
    {
        MsgEventCenter.GetIns().RegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
    }

    protected override void OnDisable()
    {
        MsgEventCenter.GetIns().UnRegisterEvent(MsgEvent.UIMsg_BagItemsChange, OnBagChange);
        EquipManager.GetInst().m_bShowBackBtnInStovePanel = false;
    }

    public override void SetParam(object param)
    {
        base.SetParam(param);
        m_GObjBackBtn.SetActive(EquipManager.GetInst().m_bShowBackBtnInStovePanel);
        Refresh();
    }

    private void OnBagChange(MsgEventParam param)
    {
        Refresh();
    }

    /// <summary>The pieces of a quality the stove melts.</summary>
    private List<NewCardInstanceInfo> GetStovePieces(E_CardReliveMax quality)
    {
        NewBagManager.getInstance().EquipSortStove(quality, null, false);
        // FindAll copies the unworn entries into a new list, so the result is not the manager's
        // shared SortNotTreasureList itself.
        return NewBagManager.getInstance().SortNotTreasureList.FindAll(info => !info.IsEquipOn);
    }

    private void Refresh()
    {
        for (int i = 0; i < m_ListStoveItem.Count && i < m_Qualities.Length; i++)
        {
            List<NewCardInstanceInfo> pieces = GetStovePieces(m_Qualities[i]);
            m_ListStoveItem[i].SetCount(pieces.Count);
            m_ListStoveItem[i].IsEnough(pieces.Count > 0);
            m_ListStoveItem[i].IsSelected(i == m_iSelect);
            if (i == m_iSelect)
            {
                m_ListSelect = pieces;
            }
        }
        // Example: with 3, 0 and 1 pieces for B, A and S and A selected, m_ListSelect is empty and
        // the button is disabled.
        UIHelper.SetBtnEnable(m_GObjStartStove, m_ListSelect.Count > 0);
    }

    private void OnClickQuality(GameObject sender)
    {
        m_iSelect = m_ListStoveItem.IndexOf(sender.GetComponent<StoveEquipItem>());
        Refresh();
    }

    private void OnClickStove(GameObject sender)
    {
        if (m_ListSelect.Count == 0)
        {
            UIPopupErrorManager.GetInst().ShowClientError(ErrCodeEnum.HaveNotSelectEquip, DialogType.Error);
            return;
        }
        StoveEquipManager.GetInst().RequestEquipStove(m_ListSelect.ConvertAll(info => info.rid).ToArray());
    }

    private void OnClickBack(GameObject sender)
    {
        BackPreUI();
    }
}
