/*
 * Base for objects with a start and stop lifecycle. Start throws if the object is already running;
 * otherwise it runs the subclass's OnStart and only then marks the object as running. Stop returns
 * quietly when the object is not running, so repeated Stop calls are harmless. If OnStart throws,
 * isRun stays false and Start can be called again.
 */
namespace Bralalor
{
    /// <summary>
    /// 实现Start()与Stop()的继承类，在非重入条件下(调用了Start方法，则必须调用Stop才能再调用Start方法)正确实现了Start，Stop的行为。
    /// 坚基类一格：方法Start与Stop，当调用多次Start，Stop时，只有一次是起作用的。
    /// </summary>
    public abstract class StartableBase : IStartable
    {
        #region 成员变量定义区
        protected bool isRun;
        protected bool canRun;
        #endregion

        #region 抽象定义区
        protected abstract void OnStart();
        protected abstract void OnStop();
        #endregion

        #region 主要特征方法区
        protected StartableBase()
        {
        }

        public virtual void Start()
        {
            //判断当前是否不处于Running状态，
            if (IsRun)
            {
                throw new RuntimeException("对象已经在运行，请先停止对象再启动");       //这个是运行时异常,可能是连续两次发送Command而没有正确终止引起的
            }

            OnStart();

            isRun = true;
        }

        public virtual void Stop()
        {
            if (!IsRun)
            {
                return;
            }
            
            OnStop();

            // The flag is cleared only after OnStop returns, so an exception from OnStop leaves
            // the object still marked as running.
            isRun = false;
        }
        #endregion

        #region 属性区
        public bool IsRun
        {
            get { return isRun; }
        }

        public bool CanRun
        {
            get { return canRun; }
        }
        #endregion
    }
}
