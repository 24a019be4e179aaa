/*
 * Reads a buff event. After the shared header it fills one BuffEvent, taking the header's source
 * player as the buff target, then reads buff id, action, value, who and skill id in stream order.
 */
using System.IO;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightEvent
{
    class FightBuffEvent:FightEventData
    {    
        public BuffEvent mBuffEvent = new BuffEvent();
        public override void  Deserialize(BinaryReader br)
        {
 	         base.Deserialize(br);

             mBuffEvent.nTargetId = iSourcePlayerID;             
             mBuffEvent.nBuffId = br.ReadInt32();
             mBuffEvent.nBuffAction = (byte)br.ReadChar();
             mBuffEvent.nValue = br.ReadInt32();
             mBuffEvent.nWho = br.ReadChar();
             mBuffEvent.nSkillId = br.ReadInt32();
        }
    }
}
