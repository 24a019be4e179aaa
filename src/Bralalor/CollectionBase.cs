/*
 * Gives the non-generic System.Collections.CollectionBase a typed surface. Every member forwards
 * to the base class's List view, so values pass through that class's change hooks and are stored
 * as object.
 */
using System;
using System.Collections;

namespace Bralalor
{
	/// <summary>
	/// 集合基
	/// </summary>
	public class CollectionBase<T> : System.Collections.CollectionBase
	{
	    public CollectionBase()
	    {
	    }
	
	    /// <summary>
	    /// 集合的使用索引O(1)
	    /// </summary>
	    public T this[int index]
	    {
	        get
	        {
	            // The cast throws InvalidCastException if a non-T value was stored through the
	            // untyped base interfaces. An index outside 0..Count-1 throws
	            // ArgumentOutOfRangeException.
	            return (T)List[index];
	        }
	        set
	        {
	            List[index] = value;
	        }
	    }
	
	    /// <summary>
	    /// 增序一个目标
	    /// </summary>
	    public int Add(T value)
	    {
	        // Returns the position the value was appended at, which equals the Count before the
	        // call.
	        return List.Add(value);
	    }
	    
	    /// <summary>
	    /// 获取指定目标的索引
	    /// </summary>
	    public int IndexOf(T value)
	    {
	        // Returns -1 when the value is absent; matching uses Equals.
	        return List.IndexOf(value);
	    }
	
		/// <summary>
	    /// 插入一个目标到一个指定索引处
	    /// </summary>
	    public void Insert(int index, T value)
	    {
	        List.Insert(index, value);
	    }
	    
	    /// <summary>
	    /// 删除指定的目标
	    /// </summary>
	    public void Remove(T value)
	    {
	        List.Remove(value);
	    }
	    
	    /// <summary>
	    /// 是否包括这个目标
	    /// </summary>
	    public bool Contains(T value)
	    {
	        return List.Contains(value);
	    }
	}
}
