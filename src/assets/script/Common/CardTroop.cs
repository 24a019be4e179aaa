/*
 * Groups shared integer values for lineup capability categories as public static fields that any
 * code can reassign.
 */
using UnityEngine;
namespace Assets.Script.Common
{
    public class CardTroop
    {

        //阵容能力分类
        public static int CUR_TROOP_CAPABILITY = 6;
        public static int CUR_RELATIVE_CAPABILITY = 3;
        public static int CUR_EQUIP_CAPABILITY = 4;
        public static int MAX_TROOP_VALUE = 12;
    }
}
