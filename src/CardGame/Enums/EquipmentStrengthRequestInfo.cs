/*
 * Handles an equipment strengthen in both directions. The sending constructor fills the equipment
 * id, the material array, the isAuto flag and the name. UpLevel is filled only when a reply is
 * read from slot 3. ToDictionary writes slots 0 to 3 and 16, plus secretKey at 200.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Strengthens one equipment card; the reply lists the level gained per step.
    /// </summary>
    public class EquipmentStrengthRequestInfo : BaseMsg
    {
        public long equipId;
        //材料
        public int[] cardMtlArray;
        public byte isAuto;
        //每次强化提升的等级
        public int[] UpLevel;
        //玩家名
        public string userName;

        public EquipmentStrengthRequestInfo()
        {
        }

        public EquipmentStrengthRequestInfo(string sUserName, long nEquipId, int[] mtlArray, byte auto, string sKey)
            : base(sKey)
        {
            userName = sUserName;
            equipId = nEquipId;
            cardMtlArray = mtlArray;
            isAuto = auto;
        }

        public EquipmentStrengthRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey(0))
                equipId = (long)dict[0];
            if (dict.ContainsKey(1))
                cardMtlArray = (int[])dict[1];
            // isAuto must arrive as a boxed byte; an int stored in slot 2 would throw.
            if (dict.ContainsKey(2))
                isAuto = (byte)dict[2];
            if (dict.ContainsKey(3))
                UpLevel = (int[])dict[3];
            if (dict.ContainsKey(16))
                userName = (string)dict[16];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[0] = equipId;
            dict[1] = cardMtlArray;
            dict[2] = isAuto;
            dict[3] = UpLevel;
            dict[16] = userName;
            dict[200] = this.secretKey;
        }
    }
}
