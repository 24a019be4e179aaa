/*
 * ApplicationException subclass that carries only a message string.
 */
using System;

namespace Bralalor
{
	public class LogicException : ApplicationException
	{
		public LogicException(string message)
			:base(message)
		{
			
		}
	}
}
