/*
 * Shared behaviour for equipment list rows. It holds the common widgets and the current item,
 * registers the click handlers, and builds the icon once. Row clicks and checkbox clicks both end
 * in ClickSelect, which reports the item's rid and checkbox state to the single handler set by
 * RegisterClickSelect. All lock display goes through SetCheckLock, where a stored mIsLock always
 * wins. ShowItem, SetSelectIsFull and SetShowPosition each decide the lock for their own list
 * mode.
 */
using SanGuo.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipItemBase : MonoBehaviour
{

    /// <summary>
    /// The flag is the checkbox state after the click has toggled it.
    /// </summary>
    public delegate void Deleg_ClickSelect(long rId, bool isCheck);
    #region 控件
    public GameObject btnStrengh;
    public GameObject iconParent;
    public UILabel labEquipOn;
    /// <summary>
    /// 当前装备ID
    /// </summary>
    public int currEquipRID;
    protected GameObject iconObj;
    #endregion

    #region checkBox
    public UICheckbox scrCheck;
    public GameObject objCheck;
    public GameObject objLock;
    public UILabel labLock;
    #endregion

    /// <summary>
    /// currEquipInfo starts as an empty instance, so it is not null before a subclass fills it.
    /// </summary>
    protected NewCardInstanceInfo currEquipInfo = new NewCardInstanceInfo();

    protected void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnClickThis;
        UIEventListener.Get(scrCheck.gameObject).onClick += ClickSelect;
        UIEventListener.Get(btnStrengh).onClick += ClickStrengh;

    }
    /// <summary>
    /// 设置装备图标
    /// </summary>
    protected void InitIcon()
    {
    
        // The icon is created only once per row and reused. Later calls only refresh its contents.
        if(iconObj==null)
        {
            iconObj = UIHelper.GetEquipKuang(iconParent);
            iconObj.SetActive(true);
            iconObj.transform.localPosition = Vector3.zero;
            iconObj.transform.localScale = Vector3.one;
            // If the "Default" child is missing, FindChild returns null and the exception is
            // swallowed, so icon setup goes on.
            try
            {
                iconParent.transform.FindChild("Default").gameObject.SetActive(false);
            }
            catch
            { }
        }
        
        // Unity object truthiness makes this false when no lock label is assigned.
        if (labLock)
        {
            labLock.text = string.Empty;
        }
        iconObj.GetComponent<UIEquipment>().InitEquipIconLv(currEquipInfo, false,true);
    }
    /// <summary>
    /// 强化
    /// </summary>
    /// <param name="obj"></param>
    private void ClickStrengh(GameObject obj)
    {
        if (currEquipInfo.equipTemplate.pos == EquipPosition.Treasure)
        {
            UIManager.GetIns().ShowUI(GameUIType.TreasureStrength, currEquipInfo);
        }
        else
        {
            UIManager.GetIns().ShowUI(GameUIType.EquipStrength, currEquipInfo);
        }
    }
    event Deleg_ClickSelect Event_ClickSelect;
    public void RegisterClickSelect(Deleg_ClickSelect deleg_ClickSelect)
    {
        // Plain assignment replaces any earlier handler, so only one listener gets the selection.
        this.Event_ClickSelect = deleg_ClickSelect;
    }
    /// <summary>
    /// 选择
    /// </summary>
    /// <param name="obj"></param>
    private void ClickSelect(GameObject obj)
    {
        // Nothing is reported until a handler has been registered.
        if (Event_ClickSelect != null && currEquipInfo != null)
        {
            Event_ClickSelect(currEquipInfo.rid, scrCheck.isChecked);
        }
    }
    void OnClickThis(GameObject go)
    {
        // A hidden checkbox means the row is locked, so a click on a locked row does nothing.
        if (!scrCheck.gameObject.activeInHierarchy)
        {
            return;
        }
        // The row is toggled by hand and then reported through the same path as a direct checkbox
        // click.
        scrCheck.isChecked = !scrCheck.isChecked;
        ClickSelect(null);
    }

    /// <summary>
    /// 根据锁状态设置条目
    /// </summary>
    /// <param name="isLock"></param>
    public void SetCheckLock(bool isLock)
    {
        objLock.SetActive(isLock);
        scrCheck.gameObject.SetActive(!isLock);
        // mIsLock overrides the argument: SetCheckLock(false) still shows the lock for an item
        // marked locked.
        if (currEquipInfo.mIsLock)
        {
            objLock.SetActive(true);
            scrCheck.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置选择状态
    /// </summary>
    /// <param name="isCheck"></param>
    private void SetCheckState(bool isCheck)
    {
        objCheck.SetActive(isCheck);
    }
    /// <summary>
    /// 设置手动选的状态
    /// </summary>
    /// <param name="isChecked"></param>
    public void SetCheckSelect(bool isChecked)
    {
        // Unlocking first lets the check show, unless mIsLock keeps the row locked.
        SetCheckLock(false);
        scrCheck.isChecked = isChecked;
    }
    /// <summary>
    /// 重置选择信息
    /// </summary>
    public void ClearCheckInfo()
    {
        // Only the data flags are reset here. The widgets stay as they are until SetCheckLock or
        // ShowItem runs again.
        currEquipInfo.mIsSelect = false;
        currEquipInfo.mIsLock = false;
    }
    /// <summary>
    /// 上阵是否已满时调用
    /// </summary>
    /// <param name="isFull">是否已满</param>
    /// <param name="selectList">选择列表</param>
    public void SetSelectIsFull(bool isFull, IDictionary<long, NewCardInstanceInfo> selectList)
    {
        if (currEquipInfo == null)
        {
            return;
        }
        // Items already in the selection stay unlocked when the list is full, so they can still be
        // unchecked. For example, with isFull true and this rid selected, isFulLock is false.
        bool isNotInSelect = !selectList.ContainsKey(currEquipInfo.rid);
        //是否上满，并没有被选择
        bool isFulLock = isFull && isNotInSelect;
        SetCheckLock(isFulLock);
    }
    /// <summary>
    /// 设置位置，不相同锁定
    /// </summary>
    /// <param name="position"></param>
    public void SetShowPosition(EquipPosition position)
    {
        // The row locks when the item belongs to a different equipment slot than the one shown.
        SetCheckLock(position != currEquipInfo.equipTemplate.pos);
    }
    /// <summary>
    /// 设置锁状态
    /// </summary>
    /// <param name="isLock"></param>
    private void SetLockState(bool isLock, ErrCodeEnum err = ErrCodeEnum.NULL)
    {
        // Storing mIsLock makes the lock stick through later SetCheckLock(false) calls until
        // ClearCheckInfo runs.
        currEquipInfo.mIsLock = isLock;
        SetCheckLock(isLock);
        // A message appears only for a lock with a real error code, and it replaces the wearer
        // label.
        if (isLock && labLock && err != ErrCodeEnum.NULL)
        {
            labLock.text = UIHelper.GetString(err);
            labEquipOn.gameObject.SetActive(false);
        }
        else if (labLock)
        {
            labLock.text = string.Empty;
        }
    }
    /// <summary>
    /// 根据不同状态显示条目--->
    ///  出售页，锁已装备的装备
    ///  熔炼页，锁已装备，以及未消耗且未精炼的装备
    /// </summary>
    /// <param name="type"></param>
    public void ShowItem(EquipBagType type)
    {
        bool isLock = false;
        ErrCodeEnum err = ErrCodeEnum.NULL;
        switch (type)
        {
            case EquipBagType.Sell:
            case EquipBagType.Stove:
                // The sell and stove lists lock worn items without a message.
                isLock = currEquipInfo.IsEquipOn;
                SetLockState(isLock, err);
                break;
            case EquipBagType.Smelt:
                if (currEquipInfo.IsEquipOn)
                {
                    isLock = true;
                }
                else if (currEquipInfo.cost == 0 && currEquipInfo.refineLevel == 0)
                {
                    isLock = true;
                    err = ErrCodeEnum.CantStove;
                }
                SetLockState(isLock, err);
                
                break;
            case EquipBagType.Strength:
                // Any nonzero index, meaning the item is worn, locks the row without a message.
                SetLockState(currEquipInfo.index != 0);
                break;
            // None and other types leave the current lock state unchanged.
            default:
                break;
        }
    }


}
