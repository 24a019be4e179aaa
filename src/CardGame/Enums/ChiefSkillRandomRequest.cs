/*
 * Carries a lead-skill order for one card, and its answer, under ChiefSkillRandomResult slots.
 * Unlike most requests here, the sending constructor also takes an error code, so the same four
 * fields travel in both directions: errorCode, userName, addCardId and chiefSkillId. ToDictionary
 * writes all four plus secretKey at slot 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Resets (skill 0) or learns a lead skill of a card; keyed by ChiefSkillRandomResult.
    /// </summary>
    public class ChiefSkillRandomRequest : BaseMsg
    {
        public int errorCode;
        public string userName;
        public long addCardId;
        public int chiefSkillId;

        public ChiefSkillRandomRequest()
        {
        }

        /// <summary>
        /// Every field is set from an argument, so a request must pass an error code even though a
        /// fresh order would usually pass 0.
        /// </summary>
        public ChiefSkillRandomRequest(long cardId, string sUserName, int skillId, int errCode, string sKey)
            : base(sKey)
        {
            addCardId = cardId;
            userName = sUserName;
            chiefSkillId = skillId;
            errorCode = errCode;
        }

        /// <summary>
        /// addCardId is unboxed as long, so a card id stored as a boxed int would throw instead of
        /// widening. A missing slot leaves the field at 0 or null.
        /// </summary>
        public ChiefSkillRandomRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)ChiefSkillRandomResult.ErrorCode))
                errorCode = (int)dict[(byte)ChiefSkillRandomResult.ErrorCode];
            if (dict.ContainsKey((byte)ChiefSkillRandomResult.UserName))
                userName = (string)dict[(byte)ChiefSkillRandomResult.UserName];
            if (dict.ContainsKey((byte)ChiefSkillRandomResult.AddCardId))
                addCardId = (long)dict[(byte)ChiefSkillRandomResult.AddCardId];
            if (dict.ContainsKey((byte)ChiefSkillRandomResult.ChiefSkillId))
                chiefSkillId = (int)dict[(byte)ChiefSkillRandomResult.ChiefSkillId];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)ChiefSkillRandomResult.ErrorCode] = errorCode;
            dict[(byte)ChiefSkillRandomResult.UserName] = userName;
            dict[(byte)ChiefSkillRandomResult.AddCardId] = addCardId;
            dict[(byte)ChiefSkillRandomResult.ChiefSkillId] = chiefSkillId;
            dict[200] = this.secretKey;
        }
    }
}
