/*
 * Moves a batch of broadcast notices between a byte-keyed dictionary and eleven parallel arrays,
 * where index i of every array describes notice i. The dictionary constructor copies each array
 * whose BroadCastResult slot is present and leaves the others null. ToDictionary writes all eleven
 * slots plus secretKey at slot 200, even when an array is null. Slot numbers come from casting
 * BroadCastResult members to byte, so renumbering that enum changes the wire format on both sides.
 */
using System;
using System.Collections.Generic;

namespace CardGame.Enums
{
    /// <summary>
    /// Server broadcast of notices; the arrays are parallel, one entry per notice.
    /// Keyed by BroadCastResult.
    /// </summary>
    public class BroadCastRequest : BaseMsg
    {
        /// <summary>
        /// Every array shares one index per notice, and nothing here compares their lengths, so a
        /// reader should bound its loop by the arrays it actually uses.
        /// </summary>
        public int[] ID;
        public byte[] UIPos;
        //2: 服务器滚动消息
        public byte[] Type;
        public string[] Title;
        public string[] Intro;
        public string[] Time;
        public string[] Content;
        public string[] Button;
        //DateTime ticks
        public long[] StartTime;
        //间隔秒数
        public int[] Gap;
        public long[] EndTime;

        public BroadCastRequest()
        {
        }

        /// <summary>
        /// Each cast only retypes the stored array and does not copy it, so this object and the
        /// dictionary share the same arrays afterwards.
        /// </summary>
        public BroadCastRequest(IDictionary<byte, object> dict)
            : base(dict)
        {
            if (dict.ContainsKey((byte)BroadCastResult.ID))
                ID = (int[])dict[(byte)BroadCastResult.ID];
            if (dict.ContainsKey((byte)BroadCastResult.UIPos))
                UIPos = (byte[])dict[(byte)BroadCastResult.UIPos];
            if (dict.ContainsKey((byte)BroadCastResult.Type))
                Type = (byte[])dict[(byte)BroadCastResult.Type];
            if (dict.ContainsKey((byte)BroadCastResult.Title))
                Title = (string[])dict[(byte)BroadCastResult.Title];
            if (dict.ContainsKey((byte)BroadCastResult.Intro))
                Intro = (string[])dict[(byte)BroadCastResult.Intro];
            if (dict.ContainsKey((byte)BroadCastResult.Time))
                Time = (string[])dict[(byte)BroadCastResult.Time];
            if (dict.ContainsKey((byte)BroadCastResult.Content))
                Content = (string[])dict[(byte)BroadCastResult.Content];
            if (dict.ContainsKey((byte)BroadCastResult.Button))
                Button = (string[])dict[(byte)BroadCastResult.Button];
            if (dict.ContainsKey((byte)BroadCastResult.StartTime))
                StartTime = (long[])dict[(byte)BroadCastResult.StartTime];
            if (dict.ContainsKey((byte)BroadCastResult.Gap))
                Gap = (int[])dict[(byte)BroadCastResult.Gap];
            if (dict.ContainsKey((byte)BroadCastResult.EndTime))
                EndTime = (long[])dict[(byte)BroadCastResult.EndTime];
        }

        /// <summary>
        /// Existing keys in dict are overwritten rather than cleared first, so unrelated entries
        /// stay. A null field is stored as a null value rather than left out, so a later read still
        /// finds the key and sets the field back to null.
        /// </summary>
        public void ToDictionary(ref Dictionary<byte, Object> dict)
        {
            dict[(byte)BroadCastResult.ID] = ID;
            dict[(byte)BroadCastResult.UIPos] = UIPos;
            dict[(byte)BroadCastResult.Type] = Type;
            dict[(byte)BroadCastResult.Title] = Title;
            dict[(byte)BroadCastResult.Intro] = Intro;
            dict[(byte)BroadCastResult.Time] = Time;
            dict[(byte)BroadCastResult.Content] = Content;
            dict[(byte)BroadCastResult.Button] = Button;
            dict[(byte)BroadCastResult.StartTime] = StartTime;
            dict[(byte)BroadCastResult.Gap] = Gap;
            dict[(byte)BroadCastResult.EndTime] = EndTime;
            dict[200] = this.secretKey;
        }
    }
}
