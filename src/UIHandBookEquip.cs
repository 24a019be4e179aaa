using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The handbook's equipment tab (HandBookEquip) and treasure tab (HandBookTreasure, isTreasure):
/// one UIHandBookItemEquip under gridObj per equipment of the tab's kind in the equipment table.
/// </summary>
public class UIHandBookEquip : UIChildPopup
{
    public bool isTreasure;
    public GameObject gridObj;

    List<GameObject> items;
    List<EquipTemplateInfo> infos = new List<EquipTemplateInfo>();

    public override void LoadResource()
    {
        foreach (EquipTemplateInfo info in EquipManager.GetInst().AllEquipTemplateInfo.Values)
        {
            bool treasure = info.pos == EquipPosition.Treasure || info.pos == EquipPosition.TreasureNo;
            if (treasure == isTreasure)
            {
                infos.Add(info);
            }
        }
        infos.Sort(delegate(EquipTemplateInfo a, EquipTemplateInfo b) { return a.id.CompareTo(b.id); });

        InstantiateList(ref items, gridObj.transform, "NewUIPrefab/HandBookItemEquip", infos.Count);
    }

    /// <summary>The items are filled once the tab is first shown, so that their icon frames wake up before they are filled.</summary>
    public override void DoInitUILogic()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].GetComponent<UIHandBookItemEquip>().InitItem(infos[i]);
        }
        gridObj.GetComponent<UIGrid>().Reposition();
    }
}
