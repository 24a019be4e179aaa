using System.IO;
using System.Collections.Generic;
using Assets.Script.Effect.Fight.FightEnum;
using Assets.Script.Effect.Fight.FightEvent.SmallEvent;

namespace Assets.Script.Effect.Fight.FightEvent
{
	/// <summary>
	/// Attack event; field order below must match the server's byte layout exactly, or every later
	/// read shifts.
	/// </summary>
	public class FightEventAttackNormal : FightEventData
	{
		public int nSkillId = 0;    //技能
		public int nState = 0;      //==>为0则是普通攻击 为1则是攻击技能
		/// <summary>nState values as NormalAttackNew reads them: 0 is the plain attack; the others follow
		/// in the order NormalAttackNew tests them (the data carries no names).</summary>
		public class AttackNormal { public enum State { Normal = 0, ForbidAttack, Death, Dizz, Sleep } }

		public int mResult = 0;	    //==>1: hit, 2: critical hit (played as a block), 3: miss (NormalAttackNew plays 0 and 3 as a dodge)
		public List<int> mValueList = new List<int> ();
		public List<int> mSp100List = new List<int> ();
		public int nFanJiValue = 0;
		public int nFanShangValue = 0;
		public int nFanTanValue = 0;
		public List<AttribAdjust> mAttAdjust = new List<AttribAdjust>();
		//填充数据=====================================================
		public List<FightEventAttackSkill> mSkillList = new List<FightEventAttackSkill>();
		public List<BuffEvent> mBuffEventList = new List<BuffEvent>();
		public byte byIsAgainAtt = 0;

		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);

			iTargetPlayerID = br.ReadInt32();
			nSkillId = br.ReadInt32();
			nState = br.ReadChar();

			int nValueCount = br.ReadChar();
			// Every value in the count is read so the stream stays aligned for the rest.
			for (int i = 0; i < nValueCount; i++) {

				mValueList.Add (br.ReadInt32 ());

				// Only event type 6 carries a second int per value, so the pair count per value
				// depends on the type id.
				if (iEventTypeID == 6) {
					
					mSp100List.Add (br.ReadInt32 ());
								}
			}

			// Self-targeted attacks carry one attribute block; otherwise two, source then target.
			int nAttAdjustCount = iSourcePlayerID == iTargetPlayerID ? 1 : 2;

			for (int i = 0; i < nAttAdjustCount; i++) {

				AttribAdjust adjust = new AttribAdjust ();

				adjust.nHp = br.ReadInt32 ();
				adjust.nMaxHp = br.ReadInt32 ();
				adjust.nMp = br.ReadInt32 ();
				adjust.nMaxMp = br.ReadInt32 ();
				adjust.nSpeed = br.ReadInt32 ();

				mAttAdjust.Add (adjust);
			}
			
			mResult = br.ReadChar ();
            nFanJiValue = br.ReadInt32();
            nFanTanValue = br.ReadInt32();
            nFanShangValue = br.ReadInt32();
			// Read as a raw byte, unlike the ReadChar counts around it.
			byIsAgainAtt = br.ReadByte ();

            int buffCount = br.ReadChar();
            for (int i = 0; i < buffCount; i++)
            {
                BuffEvent be = new BuffEvent();
                be.nTargetId = br.ReadInt32();
                be.nBuffId = br.ReadInt32();
                be.nBuffAction = (byte)br.ReadChar();
                be.nValue = br.ReadInt32();
                be.nWho = br.ReadChar();
                be.nSkillId = br.ReadInt32();
                mBuffEventList.Add(be);
            }
		}
	}
}
