/*
 * Subclasses override Free. Dispose runs Free(true) once under lock(this) and suppresses
 * finalization; otherwise the finalizer calls Free(false).
 */
using System;

namespace Bralalor
{
	public abstract class DisposableBase : IDisposable
	{
		private bool disposed = false;
		
		protected DisposableBase()
		{
		}
		
		protected virtual void Free(bool dispodedByUser)
		{
		}
	
	    public void Dispose()
	    {
	        lock (this)
	        {
	            if (!disposed)
	            {
	                Free(true);
	                disposed = true;
	                GC.SuppressFinalize(this);
	            }
	        }
	    }
	
	    protected bool Disposed
	    {
	        get
	        {
	        	lock(this)
	        	{
	            	return disposed;
	            }
	        }
	    }
	
	    /// <summary>
	    /// Reached only when Dispose did not complete, because a successful Dispose suppresses
	    /// finalization.
	    /// </summary>
	    ~DisposableBase()
	    {
	        Free(false);
	    }
	}
}
