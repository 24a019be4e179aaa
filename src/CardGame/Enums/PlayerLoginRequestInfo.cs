/*
 * Bundles a login check's account and device details and converts them to and from a byte-keyed
 * dictionary. The long constructor fills all nine fields. ToDictionary writes each under its
 * PlayerLoginP key, plus the secret key under 200, and the dictionary constructor restores
 * whichever keys are present. The operation code sits in a static field outside the dictionary, so
 * nothing the dictionary holds names the operation.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Game-server login check with the device details; keyed by PlayerLoginP.
    /// </summary>
    public class PlayerLoginRequestInfo : BaseMsg
    {
        /// <summary>
        /// Static and shared by every instance, so reassigning it changes the code seen everywhere.
        /// Neither ToDictionary nor the dictionary constructor touches it.
        /// </summary>
        public static byte Code = (byte)OperationCode.PlayerLogin;

        public string userName;
        public long userId;
        //渠道标识
        public int PlatID;
        //渠道号
        public string ChannelID;
        public string SystemSoftware;
        public string SystemHardware;
        public string NetWork;
        public int ScreenWidth;
        public int ScreenHight;

        public PlayerLoginRequestInfo()
        {
        }

        /// <summary>
        /// Several adjacent parameters share a type, so swapped arguments compile without
        /// complaint; scrWidth and scrHight are one such pair.
        /// </summary>
        public PlayerLoginRequestInfo(string sUserName, long nUserId, string sKey, int platID, string channelID, string sysSoft, string sysHard, string netWork, int scrWidth, int scrHight)
            : base(sKey)
        {
            userName = sUserName;
            userId = nUserId;
            PlatID = platID;
            ChannelID = channelID;
            SystemSoftware = sysSoft;
            SystemHardware = sysHard;
            NetWork = netWork;
            ScreenWidth = scrWidth;
            ScreenHight = scrHight;
        }

        public PlayerLoginRequestInfo(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)PlayerLoginP.UserName))
                userName = (string)dict[(byte)PlayerLoginP.UserName];
            // Each value is unboxed to its exact type: a long here, and ints for PlatID and the
            // screen sizes. Any other boxed type throws InvalidCastException.
            if (dict.ContainsKey((byte)PlayerLoginP.UserId))
                userId = (long)dict[(byte)PlayerLoginP.UserId];
            if (dict.ContainsKey((byte)PlayerLoginP.PlatID))
                PlatID = (int)dict[(byte)PlayerLoginP.PlatID];
            if (dict.ContainsKey((byte)PlayerLoginP.ChannelID))
                ChannelID = (string)dict[(byte)PlayerLoginP.ChannelID];
            if (dict.ContainsKey((byte)PlayerLoginP.SystemSoftware))
                SystemSoftware = (string)dict[(byte)PlayerLoginP.SystemSoftware];
            if (dict.ContainsKey((byte)PlayerLoginP.SystemHardware))
                SystemHardware = (string)dict[(byte)PlayerLoginP.SystemHardware];
            if (dict.ContainsKey((byte)PlayerLoginP.NetWork))
                NetWork = (string)dict[(byte)PlayerLoginP.NetWork];
            if (dict.ContainsKey((byte)PlayerLoginP.ScreenWidth))
                ScreenWidth = (int)dict[(byte)PlayerLoginP.ScreenWidth];
            if (dict.ContainsKey((byte)PlayerLoginP.ScreenHight))
                ScreenHight = (int)dict[(byte)PlayerLoginP.ScreenHight];
        }

        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)PlayerLoginP.UserName] = userName;
            dict[(byte)PlayerLoginP.UserId] = userId;
            dict[(byte)PlayerLoginP.PlatID] = PlatID;
            dict[(byte)PlayerLoginP.ChannelID] = ChannelID;
            dict[(byte)PlayerLoginP.SystemSoftware] = SystemSoftware;
            dict[(byte)PlayerLoginP.SystemHardware] = SystemHardware;
            dict[(byte)PlayerLoginP.NetWork] = NetWork;
            dict[(byte)PlayerLoginP.ScreenWidth] = ScreenWidth;
            dict[(byte)PlayerLoginP.ScreenHight] = ScreenHight;
            // Written last, so it wins over any PlayerLoginP key that also equals 200.
            dict[200] = this.secretKey;
        }
    }
}
