using System;
using System.IO;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight.FightEvent
{
    //{1大招生效1}{2目标个数(最多4个)4}
    //{(3,4,5)目标Id列表，Id0，Id1}
    //{6.....生效指令列表数量数量}

    public class FightEventSecretActived : FightEventData
    {
        public int nSkillId;			//技能ID
        public List<int> mTargetList = new List<int>();		//技能目标
        public List<int> mValueList = new List<int>();		//值列表
        public List<AttribAdjust> mAttAdjustList = new List<AttribAdjust>();
        public List<BuffEvent> mBuffEventList = new List<BuffEvent>();
        public FightEventSecretActived()
        {

        }

        /// <summary>
        /// The base fields are read first, before the skill ID, so the same bytes are consumed in
        /// the same order as the base layout.
        /// </summary>
        public override void Deserialize(System.IO.BinaryReader br)
        {
            base.Deserialize(br);
            nSkillId = br.ReadInt32();//技能ID

            int targets = br.ReadChar();//读取被施放的目标数
            // Every target in the count is read so the stream stays aligned for the values.
            for (int i = 0; i < targets; i++)
            {
                int nTargetId = br.ReadInt32();//目标卡牌id
                mTargetList.Add(nTargetId);
            }

            int values = br.ReadChar();//值的数量
            // Every value in the count is read so the stream stays aligned for the actives.
            for (int i = 0; i < values; i++)
            {
                int nValue = br.ReadInt32();
                mValueList.Add(nValue);
            }

            int actives = br.ReadChar();	//生效指令列表数量数量
            for (int i = 0; i < actives; i++)
            {
                // Each record has the same field order and widths as in FightEventManyBuf.
                BuffEvent buff = new BuffEvent();
                buff.nTargetId = br.ReadInt32();//上为者
                buff.nBuffId = br.ReadInt32();//上了哪一种buff
                buff.nBuffAction = (Byte)br.ReadChar();//buff行为类型（上buff，掉buff，改变属性值）
                buff.nValue = br.ReadInt32();//属性值修改值
                buff.nWho = br.ReadChar();//对战中燃烧、冰冻寒冷的时候就有这个参数
                buff.nSkillId = br.ReadInt32();//技能Id
                mBuffEventList.Add(buff);
            }
        }
    }
}
