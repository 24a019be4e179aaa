/*
 * Reads a skill attack. After the shared header come a target id, a skill id, then a one-character
 * count and that many Int32 values, which are appended to the skill event's value list.
 */
using System.IO;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightEvent
{
    public class FightEventAttackSkill : FightEventData
    {
        public SkillEvent mSkillEvent = new SkillEvent();

		public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);

            mSkillEvent.nTargetId = br.ReadInt32();            
            mSkillEvent.nSkillId = br.ReadInt32();
            byte nCount = (byte)br.ReadChar();
            for (int i = 0; i < nCount; ++i)
            {
                mSkillEvent.nValueList.Add(br.ReadInt32());
            }
        }
    }
}
