/*
 * Maps client identifiers and device details to byte keys 0 to 4 and 9 to 15, skipping 5 to 8,
 * with the secret key at 200. Reading is lenient: any absent key leaves a default value. For
 * example, a dictionary holding only {1:"abc"} gives open_id "abc", PlatID -1 and ScreenWidth 0.
 * ToDictionary writes every key each time, so a round trip restores all the fields, defaults
 * included.
 */
namespace CardGame.Enums {
    public class SearchClientRequestInfo : BaseMsg {
        public int errorCode = 0;
        public string game_id = string.Empty;
        public string open_id = string.Empty;
        public string sessionid = string.Empty;
        public string sign = string.Empty;
        /// <summary>
        /// The -1 stays when key 9 is absent, which separates "not sent" from a real id of 0.
        /// </summary>
        public int PlatID = -1;// 渠道标识， 对应PlatformID
        public string ChannelID = string.Empty;// 渠道内部标识
        public string SystemSoftware = string.Empty;// 系统软件
        public string SystemHardware = string.Empty;// 系统硬件
        public string NetWork = string.Empty;// 网络类型
        public int ScreenWidth = 0;// 屏幕宽
        public int ScreenHight = 0;// 屏幕高

        public SearchClientRequestInfo() {

        }

        /// <summary>
        /// Passes string.Empty to the base as the secret key and leaves errorCode at 0.
        /// </summary>
        public SearchClientRequestInfo(string openId, string sessId, string gameId,
            string Sign, int platID, string channelID, string sysSoft, string sysHard, string netWork, int scrWidth, int scrHight)
            : base(string.Empty) {
            open_id = openId;
            sessionid = sessId;
            game_id = gameId;
            sign = Sign;

            PlatID = platID;
            ChannelID = channelID;
            SystemSoftware = sysSoft;
            SystemHardware = sysHard;
            NetWork = netWork;
            ScreenWidth = scrWidth;
            ScreenHight = scrHight;
        }

        public SearchClientRequestInfo(System.Collections.Generic.IDictionary<byte, object> dict)
            : base(dict) {

            // Keys 0 to 4 reset to defaults explicitly, while keys 9 to 15 keep the field
            // initializers. The (int) casts unbox, so each value must be a boxed int: a boxed long
            // or short throws InvalidCastException.
            errorCode = dict.ContainsKey(0) ? (int)dict[0] : 0;
            open_id = dict.ContainsKey(1) ? (string)dict[1] : string.Empty;
            sessionid = dict.ContainsKey(2) ? (string)dict[2] : string.Empty;
            game_id = dict.ContainsKey(3) ? (string)dict[3] : string.Empty;
            sign = dict.ContainsKey(4) ? (string)dict[4] : string.Empty;

            if (dict.ContainsKey(9))
                PlatID = (int)dict[9];
            if (dict.ContainsKey(10))
                ChannelID = (string)dict[10];
            if (dict.ContainsKey(11))
                SystemSoftware = (string)dict[11];
            if (dict.ContainsKey(12))
                SystemHardware = (string)dict[12];
            if (dict.ContainsKey(13))
                NetWork = (string)dict[13];
            if (dict.ContainsKey(14))
                ScreenWidth = (int)dict[14];
            if (dict.ContainsKey(15))
                ScreenHight = (int)dict[15];
        }

        /// <summary>
        /// Unlike the reader, this writes the fields without checks, so null strings are stored as
        /// null values.
        /// </summary>
        public void ToDictionary(ref System.Collections.Generic.Dictionary<byte, object> dict) {
            dict[0] = errorCode;
            dict[1] = open_id;
            dict[2] = sessionid;
            dict[3] = game_id;
            dict[4] = sign;
            dict[9] = PlatID;
            dict[10] = ChannelID;
            dict[11] = SystemSoftware;
            dict[12] = SystemHardware;
            dict[13] = NetWork;
            dict[14] = ScreenWidth;
            dict[15] = ScreenHight;
            dict[200] = secretKey;
        }
    }
}
