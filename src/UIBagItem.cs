using UnityEngine;
using Assets.Script.Item;
using Assets.Script.Item.Model;
using Assets.Script.Controls.NewUICode.Head;

/// <summary>
/// One item of the item bag (view Bag_Items), filled by UIItemBag's InitControls message: its
/// picture, name, count and description. A click on the picture shows the item's details; the use
/// button, shown for the props ItemTable marks usable (useType 1), uses one through ItemManager.
/// </summary>
public class UIBagItem : MonoBehaviour
{
    public UIHead mHead;
    public UILabel mLblName;
    public UILabel mLblCount;
    public UILabel mLblDesc;
    public GameObject mBtnUse;

    private ItemInfo m_ItemInfo;

    void Awake()
    {
        UIEventListener.Get(mBtnUse).onClick = OnClickUse;
    }

    public void InitControls(ItemInfo item)
    {
        m_ItemInfo = item;
        BaseItem baseItem = item.getItem();
        mHead.Clear();
        mHead.SetShowItem(baseItem.nImage);
        mHead.GetItemInfo(baseItem);
        mHead.UserData.bData = true;
        mLblName.text = baseItem.name;
        mLblCount.text = item.getCount().ToString();
        mLblDesc.text = baseItem.sDes;
        mBtnUse.SetActive(baseItem.nUseType == 1);
    }

    void OnClickUse(GameObject go)
    {
        ItemManager.getInstance().UseItemLogic(m_ItemInfo);
    }
}
