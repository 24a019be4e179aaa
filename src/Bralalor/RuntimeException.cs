/*
 * ApplicationException subclass that carries only a message, with no extra state.
 */
using System;

namespace Bralalor
{
	public class RuntimeException : ApplicationException
	{
		public RuntimeException(string message)
			:base(message)
		{
			
		}
	}
}
