/*
 * Decodes a multi-buff event from a binary stream: a round number, an add type kept in a private
 * field, then a counted list of BuffEvent records, each read field by field in a fixed order.
 */
using System;
using System.IO;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight.FightEvent
{
    public class FightEventManyBuf : FightEventData
    {
        public List<BuffEvent> mBuffEventList = new List<BuffEvent>();
        private int nAddType;
        public FightEventManyBuf()
        {

        }

        public override void Deserialize(System.IO.BinaryReader br)
        {
            iRoundID = br.ReadInt32();//回合数
            nAddType = br.ReadChar();//附加类型
            int count = br.ReadChar();//附加buf个数
            for (int i = 0; i < count; i++)
            {
                BuffEvent buff = new BuffEvent();
                buff.nTargetId = br.ReadInt32();//上为者
                buff.nBuffId = br.ReadInt32();//上了哪一种buff
                // The Byte cast keeps only the decoded character's low 8 bits, so a value of 300
                // would be stored as 44.
                buff.nBuffAction = (Byte)br.ReadChar();//buff行为类型（上buff，掉buff，改变属性值）
                buff.nValue = br.ReadInt32();//属性值修改值
                buff.nWho = br.ReadChar();//对战中燃烧、冰冻寒冷的时候就有这个参数
                buff.nSkillId = br.ReadInt32();//技能Id
                mBuffEventList.Add(buff);
            }
        }
    }
}
