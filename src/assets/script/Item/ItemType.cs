/*
 * Classifies items with implicit values from ItemType_Unknown at 0 to ItemType_TreasurePiece at 8,
 * so default(ItemType) equals ItemType_Unknown. Inserting a member shifts the values after it.
 */
namespace Assets.Script.Item
{
    public enum ItemType
    {
        ItemType_Unknown,
        ItemType_RolePiece,             //武将碎片
        ItemType_EquipPiece,            //装备碎片
        ItemType_Relive,                //复活道具
        ItemType_War,                   //兵符
        Like_UseProp,                   //战斗加攻生命速度
        ItemType_WarcraftPiece,         //战法碎片
        ItemType_Stone,                 //升阶涅槃材料
        ItemType_TreasurePiece,         //宝物碎片
    }
}
