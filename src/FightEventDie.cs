/*
 * Reads a death event: the shared header, then one Int32 into nHp.
 */
using System.IO;
using Assets.Script.Effect.Fight.FightEvent;

public class FightEventDie:FightEventData
{
    public int nHp;
    public override void Deserialize(BinaryReader br)
    {
         base.Deserialize(br);

         nHp = br.ReadInt32();
    }
}
