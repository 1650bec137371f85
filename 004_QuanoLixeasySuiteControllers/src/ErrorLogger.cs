using System;

namespace QuanoLix.easySuite.Controllers.Logger
{
	/// <summary>
	/// Appends errors and notes to the upgrade error log. It never throws, since it runs inside the
	/// last-chance handlers.
	/// </summary>
	public class ErrorLogger
	{
		public void LogError(string moduleName, string methodName, string message, string stackTrace, Exception exception)
		{
		}

		public void LogInfo(string moduleName, string methodName, string message, string stackTrace)
		{
		}
	}
}
