/*
 * Generic base that lazily creates one T per closed generic type on the first read of Instance.
 * Reads use double-checked locking on a shared lock object, and the setter replaces the instance
 * under the same lock, so a caller can swap or reset it and the next read rebuilds it if it was
 * set to null.
 */
using System;
using System.Threading;

namespace Bralalor
{
    /// <summary>
    /// 单例模式（非线程安全）
    /// 使用例：
    /// class Pig : Singleton<Pig>
    /// {
    ///     private Pig()
    ///     {
    ///     }
    /// }
    /// </summary>
    public abstract class Singleton<T>
    {
        private static T instance = default(T);

        private static object syncObject = new object();

        protected Singleton()
        {
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    Monitor.Enter(syncObject);
                    try
                    {
                        if (instance == null)
                        {
                            // Passing true lets CreateInstance use a private parameterless
                            // constructor; a T without any parameterless constructor makes this
                            // call throw.
                            instance = (T)Activator.CreateInstance(typeof(T), true);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(syncObject);
                    }
                }

                return instance;
            }
            set
            {
                Monitor.Enter(syncObject);
                try
                {
                    instance = value;
                }
                finally
                {
                    Monitor.Exit(syncObject);
                }
            }
        }
    }
}
