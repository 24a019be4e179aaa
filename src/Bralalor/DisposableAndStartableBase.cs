/*
 * Runs a subclass's Free cleanup at most once through Dispose, guarded by a lock on the instance.
 * When Dispose was never called, the finalizer falls back to Free(false).
 */
using System;

namespace Bralalor
{
    public abstract class DisposableAndStartableBase : StartableBase, IDisposable
    {
        private bool FDisposed = false;
        
        protected DisposableAndStartableBase()
            :base()
        {
        }

        protected virtual void Free(bool dispodedByUser)
        {
        }
        
        public void Dispose()
        {
            lock (this)
            {
                // If Free(true) throws, the flag stays false and the finalizer stays registered,
                // so a later Dispose tries again.
                if (!FDisposed)
                {
                    Free(true);
                    FDisposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }

        protected bool Disposed
        {
            get
            {
                lock (this)
                {
                    return FDisposed;
                }
            }
        }

        ~DisposableAndStartableBase()
        {
            Free(false);
        }
    }
}
