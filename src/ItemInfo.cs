using UnityEngine;
using Assets.Script.Common;
using Assets.Script.Item.Model;
using Assets.Script.Item;

/// <summary>
/// 物品id和数量
/// </summary>
public class ItemInfo
{
    /// <summary>
    ///物品id
    /// </summary>
    private int id;

    /// <summary>
    ///数量
    /// </summary>
    private int count;

    /// <summary>
    /// 物品
    /// </summary>
    private BaseItem baseItem;
    /// <summary>
    /// 获得Id
    /// </summary>
    /// <returns></returns>
    public int getId()
    {
        return id;
    }

    /// <summary>
    /// 设置Id
    /// </summary>
    /// <param name="id"></param>
    public void setId(int id)
    {
        this.id = id;
    }

    /// <summary>
    ///  获得数量
    /// </summary>
    /// <returns></returns>
    public int getCount()
    {
        return count;
    }

    /// <summary>
    /// 设置数量
    /// </summary>
    /// <param name="nCount"></param>
    public void setCount(int nCount)
    {
        count = nCount;
    }

    /// <summary>
    /// 当前的数量和所需碎片数，如果当前数量大于或等于所需碎片数，表示可以合成，显示绿色，否则显示红色
    /// </summary>
    /// <returns></returns>
    public string GetCurrentNum()
    {
        // Red when count is below NeedPieceNum, green otherwise, so an exact match already shows
        // green. Example: 3 of 5 gives "[ff0000]3/5", 5 of 5 gives "[00ff00]5/5".
        string color = (this.getCount() < this.getItem().NeedPieceNum) ? "[ff0000]" : "[00ff00]";
        color += this.getCount() + "/" + this.getItem().NeedPieceNum;
        return color;
    }

    /// <summary>
    /// 判断是否可以合成
    /// </summary>
    /// <returns></returns>
    public bool GetProduceState()
    {
        // Uses the same comparison as the colour in GetCurrentNum, so the green text and this
        // result always agree.
        return this.getCount() >= this.getItem().NeedPieceNum;
    }
    /// <summary>
    /// 设置物品
    /// </summary>
    /// <param name="baseItem"></param>
    public void setItem(BaseItem baseItem)
    {
        this.baseItem = baseItem;
    }
    /// <summary>
    /// 获得物品
    /// </summary>
    /// <returns></returns>
    public BaseItem getItem()
    {
        return this.baseItem;
    }

    /// <summary>
    /// 取得物品类型
    /// </summary>
    /// <returns></returns>
    public ItemType getItemType()
    {
        // Without an item the type falls back to unknown instead of throwing.
        if (this.baseItem == null)
        {
            return ItemType.ItemType_Unknown;
        }
        else
        {
            return this.baseItem.itemType;
        }
    }


    public AwardType  getAwardType()
    {
        // Unlike getItemType, this reads baseItem without a null check, so setItem must be called
        // first.
        return ItemInfo.getAwardType(this.baseItem.itemType);
    }

    public static AwardType getAwardType(ItemType type)
    {
        // Relive cards and stones both map to the general Item category.
        switch (type)
        {
            case ItemType.ItemType_War: //战书
                return AwardType.Warcraft;    
            case ItemType.ItemType_Relive:   //复活卡
                return AwardType.Item;    
            case ItemType.ItemType_RolePiece: //角色碎片
                return AwardType.CardChip;    
            case ItemType.ItemType_EquipPiece://装备碎片
                return AwardType.EquipChip;    
            case ItemType.Like_UseProp:   //提升幸运值道具
                return AwardType.UsedProp;    
            case ItemType.ItemType_TreasurePiece:  //宝物碎片
                return AwardType.RwType_TreasurePiece;
            case ItemType.ItemType_Stone:   //宝石
                return AwardType.Item;    
        }

        // Any type not listed, including unknown, maps to Error.
        return AwardType.Error;
    }
}
