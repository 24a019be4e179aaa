using System;
using System.IO;
using System.Collections.Generic;
using Assets.Script.Effect.Fight.FightEvent;

namespace Assets.Script.Effect.Fight.FightEvent
{
    /// <summary>
    /// Leader skill activation followed by an int-counted list of affected card ids.
    /// </summary>
    public class FightEventCheifActived : FightEventData
    {
        public int nSkillId;
        public bool bIsSelf = false;
        public int nCardId = 0;
        public List<int> nCardList = new List<int>();

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);

            nSkillId = br.ReadInt32();
            bIsSelf = br.ReadByte() == 1;
            nCardId = br.ReadInt32();

            Int32 num_cur = br.ReadInt32();
            // Every id in the count is read so the stream stays aligned for the
            // following fields.
            for (int i = 0; i < num_cur; i++) {
                nCardList.Add(br.ReadInt32());
            }
        }
    }
}
