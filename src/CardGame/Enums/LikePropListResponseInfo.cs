/*
 * Converts a prop list response between fields and a byte-keyed dictionary. The ids and counts go
 * under ATTRIBUTE_TYPE and ATTRIBUTE_PARM1, the prop kind and operation go under PARM2 and PARM3,
 * and ToDictionary also adds the secret key.
 */
using System.Collections.Generic;

namespace CardGame.Enums
{
    public class LikePropListResponseInfo : BaseMsg 
    {
        public enum DoTypeValue : byte
        {
            CardError   = 0,// 错误
            CardUp,         // 整个列表
            CardAdd,        // 死的一个
            CardDel,        // 出来一个
            CardOver,       // 补充完毕
        };

        /// <summary>
        /// Values for propType, counting up from LPALL at 0 to LPWarPiece at 6.
        /// </summary>
        public enum PropTypeValue : byte
        {
            LPALL           = 0,
            LPRolePiece,
            LPEquipPiece,
            LPRelive,
            LPWar,
            LPUsedProp,     // 消耗品
            LPWarPiece,//战纹碎片
        };

        public byte         propType;
        public byte         doType;
        public int[]        idlist;
        public int[]        numlist;
        public LikePropListResponseInfo()
        {
        }
        public LikePropListResponseInfo(Dictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_TYPE))
                idlist = (int[])dict[(byte)PARMS.ATTRIBUTE_TYPE];
            if (dict.ContainsKey((byte)PARMS.ATTRIBUTE_PARM1))
                numlist = (int[])dict[(byte)PARMS.ATTRIBUTE_PARM1];
			
			// When the key is missing the field falls back to 0, which is LPALL for propType and
			// CardError for doType.
			propType = dict.ContainsKey((byte) PARMS.ATTRIBUTE_PARM2) ? (byte) dict[(byte) PARMS.ATTRIBUTE_PARM2] : (byte) 0;
			doType = dict.ContainsKey((byte) PARMS.ATTRIBUTE_PARM3) ? (byte) dict[(byte) PARMS.ATTRIBUTE_PARM3] : (byte) 0;
        }

        /// <summary>
        /// Only the two arrays are reset; propType and doType keep their values.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            idlist = numlist =  null;
        }

        /// <summary>
        /// All four entries are written even when the arrays are null.
        /// </summary>
        public void ToDictionary(Dictionary<byte, object> dict)
        {
        
                dict[(byte)PARMS.ATTRIBUTE_TYPE] = idlist;
         
                dict[(byte)PARMS.ATTRIBUTE_PARM1] = numlist;
    
                dict[(byte)PARMS.ATTRIBUTE_PARM2] = propType;
            
                dict[(byte)PARMS.ATTRIBUTE_PARM3] = doType;
          

            dict[(byte)PARMS.ATTRIBUTE_KEY] = secretKey;
        }
    }
}
