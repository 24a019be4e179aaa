// Server stand-in, the new-hand lead: the step the client saves (NEWBIE_STEP with a NewIntroRequest)
// is kept for the player (PlayerState.LeadStep) and pushed back when he next enters the game scene.
using System.Collections.Generic;
using CardGame.Enums;

namespace Server
{
    public partial class GameRules
    {
        /// <summary>
        /// A reached step (nStep, nStopID 0) or a skipped lead (the stop step in nStopID) is kept;
        /// nothing is sent back, as the client goes on with the lead it runs.
        /// </summary>
        [Op(OperationCode.NEWBIE_STEP)]
        void SaveLeadStep(GameSession s, Dictionary<byte, object> d)
        {
            PlayerState p = Player(s);
            if (p == null) return;
            NewIntroRequest req = new NewIntroRequest(d);
            p.LeadStep = req.nStopID != 0 ? req.nStopID : req.nStep;
        }
    }
}
