/*
 * Holds one buff's display and effect settings as read from the buff XML. The add, update and
 * delete phases each have their own effect name, durations, word, skill id and shake flag. It also
 * checks whether a given phase has an effect name set.
 */
using UnityEngine;

namespace Assets.Script.Effect.Fight
{
    public class BuffEffectInfo
    {
        public int id;
        public string sName = string.Empty;

        public string sIcon = string.Empty;

        public bool isContinue;     //是否持续生效
        public int triggerSkillPos;


        public int effectType;

        public int triggerPos;//BUFF的触发点
        public int updatePos;
        public float fAddTime;
        public float fAddWaitTime;

        public bool addTFdel;

        public int nAddWord;
        public int nAddSkillId;
        public bool bAddShake;

        public float fUpdateTime;
        public float fUpdateWaitTime;
        public int nUpdateWord;
        public int nUpdateSkillId;
        public bool bUpdateShake;

        public float fDelTime;
        public float fDelWaitTime;
        public int nDelWord;
        public int nDelSkillId;
        public bool bDelShake;

        public string sAddEffect = string.Empty;
        public string sUpdateEffect = string.Empty;
        public string sDelEffect = string.Empty;
        public string Type;

        #region 特效播放

        private bool IsNameRight(string strName)
        {
            // Only the exact text "0" marks a missing effect; any other value, including one
            // padded with spaces, counts as valid.
            if ("0" == strName)
                return false;

            return true;
        }

        /// <summary>
        /// 对应 Buff 播放状态的特效名是否有效
        /// </summary>
        /// <param name="type">类型</param>
        public bool IsNameRight(BuffEffectType type)
        {
            if (type == BuffEffectType.TypeAdd)
            {
                return IsNameRight(this.sAddEffect);
            }
            else if (type == BuffEffectType.TypeDelete)
            {
                return IsNameRight(this.sDelEffect);
            }
            else if (type == BuffEffectType.TypeUpdate)
            {
                return IsNameRight(this.sUpdateEffect);
            }
            // Reached only for a value outside the three enum members, such as a cast integer.
            return false;
        }

        #endregion

        public enum BuffEffectType
        {
            /// <summary>
            /// These numeric values match the integer play type that BuffPlayEffect receives and
            /// switches on.
            /// </summary>
            TypeUpdate = 2, // 持续播
            TypeAdd = 1, //一开始播
            TypeDelete = 3, //Buff消失播
        }
    }
}
