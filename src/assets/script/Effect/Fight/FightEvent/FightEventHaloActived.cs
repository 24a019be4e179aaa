/*
 * Decodes a halo-activation event from a binary stream: a round number, a one-byte count, then
 * that many role and skill ID pairs stored in two parallel lists.
 */
using System.IO;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;
using System.Collections.Generic;

namespace Assets.Script.Effect.Fight.FightEvent
{
    //{1被动技能光环生效1}{2光环数量2}{3(4,5)源卡牌Id,技能Id}

    public class FightEventHaloActived : FightEventData
    {
        //光环数量
        public int nHaloNumber;
        //武将ID
        public List<int> mRoleList = new List<int>();
        //技能ID
        public List<int> mSkillList = new List<int>();

        public FightEventHaloActived()
        {

        }

        public override void Deserialize(System.IO.BinaryReader br)
        {
            iRoundID = br.ReadInt32();//回合数
            // ReadByte limits the count to 0–255, and index i of mRoleList and mSkillList belongs
            // to the same pair.
            nHaloNumber = br.ReadByte();//光环数量
            for (int i = 0; i < nHaloNumber; i++)
            {
                int nRoleID = br.ReadInt32();//武将ID
                int nSkillID = br.ReadInt32();//技能ID
                mRoleList.Add(nRoleID);
                mSkillList.Add(nSkillID);
            }
        }
    }
}
