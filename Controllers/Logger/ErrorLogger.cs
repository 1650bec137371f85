using System;
using System.Data;
using System.IO;
using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.Controllers.Logger
{
	/// <summary>
	/// Appends errors and notes to the upgrade error log (CONFIG FILE_UPGRADEERRORLOG in the user-data
	/// folder). It never throws, since it runs inside the last-chance handlers.
	/// </summary>
	public class ErrorLogger
	{
		public void LogError(string moduleName, string methodName, string message, string stackTrace, Exception exception)
		{
			WriteEntry("ERROR", moduleName, methodName, message, stackTrace);
		}

		public void LogInfo(string moduleName, string methodName, string message, string stackTrace)
		{
			WriteEntry("INFO", moduleName, methodName, message, stackTrace);
		}

		private void WriteEntry(string entryType, string moduleName, string methodName, string message, string stackTrace)
		{
			try
			{
				DataRow configRow = new Configs().Find("FILE_UPGRADEERRORLOG");
				string logFile = new Config_System().Directory_UserData + configRow["KEYVALUE"].ToString();
				File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + entryType + " " + moduleName + " " + methodName + ": " + message + Environment.NewLine
					+ (String.IsNullOrEmpty(stackTrace) ? "" : stackTrace + Environment.NewLine));
			}
			catch (Exception)
			{
			}
		}
	}
}
