using System;
using System.Text;

namespace Bralalor
{
    /// <summary>Byte conversions of numbers, little-endian as BitConverter on the client.</summary>
    public static class MyConvert
    {
        public static byte[] ToByteArray(ulong value)
        {
            return BitConverter.GetBytes(value);
        }

        public static ulong ToUInt64(byte[] value)
        {
            return BitConverter.ToUInt64(value, 0);
        }

        /// <summary>Hex text of the bytes; bSeparator puts '-' between bytes, bUpper writes A-F.</summary>
        public static string ToString(byte[] value, bool bSeparator, bool bUpper)
        {
            StringBuilder sb = new StringBuilder(value.Length * 3);
            string format = bUpper ? "X2" : "x2";
            for (int i = 0; i < value.Length; i++)
            {
                if (bSeparator && i > 0)
                {
                    sb.Append('-');
                }
                sb.Append(value[i].ToString(format));
            }
            return sb.ToString();
        }
    }
}
