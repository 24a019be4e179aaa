/*
 * Packs a play-state update of five parallel arrays into a byte-keyed dictionary and reads it
 * back. Keys 0 to 4 follow the field order type, player01, player02, data01, data02, and the
 * secret key goes at 200. The dictionary constructors and both writer methods must keep this same
 * order, or values land in the wrong fields. A missing key or a wrong element type makes
 * construction throw.
 */
namespace CardGame.Enums {

    public class BoardMsgRequest : BaseMsg {
        /// <summary>
        /// Static, so one value is shared by every instance, not stored per message.
        /// </summary>
        public static byte Code = 107;
        //请求参数
        public byte[] type;//0代表不出牌，1代表出牌
        public string[] player01;//第一 位传 0则代表牌型没变，则对应玩家没变
        public string[] player02;
        public int[] data01;
        public int[] data02;

        public BoardMsgRequest() {

        }

        /// <summary>
        /// The arrays are stored by reference, so later changes the caller makes to them show up in
        /// this message.
        /// </summary>
        public BoardMsgRequest(byte[] type, string[] p1, string[] p2, int[] v1, int[] v2, string sKey)
            : base(sKey) {
            this.type = type;
            this.player01 = p1;
            this.player02 = p2;
            this.data01 = v1;
            this.data02 = v2;
        }

        public BoardMsgRequest(System.Collections.Generic.Dictionary<byte, object> dict)
            : base(dict) {

            // The post-increment reads key 0, then 1, up to 4. Reordering the lines below shifts
            // every key.
            byte keyIndex = 0;

            this.type = (byte[])dict[keyIndex++];
            this.player01 = (string[])dict[keyIndex++];
            this.player02 = (string[])dict[keyIndex++];
            this.data01 = (int[])dict[keyIndex++];
            // Unlike the dictionary readers in the other message types, there is no ContainsKey
            // check here.
            this.data02 = (int[])dict[keyIndex++];
        }
        public BoardMsgRequest(System.Collections.Generic.IDictionary<byte, object> dict)
            : base(dict) {

            byte keyIndex = 0;

            this.type = (byte[])dict[keyIndex++];
            this.player01 = (string[])dict[keyIndex++];
            this.player02 = (string[])dict[keyIndex++];
            this.data01 = (int[])dict[keyIndex++];
            this.data02 = (int[])dict[keyIndex++];
        }
        /// <summary>
        /// Writes into the caller's dictionary, overwriting these six keys and leaving any other
        /// entries as they are.
        /// </summary>
        public void ToDictionaryParams(ref System.Collections.Generic.Dictionary<byte, object> dict) {
            byte keyIndex = 0;
            dict[keyIndex++] = type;
            dict[keyIndex++] = player01;
            dict[keyIndex++] = player02;
            dict[keyIndex++] = data01;
            dict[keyIndex++] = data02;
            // Key 200 is outside the 0 to 4 range, so the secret key cannot collide with the
            // payload.
            dict[200] = secretKey;
        }

        public void ToDictionary(ref System.Collections.Generic.Dictionary<byte, object> dict) {
            byte keyIndex = 0;
            dict[keyIndex++] = type;
            dict[keyIndex++] = player01;
            dict[keyIndex++] = player02;
            dict[keyIndex++] = data01;
            dict[keyIndex++] = data02;
            dict[200] = secretKey;
        }

    }
}
