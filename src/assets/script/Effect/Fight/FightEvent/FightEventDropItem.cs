/*
 * Decodes a drop event from a binary stream: source and target IDs, a who value, then a counted
 * list of drop entries, which is finally sorted by drop type while keeping stream order within one
 * type.
 */
using System.IO;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Script.Effect.Fight.FightEvent
{
    public class FightEventDropItem : FightEventData//战斗中的掉落（掉血、掉蓝）
    {
        public List<DropItemSub> mItemList = new List<DropItemSub>();
        public int nWho;
        public FightEventDropItem()
        {

        }

        public override void Deserialize(System.IO.BinaryReader br)
        {
            iSourcePlayerID = br.ReadInt32();//伤害来源
            iTargetPlayerID = br.ReadInt32();//目标者
            nWho = br.ReadChar();//掉落对象
            // A zero count leaves mItemList empty; each entry reads one character and then two
            // 32-bit integers.
            int count = br.ReadChar();//掉落类型数量
            for (int i = 0; i < count; i++)
            {
                DropItemSub sub = new DropItemSub();
                sub.mDropType = br.ReadChar();//掉落类型
                sub.mDropId = br.ReadInt32();//类型id号
                sub.mDropValue = br.ReadInt32();//掉落值
                mItemList.Add(sub);
            }
            //排序
            mItemList = mItemList.OrderBy(s => s.mDropType).ToList();
        }
    }
}
