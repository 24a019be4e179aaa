/*
 * Frames and parses message blocks: a 4-byte little-endian length, a type byte, then the data.
 * ToArray builds one frame from the type and data block. Read pulls one frame off a stream,
 * checking length and type before building the block, and uses ReadFully to gather exact byte
 * counts.
 */
using System;
using System.IO;

namespace Bralalor.Net.Tcp
{
    /// <summary>
    /// 消息块. On the wire: Int32 length (little endian) of what follows, one type byte, then the data.
    /// </summary>
    public class MessageBlock
    {
        /// <summary>
        /// 单个消息块的最大长度
        /// </summary>
        public const int MaxLength = 16 * 1024 * 1024;

        private MessageBlockType mType;
        private DataBlock mDataBlock;

        public MessageBlock(MessageBlockType type, DataBlock dataBlock)
        {
            mType = type;
            // A null data block is replaced, so ToArray and readers never meet null.
            mDataBlock = dataBlock != null ? dataBlock : new DataBlock(null);
        }

        public MessageBlockType Type
        {
            get { return mType; }
        }

        public DataBlock DataBlock
        {
            get { return mDataBlock; }
        }

        /// <summary>
        /// 打包成发送的字节
        /// </summary>
        public byte[] ToArray()
        {
            byte[] data = mDataBlock.ToArray();
            byte[] frame = new byte[4 + 1 + data.Length];
            // The prefix counts the type byte plus data but not itself, e.g. 10 data bytes give a
            // prefix of 11 and a 15-byte frame.
            byte[] length = BitConverter.GetBytes(1 + data.Length);
            // Reversed on big-endian hosts so the wire order is always little endian.
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(length);
            }
            Buffer.BlockCopy(length, 0, frame, 0, 4);
            frame[4] = (byte)mType;
            Buffer.BlockCopy(data, 0, frame, 5, data.Length);
            return frame;
        }

        /// <summary>
        /// 从流中读出一个消息块; null when the stream ended before a new block.
        /// </summary>
        public static MessageBlock Read(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadFully(stream, head, true))
            {
                return null;
            }
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(head);
            }
            int length = BitConverter.ToInt32(head, 0);
            // At least 1 for the type byte, at most MaxLength, checked before allocating the body.
            if (length < 1 || length > MaxLength)
            {
                throw new TcpException("错误的消息块长度: " + length);
            }
            byte[] body = new byte[length];
            // With endAllowed false it throws rather than returning false, so the result needs no
            // check.
            ReadFully(stream, body, false);
            MessageBlockType type = (MessageBlockType)body[0];
            if (!Enum.IsDefined(typeof(MessageBlockType), type))
            {
                throw new TcpException("错误的消息块类型: " + body[0]);
            }
            byte[] data = new byte[length - 1];
            Buffer.BlockCopy(body, 1, data, 0, data.Length);
            return new MessageBlock(type, new DataBlock(data));
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked. Reaching the end is a clean
        /// stop only before the first byte and only when endAllowed.
        /// </summary>
        private static bool ReadFully(Stream stream, byte[] buffer, bool endAllowed)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    if (offset == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new TcpException("连接在消息块中途断开");
                }
                offset += read;
            }
            return true;
        }
    }
}
