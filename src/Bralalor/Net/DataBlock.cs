using System;

namespace Bralalor.Net
{
    /// <summary>
    /// 数据块: the application bytes carried by one AppData message block.
    /// </summary>
    public class DataBlock
    {
        private byte[] mData;

        public DataBlock(byte[] data)
        {
            mData = data != null ? data : new byte[0];
        }

        /// <summary>
        /// 复制出数据
        /// </summary>
        public byte[] ToArray()
        {
            byte[] copy = new byte[mData.Length];
            Buffer.BlockCopy(mData, 0, copy, 0, mData.Length);
            return copy;
        }
    }
}
