/*
 * Reads a batch of card attribute changes without calling the base reader. It reads only the round
 * id, then a one-character count and, for each card, id, hp, max hp, mp, max mp, speed and one
 * byte, so iSourcePlayerID keeps its default of -1.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightEvent
{
	public class FightEventCardAttrib : FightEventData
	{
		public List<AttribAdjust> adjustList = new List<AttribAdjust> ();

		public override void Deserialize (BinaryReader br)
		{
			iRoundID = br.ReadInt32 ();

			int num = br.ReadChar ();
			for (int i = 0; i < num; ++i) {

				AttribAdjust adjust = new AttribAdjust ();
				adjust.nCardId = br.ReadInt32 ();
				adjust.nHp = br.ReadInt32 ();
				adjust.nMaxHp = br.ReadInt32 ();
				adjust.nMp = br.ReadInt32 ();
				adjust.nMaxMp = br.ReadInt32 ();
				adjust.nSpeed = br.ReadInt32 ();
				adjust.byAngerMpCost = br.ReadByte ();

				adjustList.Add (adjust);
			}
		}
	}
}
