using System;

namespace Bralalor.Net
{
    /// <summary>
    /// 网络异常类
    /// </summary>
    public class NetException : Exception
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="message">异常信息</param>
        public NetException(string message)
            : base(message)
        {
        }
    }
}
