/*
 * Adds every buff in a FightEventManyBuf to BuffManager by target id and buff id. It then reports
 * the component done inside CreateComponent itself, with no effect or wait played.
 */
using System;
using Assets.Script.Effect.Fight.FightEvent;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightComponetNew
{
    public class FightManyBuf : ComponentBase
    {

        public FightManyBuf(FightEventData fd)
            : base(fd)
        {
        }

        public override void CreateComponent()
        {
            mComponentType = ComponentType.CT_ManyBuf;
            base.CreateComponent();

            FightEventManyBuf manyBuf = (FightEventManyBuf)eventData;

            foreach (BuffEvent be in manyBuf.mBuffEventList)
            {
                BuffManager.getInstance().addBuff(be.nTargetId, be.nBuffId);
            }

            ComponentDone(HashCode);
        }
    }
}
