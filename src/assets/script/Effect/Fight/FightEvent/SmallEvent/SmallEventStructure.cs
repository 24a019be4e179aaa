using System;
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight.FightEvent.SmallEvent
{
    public class AttribAdjust//卡牌属性值变化信息
    {
        public int nCardId;				//卡牌ID
        public int nHp;					//每卡Hp
        public int nMaxHp;				//每卡最大Hp
        public int nMp;					//每卡Mp
        public int nMaxMp;				//每卡最大Mp
        public int nSpeed;              //速度
        public Byte byAngerMpCost;				//大招消耗值
    }

    /// <summary>
    /// A single buff change. The same layout is read by both the bulk-buff and ultimate-skill
    /// events.
    /// </summary>
    public class BuffEvent//Buff生效信息（Buff增加、删除，3状态属性变化）
    {
        public int nTargetId;			//上为者	
        public int nBuffId;				//上了哪一种buff
        /// <summary>
        /// Set from a byte cast, so this is always 0–255 when it is read from the stream.
        /// </summary>
        public int nBuffAction;			//buff行为类型（上buff，掉buff，改变属性值）
        public int nValue;				//属性值修改值
        public int nWho;                //对战中燃烧、冰冻寒冷的时候就有这个参数
        public int nSkillId;			//技能Id
    }

    /// <summary>
    /// One drop entry. Drop events sort these entries by mDropType.
    /// </summary>
    public class DropItemSub//战斗中的掉落单元
    {
        public int mDropType;                            //掉落类型
        public int mDropId;                              //类型id
        public int mDropValue;                           //掉落值
    }

    public class SkillEvent		//技能信息
    {
        public int nTargetId;		//技能目标
        public int nSkillId;		//技能ID
        public List<int> nValueList = new List<int>();			//值列表
    }
}
