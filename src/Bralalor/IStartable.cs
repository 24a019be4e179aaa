namespace Bralalor
{
    /// <summary>
    /// 生命周期定义
    /// </summary>
    public interface IStartable
    {
        /// <summary>
        /// 启动
        /// </summary>
        void Start();

        /// <summary>
        /// 停止
        /// </summary>
        void Stop();

        /// <summary>
        /// 当前运行状态
        /// </summary>
        bool IsRun { get; }

        /// <summary>
        /// 将要启动
        /// </summary>
        bool CanRun { get; }
    }
}
