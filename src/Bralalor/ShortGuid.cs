/*
 * Wraps an identifier string and creates new identifiers from the current clock ticks, a random
 * multiplier and a shared counter, formatted through MyConvert as uppercase text.
 */
using System;

namespace Bralalor
{
    //可用于比较，也可用于创建GUID
    public class ShortGuid
    {
        string id;
        static int seq;
        static System.Random randomer;

        public ShortGuid(string id)
        {
            this.id = id;
        }
        
        static ShortGuid()
        {
            randomer = new System.Random();
            // The counter starts at a random non-negative value and grows by one on each Create
            // call, so two calls in the same tick still add different amounts.
            seq = randomer.Next();
        }

        //说明：DateTime.Now直接相减出来的时间为负，解决方案为只取Ticks表示时间
        public static ShortGuid Create()
        {
            DateTime time = DateTime.Now;
            ulong ticks = (ulong)time.Ticks;

            byte[] byteBuffer = MyConvert.ToByteArray(ticks);
            ticks = MyConvert.ToUInt64(byteBuffer) * (ulong)randomer.Next();

            ticks += (ulong)seq;
            seq++;

            byteBuffer = MyConvert.ToByteArray(ticks);
            return new ShortGuid(MyConvert.ToString(byteBuffer, false, false).ToUpper());
        }

        public override string ToString()
        {
            return id;
        }

        public string ToShortString()
        {
            // Assumes id has at least 8 characters; a shorter id makes Substring throw.
            return ToString().Substring(0, 8);
        }
    }
}
