/*
 * Holds one static, reassignable count, PIECE_TYPE_MAX, initialised to 3.
 */
using UnityEngine;

namespace CardGame.Enums
{
    public class DefData
    {
        public static int PIECE_TYPE_MAX = 3;
    }
}
